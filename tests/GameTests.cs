/*
 * Drives the game through the same scene builders the console start uses, advancing the static
 * Frames loop a 60th of a second at a time. It then reads back component fields, text, positions
 * and recorded sounds. Frames, Input, Application, PlayerPrefs and Game's statics are shared by
 * every test, so Load rebuilds the scene and resets the quit flag and axes first. WaitFor runs
 * frames until a condition holds and reports how long that took, which many assertions check
 * against the level timings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its scene through the start's scene code and runs it frame by frame.
/// </summary>
public class GameTests
{
    const float frame = 1 / 60f;

    static void Load(string scene)
    {
        Program.RegisterScenes();
        // A test that calls ExitGame leaves this static flag set, and axes held by an earlier test
        // would keep the player moving.
        Application.quitting = false;
        Frames.LoadScene(scene);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
    }

    static void Wait(float seconds)
    {
        // The frame count is rounded, not truncated: Wait(frame) runs 1 frame and Wait(0.55f) runs
        // 33.
        for (int i = 0; i < Math.Round(seconds / frame); i++)
        {
            Frames.Run(frame);
        }
    }

    /// <summary>
    /// Runs frames until the condition holds; returns the seconds that took.
    /// </summary>
    static float WaitFor(Func<bool> condition)
    {
        float seconds = 0;

        // The condition is checked before each frame, so one that is already true returns 0, and
        // each frame run adds 1/60 to the result.
        for (; !condition(); seconds += frame)
        {
            Assert.True(seconds < 60, "timed out");
            Frames.Run(frame);
        }

        return seconds;
    }

    static T Find<T>() where T : UnityEngine.Object
    {
        return GameObject.FindObjectOfType<T>();
    }

    static List<string> Sounds()
    {
        return Find<SoundEffectManager>().GetComponent<AudioSource>().played.Select(c => c.name).ToList();
    }

    static Game StartPlaying()
    {
        Load("GameLevel");
        Game game = Find<Game>();
        WaitFor(() => game.gameState == GameState.PlayingGame);
        return game;
    }

    static EnemyDef GetEnemyDef(Game game)
    {
        // BuildGameLevel puts enemyDef first in level 1's first trigger, so this is the def that
        // every level-built enemy shares.
        return (EnemyDef)game.gameDef.levelDefList[0].spawnSequenceTriggerList[0].spawnSequence.spawnPatternList[0].spawnDef;
    }

    static Enemy SpawnEnemy(Game game, Vector3 position)
    {
        EnemyDef enemyDef = GetEnemyDef(game);
        Enemy enemy = (Enemy)UnityEngine.Object.Instantiate(enemyDef.spawnPrefab, position, Quaternion.identity);
        enemy.CompleteSpawn(enemyDef);
        return enemy;
    }

    [Fact]
    public void MainMenuSetsTheResolutionOpensLinksAndStartsTheGame()
    {
        // Starting from 0 by 0 and full screen shows that the 1600 by 900 windowed values come
        // from the menu's first frame.
        Screen.SetResolution(0, 0, true);
        Load("MainMenu");
        Wait(frame);
        Assert.Equal((1600, 900, false), (Screen.width, Screen.height, Screen.fullScreen));

        Find<MainMenu>().GameDevChallenge();
        Assert.EndsWith("arcade-shooter-challenge/", Application.openedURL);
        Find<MainMenu>().JournalEntry();
        Assert.EndsWith("side-scroller-journal/", Application.openedURL);
        Find<MainMenu>().ExitGame();
        Assert.True(Application.quitting);

        Find<MainMenu>().StartGame();
        Wait(frame);
        Assert.Equal("GameLevel", Frames.sceneName);
        Assert.NotNull(Find<Game>());
    }

    [Fact]
    public void GameLoadsPlaysAndCompletesEachLevelThenCongratulates()
    {
        Load("GameLevel");
        Game game = Find<Game>();
        Player player = Find<Player>();
        // After 1 s the level is still loading, with the star field at the curve's 0.2 point and
        // the player moved from x -2 to -1.
        Wait(1);
        Assert.Equal(GameState.LoadingLevel, game.gameState);
        Assert.Equal(game.starFieldSpeed.Evaluate(0.2f), game.starField.playbackSpeed, 2);
        Assert.Equal(-1, player.transform.position.x, 2);

        // WaitFor counts from this call, so play is expected to start about 4 s after the first
        // second, with the player at x 0.
        Assert.Equal(4, WaitFor(() => game.gameState == GameState.PlayingGame), 1);
        Assert.Equal(0, player.transform.position.x, 1);
        // A large timer keeps the player invincible, so enemies can't end the run before the
        // levels finish.
        player.invincibilityTimer = 1000;

        // Level 1's last trigger starts at 4 s and spawns after 0.5 s and 1.5 s more.
        Assert.Equal(6, WaitFor(() => game.gameState == GameState.LevelComplete), 1);
        Assert.Equal(1, game.levelIndex);
        Assert.Equal(10, WaitFor(() => game.gameState == GameState.PlayingGame), 1);

        // Level 2's first trigger starts at 2 s of that level's own time and spawns 0.5 s later.
        Wait(2.4f);
        Assert.Null(Find<Enemy>());
        Wait(0.2f);
        Assert.NotNull(Find<Enemy>());

        WaitFor(() => game.gameState == GameState.LevelComplete);
        Assert.False(game.gameOverPanel.gameObject.activeSelf);
        // Five seconds after level 2 completes, the game is back in LoadingLevel with the panel
        // showing "Congratulations!".
        Assert.Equal(5, WaitFor(() => game.gameState == GameState.LoadingLevel), 1);
        Assert.True(game.gameOverPanel.gameObject.activeSelf);
        Assert.Equal("Congratulations!", game.gameOverPanel.label.text);
    }

    [Fact]
    public void TriggersSpawnTheirItemsInOrderAtTheirLocationAfterEachWait()
    {
        Game game = StartPlaying();
        Find<Player>().invincibilityTimer = 1000;
        HashSet<SpawnableItem> seen = new HashSet<SpawnableItem>();
        List<string> spawns = new List<string>();

        // seconds starts at one frame because items spawn during the frame just run; the HashSet
        // records each item only once.
        for (float seconds = frame; game.gameState == GameState.PlayingGame; seconds += frame)
        {
            Frames.Run(frame);

            foreach (SpawnableItem item in Frames.objects.Select(o => o.GetComponent<SpawnableItem>()).Where(i => i != null && seen.Add(i)))
            {
                spawns.Add($"{Math.Round(seconds * 10) / 10} {item.gameObject.name} {item.transform.position.x} {item.transform.position.y}");
            }
        }

        // The trigger at 1 s gives spawns at 1.5 and 3, the power-up trigger at 2 s gives 2.5, and
        // the trigger at 4 s gives 4.5 and 6, all at x 3.
        Assert.Equal(new[] { "1.5 Enemy 3 0.8", "2.5 PowerUp 3 0", "3 Enemy 3 0.8", "4.5 Enemy 3 -0.8", "6 Enemy 3 -0.8" }, spawns);
    }

    [Fact]
    public void EnemyDriftsWithItsPatternFiresAtThePlayerDiesOnAHitAndLeavesThePlayBox()
    {
        Game game = StartPlaying();
        Player player = Find<Player>();
        player.invincibilityTimer = 1000;
        WaitFor(() => Find<Enemy>() != null);
        Enemy enemy = Find<Enemy>();
        Sounds().Clear();

        Wait(1);
        Assert.True(enemy.transform.position.x < 3 - enemy.speed);
        // Spawned at height 0.8, the enemy has risen 0.3 after its first one-second pattern at
        // speed 0.3.
        Assert.Equal(0.8f + 0.3f, enemy.transform.position.y, 2);

        Assert.Equal(1, WaitFor(() => Find<Bullet>() != null), 1);
        Bullet bullet = Find<Bullet>();
        Vector3 aim = player.transform.position - enemy.transform.position;
        aim.Normalize();
        Assert.Equal((aim.x, aim.y), (bullet.direction.x, bullet.direction.y));
        Assert.Equal(new[] { "shoot" }, Sounds());

        enemy.gameObject.SendMessage("OnHit");
        Wait(frame);
        Assert.True(enemy == null);
        Assert.Equal(new[] { "shoot", "death" }, Sounds());

        // At x -3.49 the enemy leaves the play box within two frames, and the sound count staying
        // at 2 shows that leaving plays no death sound.
        Enemy leaving = SpawnEnemy(game, new Vector3(-3.49f, -1, 0));
        Wait(2 * frame);
        Assert.True(leaving == null);
        Assert.Equal(2, Sounds().Count);
    }

    [Fact]
    public void BulletKeepsItsFirstAimIgnoresItsShooterAndHitsWhatItTouches()
    {
        Game game = StartPlaying();
        Player player = Find<Player>();
        Enemy shooter = SpawnEnemy(game, new Vector3(2, 0, 0));
        Bullet bullet = UnityEngine.Object.Instantiate(GetEnemyDef(game).bullet, shooter.transform.position, Quaternion.identity);
        // The bullet starts on its shooter and the player sits at x 0, so the first aim is (-1,
        // 0); moving the player up afterwards must not change it.
        bullet.Shoot(shooter.gameObject, player.gameObject);
        player.transform.position = new Vector3(0, 1, 0);

        Wait(0.2f);
        Assert.True(shooter != null && bullet != null);
        Assert.Equal((-1f, 0f), (bullet.direction.x, bullet.direction.y));

        // Half a unit ahead of the leftward bullet, the player is reached as the bullet travels;
        // the hit is expected to kill it, with "game over" then "death".
        player.transform.position = new Vector3(bullet.transform.position.x - 0.5f, 0, 0);
        WaitFor(() => bullet == null);
        Assert.True(player == null);
        Assert.Equal(new[] { "game over", "death" }, Sounds());
    }

    [Fact]
    public void PlayerMovesWithTheAxesWithinTheScreenAndIsHitOnlyWhilePlaying()
    {
        Load("GameLevel");
        Player player = Find<Player>();
        Wait(1);
        // Hits during LoadingLevel are expected to do nothing: no destroy and no sound.
        player.gameObject.SendMessage("OnHit");
        Wait(frame);
        Assert.True(player != null);
        Assert.Empty(Sounds());

        WaitFor(() => Find<Game>().gameState == GameState.PlayingGame);
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", 1);
        // After 2 s at full axes, the player is expected to rest at x 2 and y 1.9, the limits this
        // test checks.
        Wait(2);
        Assert.Equal(2, player.transform.position.x, 1);
        Assert.Equal(1.9f, player.transform.position.y, 3);

        player.gameObject.SendMessage("OnHit");
        Wait(frame);
        Assert.True(player == null);
        Assert.Equal(new[] { "game over", "death" }, Sounds());
    }

    [Fact]
    public void PowerUpMakesThePlayerInvincibleAndColourfulForTenSecondsAPickUp()
    {
        Game game = StartPlaying();
        Player player = Find<Player>();
        WaitFor(() => Find<PowerUp>() != null);
        // The player is placed 0.5 away, beyond the 0.3 sum of the two radii, so the pickup waits
        // for the gap to close.
        player.transform.position = Find<PowerUp>().transform.position - new Vector3(0.5f, 0, 0);
        WaitFor(() => player.IsInvincible);
        Assert.Null(Find<PowerUp>());
        Assert.Equal(10, player.invincibilityTimer, 1);
        Assert.Equal(new[] { "power-up" }, Sounds());
        player.PowerUp(PowerUpType.Invincibility);
        // A second pickup adds another 10 s to the timer rather than resetting it to 10.
        Assert.Equal(20, player.invincibilityTimer, 1);

        player.gameObject.SendMessage("OnHit");
        // An enemy placed on the invincible player makes contact on the next frame; the enemy dies
        // and the player survives the hit.
        Enemy enemy = SpawnEnemy(game, player.transform.position);
        Wait(frame);
        Assert.True(player != null && enemy == null);
        Assert.Equal(new[] { "power-up", "death" }, Sounds());

        List<Color> colors = new List<Color>();
        WaitFor(() =>
        {
            colors.Add(player.GetComponent<SpriteRenderer>().color);
            return !player.IsInvincible;
        });
        // IndexOf compares through Color.Equals, which uses the tolerant ==, so a lerped colour
        // close to pure red counts as red.
        int red = colors.IndexOf(Color.red);
        Assert.True(red >= 0 && colors.IndexOf(Color.green, red) > red && colors.IndexOf(Color.blue, red) > colors.IndexOf(Color.green, red));
        Assert.Equal(Color.white, player.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void GameOverFadesTimeOutThenShowsThePanelThatLeadsToTheMenu()
    {
        Game game = StartPlaying();
        Find<Player>().gameObject.SendMessage("OnHit");
        Wait(0.5f);
        // Time factor and music volume are expected to fall together, to 0.5 after 0.5 s and to 0
        // by 1.05 s.
        Assert.Equal(0.5f, Game.timeFactor, 1);
        Assert.Equal(0.5f, game.music.volume, 1);

        Wait(0.55f);
        Assert.Equal((0f, 0f, 0f), (Game.timeFactor, game.music.volume, game.starField.playbackSpeed));
        Assert.False(game.gameOverPanel.gameObject.activeSelf);
        Wait(1);
        Assert.True(game.gameOverPanel.gameObject.activeSelf);
        Assert.Equal("Game Over", game.gameOverPanel.label.text);
        game.gameOverPanel.ExitGame();
        Assert.True(Application.quitting);

        game.gameOverPanel.MainMenu();
        Wait(frame);
        Assert.Equal("MainMenu", Frames.sceneName);
        Assert.NotNull(Find<MainMenu>());
    }

    [Fact]
    public void PauseStopsBothClocks()
    {
        Load("GameLevel");
        Wait(frame);
        Vector3 start = Find<Player>().transform.position;
        // With pause set, both delta times are expected to read 0, so six seconds of frames
        // neither finish loading nor move the player.
        Game.pause = true;
        Wait(6);
        Assert.Equal((0f, 0f), (Game.globalDeltaTime, Game.playerDeltaTime));
        Assert.Equal(GameState.LoadingLevel, Find<Game>().gameState);
        Assert.Equal(start.x, Find<Player>().transform.position.x);
    }

    [Fact]
    public void ScoreLineShowsTheScoreAndRaisesAndSavesTheHighScore()
    {
        Load("GameLevel");
        ScoreLine scoreLine = Find<ScoreLine>();
        scoreLine.ResetScore();
        Assert.Equal(("0", "3141"), (scoreLine.txtPlayer1Score.text, scoreLine.txtHighScore.text));

        // The high score follows only once the score passes it: 3000 leaves 3141 in place, while
        // 3200 replaces it and is saved under HighScore.
        scoreLine.AddPlayer1Score(3000);
        Assert.Equal(("3000", "3141"), (scoreLine.txtPlayer1Score.text, scoreLine.txtHighScore.text));
        scoreLine.AddPlayer1Score(200);
        Assert.Equal(("3200", "3200"), (scoreLine.txtPlayer1Score.text, scoreLine.txtHighScore.text));
        Assert.Equal(3200, PlayerPrefs.GetInt("HighScore", 0));
    }

    [Fact]
    public void LevelStartShowsTheLevelNumber()
    {
        Load("GameLevel");
        Find<LevelStart>().SetLevel(2);
        Assert.Equal("2", Find<LevelStart>().txtLevel.text);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void MoveSequenceStepsThroughItsPatternsThenLoopsOrStops(bool loop)
    {
        Game game = StartPlaying();
        Enemy enemy = SpawnEnemy(game, Vector3.zero);
        enemy.enemyDef.moveSequence.loop = loop;

        // The first pattern moves up at 0.3 for 1 s, cut off at its duration; the second moves down.
        Assert.Equal(0.18f, enemy.GetMovement(0.6f).y, 3);
        // Only 0.4 s remains of the first pattern, so 0.4 times 0.3 gives 0.12.
        Assert.Equal(0.12f, enemy.GetMovement(0.6f).y, 3);
        Assert.Equal(-0.3f, enemy.GetMovement(1).y, 3);
        // The second pattern has ended by now; looping restarts the upward one, and otherwise
        // movement stops at 0.
        Assert.Equal(loop ? 0.3f : 0, enemy.GetMovement(1).y, 3);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ShootSequenceFiresAtEachPatternsEndThenLoopsOrStops(bool loop)
    {
        Game game = StartPlaying();
        Enemy enemy = SpawnEnemy(game, Vector3.zero);
        enemy.enemyDef.shootSequence.loop = loop;
        Func<int> bullets = () => Frames.objects.Count(o => o.GetComponent<Bullet>() != null);

        // Two seconds in all, 1.5 then 0.5, end the single default pattern and fire one bullet;
        // two more seconds fire again only when looping.
        enemy.ShootUpdate(1.5f, enemy.gameObject, null);
        Assert.Equal(0, bullets());
        enemy.ShootUpdate(0.5f, enemy.gameObject, null);
        Assert.Equal(1, bullets());
        enemy.ShootUpdate(2, enemy.gameObject, null);
        Assert.Equal(loop ? 2 : 1, bullets());
    }
}
