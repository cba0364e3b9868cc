/*
 * Builds the menu and game-level scenes in code by registering a build action for each with
 * Frames, loads the menu, runs one frame and prints the screen. It then reads standard input a
 * line at a time. Run turns each line into held axis values, a count of 60 Hz frames, or a
 * reflective call on an active behaviour followed by one frame. Print then writes what the scene
 * shows. The loop ends at the end of input, or once a command has set Application.quitting.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the MainMenu and GameLevel scenes in code, then plays them from typed
/// commands, one a line, and prints what the screen shows after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Float parsing and the 0.00 formats follow the current culture, so fixing it makes "wait
        // 0.5" parse as one half and makes prints use a dot on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        RegisterScenes();
        Frames.LoadScene("MainMenu");
        Frames.Run(1 / 60f);
        Print();

        // The quitting check sits in the step clause, after the command's frame and print, so a
        // quit still shows its result and then ends the loop without another read.
        for (string line = Console.ReadLine(); line != null; line = Application.quitting ? null : Console.ReadLine())
        {
            Run(line);
            Print();
        }
    }

    public static void RegisterScenes()
    {
        Frames.RegisterScene("MainMenu", () => new GameObject("MainMenu").AddComponent<MainMenu>());
        Frames.RegisterScene("GameLevel", BuildGameLevel);
    }

    /// <summary>
    /// The game level: the Game and what it drives, the player, the HUD and the prefabs that the
    /// levels spawn.
    /// </summary>
    static void BuildGameLevel()
    {
        Game game = new GameObject("Game").AddComponent<Game>();
        game.level = new GameObject("Level").AddComponent<Level>();
        game.starField = new GameObject("StarField").AddComponent<ParticleSystem>();
        game.music = new GameObject("Music").AddComponent<AudioSource>();
        game.starFieldSpeed = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        game.gameOverSound = new AudioClip { name = "game over" };
        game.gameOverPanel = new GameObject("GameOverPanel").AddComponent<GameOver>();
        game.gameOverPanel.label = game.gameOverPanel.gameObject.AddComponent<Text>();
        // While inactive, the panel gets no Start or Update from Frames and is left out of Print.
        game.gameOverPanel.gameObject.SetActive(false);

        Player player = new GameObject("Player").AddComponent<Player>();
        player.transform.position = new Vector3(-2, 0, 0);
        player.death = new AudioClip { name = "death" };
        player.gameObject.AddComponent<SpriteRenderer>();
        // Player and enemy colliders are solid, so their contact gives OnCollisionEnter2D once
        // their centres come within 0.35; the bullet and power-up are triggers, so touching them
        // gives OnTriggerEnter2D.
        AddCollider(player.gameObject, 0.15f, false);

        // PlaySoundEffect uses GetComponent<AudioSource> on the manager's own object, so the
        // source must sit on this same object.
        new GameObject("SoundEffectManager").AddComponent<SoundEffectManager>().gameObject.AddComponent<AudioSource>();
        ScoreLine scoreLine = new GameObject("ScoreLine").AddComponent<ScoreLine>();
        scoreLine.txtPlayer1Score = new GameObject("Player1Score").AddComponent<Text>();
        scoreLine.txtHighScore = new GameObject("HighScore").AddComponent<Text>();
        LevelStart levelStart = new GameObject("LevelStart").AddComponent<LevelStart>();
        levelStart.txtLevel = levelStart.gameObject.AddComponent<Text>();

        // Prefabs stay out of Frames.objects, so they never update or collide; Instantiate copies
        // them into the scene.
        Bullet bullet = Frames.Prefab("Bullet").AddComponent<Bullet>();
        bullet.gameObject.AddComponent<Team>();
        AddCollider(bullet.gameObject, 0.05f, true);

        Enemy enemy = Frames.Prefab("Enemy").AddComponent<Enemy>();
        AddCollider(enemy.gameObject, 0.2f, false);
        EnemyDef enemyDef = ScriptableObject.CreateInstance<EnemyDef>();
        enemyDef.spawnPrefab = enemy;
        enemyDef.bullet = bullet;
        enemyDef.shoot = new AudioClip { name = "shoot" };
        enemyDef.death = player.death;
        enemyDef.moveSequence = ScriptableObject.CreateInstance<MoveSequence>();
        // With loop set, the pair of one-second patterns, up then down at 0.3, starts over once
        // the second one ends.
        enemyDef.moveSequence.loop = true;
        enemyDef.moveSequence.movePatternList.Add(CreateMovePattern(1, 0.3f, new Vector3(0, 1, 0)));
        enemyDef.moveSequence.movePatternList.Add(CreateMovePattern(1, 0.3f, new Vector3(0, -1, 0)));
        enemyDef.shootSequence = ScriptableObject.CreateInstance<ShootSequence>();
        enemyDef.shootSequence.shootPatternList.Add(ScriptableObject.CreateInstance<ShootPattern>());
        enemy.enemyDef = enemyDef;

        PowerUp powerUp = Frames.Prefab("PowerUp").AddComponent<PowerUp>();
        powerUp.powerUpType = PowerUpType.Invincibility;
        powerUp.powerUpSound = new AudioClip { name = "power-up" };
        AddCollider(powerUp.gameObject, 0.15f, true);
        SpawnDef powerUpDef = ScriptableObject.CreateInstance<SpawnDef>();
        powerUpDef.spawnPrefab = powerUp;

        game.gameDef = ScriptableObject.CreateInstance<GameDef>();
        // Level 1 triggers at 1, 2 and 4 s; the tests expect spawns at 1.5 and 3 s, at 2.5 s for
        // the power-up, then at 4.5 and 6 s.
        game.gameDef.levelDefList.Add(CreateLevelDef(
            CreateTrigger(1, 0.8f, (0.5f, enemyDef), (1.5f, enemyDef)),
            CreateTrigger(2, 0, (0.5f, powerUpDef)),
            CreateTrigger(4, -0.8f, (0.5f, enemyDef), (1.5f, enemyDef))));
        game.gameDef.levelDefList.Add(CreateLevelDef(
            CreateTrigger(2, 0.5f, (0.5f, enemyDef), (1, enemyDef), (1, enemyDef)),
            CreateTrigger(5, -0.5f, (0.5f, enemyDef), (1, enemyDef))));
    }

    static void AddCollider(GameObject gameObject, float radius, bool isTrigger)
    {
        CircleCollider2D collider = gameObject.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
    }

    static MovePattern CreateMovePattern(float duration, float speed, Vector3 direction)
    {
        MovePattern movePattern = ScriptableObject.CreateInstance<MovePattern>();
        movePattern.duration = duration;
        movePattern.speed = speed;
        movePattern.direction = direction;
        return movePattern;
    }

    static LevelDef CreateLevelDef(params SpawnSequenceTrigger[] triggers)
    {
        LevelDef levelDef = ScriptableObject.CreateInstance<LevelDef>();
        levelDef.spawnSequenceTriggerList.AddRange(triggers);
        return levelDef;
    }

    /// <summary>
    /// A trigger at the right edge, at height y, that spawns each def after its wait in seconds.
    /// </summary>
    static SpawnSequenceTrigger CreateTrigger(float elapsedSecondsTrigger, float y, params (float wait, SpawnDef spawnDef)[] patterns)
    {
        SpawnSequenceTrigger trigger = ScriptableObject.CreateInstance<SpawnSequenceTrigger>();
        trigger.elapsedSecondsTrigger = elapsedSecondsTrigger;
        trigger.spawnLocation = new Vector3(3, y, 0);
        trigger.spawnSequence = ScriptableObject.CreateInstance<SpawnSequence>();

        foreach ((float wait, SpawnDef spawnDef) in patterns)
        {
            SpawnPattern spawnPattern = ScriptableObject.CreateInstance<SpawnPattern>();
            // Each wait counts from the spawn before it: a trigger at 1 s with waits of 0.5 and
            // 1.5 spawns at 1.5 and 3 s.
            spawnPattern.duration = wait;
            spawnPattern.spawnDef = spawnDef;
            trigger.spawnSequence.spawnPatternList.Add(spawnPattern);
        }

        return trigger;
    }

    /// <summary>
    /// click NAME [NUMBER], keys H V or wait SECONDS; a click takes one frame, as a button's does.
    /// </summary>
    static void Run(string line)
    {
        // Dropping empty entries keeps repeated spaces from shifting word positions; a blank line
        // has no words and falls through to the unknown-command case.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // numbers matches the words after the command, with NaN where a word is not a float:
        // "click StartGame" gives [NaN], and "keys 1 -1" gives [1, -1].
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, out float n) ? n : float.NaN).ToArray();

        if(words.Length == 3 && words[0] == "keys" && !numbers.Any(float.IsNaN))
        {
            Input.SetAxis("Horizontal", numbers[0]);
            Input.SetAxis("Vertical", numbers[1]);
        }
        else if(words.Length == 2 && words[0] == "wait" && !float.IsNaN(numbers[0]))
        {
            // The frame count is the seconds times 60, rounded: "wait 0.5" runs 30 frames, and a
            // negative wait runs none.
            for (int i = 0; i < Math.Round(numbers[0] * 60); i++)
            {
                Frames.Run(1 / 60f);
            }
        }
        else if((words.Length == 2 || words.Length == 3 && !float.IsNaN(numbers[1])) && words[0] == "click")
        {
            // With two words, FirstOrDefault gives null, which Click reads as a call with no
            // argument.
            Click(words[1], words.Skip(2).FirstOrDefault());
        }
        else
        {
            Console.WriteLine($"unknown command: {line}");
        }
    }

    /// <summary>
    /// Calls the public method on the first active behaviour that has it, as a button would.
    /// </summary>
    static void Click(string name, string number)
    {
        // Objects are searched in Frames.objects order and components in their own order, so the
        // first active behaviour with a matching method is the one called.
        foreach (MonoBehaviour behaviour in Frames.objects.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<MonoBehaviour>()))
        {
            // GetMethods returns public instance and static methods, inherited ones included; the
            // parameter count must be 1 when a number was given and 0 otherwise.
            MethodInfo method = behaviour.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (number == null ? 0 : 1));

            if(method != null)
            {
                // Convert.ChangeType turns the word into the parameter's type, such as an int for
                // an int parameter.
                method.Invoke(behaviour, number == null ? null : new[] { Convert.ChangeType(number, method.GetParameters()[0].ParameterType) });
                // SceneManager.LoadScene only sets a pending scene, and this frame loads it before
                // Print runs.
                Frames.Run(1 / 60f);
                return;
            }
        }

        Console.WriteLine($"no active behaviour has {name}");
    }

    /// <summary>
    /// What the screen shows, as text.
    /// </summary>
    static void Print()
    {
        Console.WriteLine($"scene {Frames.sceneName}");
        Game game = GameObject.FindObjectOfType<Game>();

        if(game != null)
        {
            Console.WriteLine($"game {game.gameState}, level index {game.levelIndex}, time factor {Game.timeFactor:0.00}, music volume {game.music.volume:0.00}, star field speed {game.starField.playbackSpeed:0.00}");
        }

        foreach (GameObject gameObject in Frames.objects.Where(o => o.activeSelf))
        {
            Text text = gameObject.GetComponent<Text>();
            Console.WriteLine($"  {gameObject.name} ({gameObject.transform.position.x:0.00}, {gameObject.transform.position.y:0.00})" + (text != null ? $" \"{text.text}\"" : ""));
        }

        Player player = GameObject.FindObjectOfType<Player>();
        // White is the fallback when there is no player, and Color's == treats near-white as
        // white, so the colour line appears only for a clear tint.
        Color color = player != null ? player.GetComponent<SpriteRenderer>().color : Color.white;

        if(color != Color.white)
        {
            Console.WriteLine($"player colour ({color.r:0.00}, {color.g:0.00}, {color.b:0.00})");
        }

        AudioSource[] sources = Frames.objects.SelectMany(o => o.GetComponents<AudioSource>()).ToArray();

        if(sources.Any(s => s.played.Count > 0))
        {
            Console.WriteLine("sounds: " + string.Join(", ", sources.SelectMany(s => s.played).Select(c => c.name)));
            // Clearing every source after printing makes each sound appear in one print only.
            sources.ToList().ForEach(s => s.played.Clear());
        }

        // Width stays 0 until something calls SetResolution, so this line is hidden until then.
        if(Screen.width > 0)
        {
            Console.WriteLine($"resolution {Screen.width}x{Screen.height}" + (Screen.fullScreen ? " full screen" : " windowed"));
        }

        if(Application.openedURL != null)
        {
            Console.WriteLine($"last URL opened {Application.openedURL}");
        }
    }
}
