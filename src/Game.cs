/*
 * Runs the level cycle and publishes frame timing. LoadingLevel hands the next LevelDef to Level
 * and ramps the starfield for five seconds. PlayingGame activates Level until Level reports
 * LevelComplete. LevelComplete waits five seconds and returns to loading, showing the end panel
 * once no level is left. Each frame it sets globalDeltaTime, which is scaled by timeFactor, and
 * the unscaled playerDeltaTime. A game over slows timeFactor to zero before showing the panel.
 */
using System;
using UnityEngine;

public class Game : MonoBehaviour
{
    public GameDef gameDef;

    public static float timeFactor = 1;
    public static float globalDeltaTime;
    public static float playerDeltaTime;
    static Game instance;

    public GameState gameState;
    float totalTime = 5;
    float gameOverTotalTime = 2;

    float elapsedTimeSoFar;
    public int levelIndex;

    public AudioClip gameOverSound;
    bool gameOverFlag = false;
    float gameOverElapsedTime;

    public ParticleSystem starField;
    public AudioSource music;
    public Level level;
    public GameOver gameOverPanel;
    public AnimationCurve starFieldSpeed;

    public static Game Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<Game>();
            }

            return instance;
        }
    }
    
    public static bool pause;

    // Start is called before the first frame update
    public void Start()
    {
        // Statics outlive a scene reload, so a new game resets them here.
        timeFactor = 1;
        pause = false;
        ChangeGameState(GameState.LoadingLevel);
    }

    public void ChangeGameState(GameState newGameState)
    {
        elapsedTimeSoFar = 0;
        gameState = newGameState;

        if(newGameState == GameState.LoadingLevel)
        {
            level.gameObject.SetActive(false);
            level.UpdateLevelDef(GetCurrentLevelDef());
        }
        else if(newGameState == GameState.PlayingGame)
        {
            level.gameObject.SetActive(true);
        }
        else if(newGameState == GameState.LevelComplete)
        {
            level.gameObject.SetActive(false);
            // The index advances on entry, so GetCurrentLevelDef returns null after the last
            // level.
            levelIndex++;
        }
    }

    LevelDef GetCurrentLevelDef()
    {
        if(levelIndex < gameDef.levelDefList.Count)
        {
            return gameDef.levelDefList[levelIndex];
        }

        return null;
    }

    // Update is called once per frame
    public void Update()
    {   
        float deltaTime = Time.deltaTime;
        if(pause)
        {
            // Pause zeroes both published delta times and freezes every state timer.
            deltaTime = 0;
        }

        switch(gameState)
        {
            case GameState.LoadingLevel:
                HandleLoadingLevel(deltaTime);
                break;
            case GameState.LevelComplete:
                HandleLevelComplete(deltaTime);
                break;
        }

        if(gameOverFlag)
        {
            gameOverElapsedTime += deltaTime;
            // Lerp clamps its parameter, so time slows to zero over the first second; at 0.25 s
            // timeFactor is 0.75. The panel appears at two seconds. The music volume only ever
            // drops.
            timeFactor = Mathf.Lerp(1, 0, gameOverElapsedTime);
            starField.playbackSpeed = timeFactor;
            music.volume = Mathf.Min(music.volume, timeFactor);

            if(gameOverElapsedTime >= gameOverTotalTime)
            {
                gameOverFlag = false;
                gameOverPanel.SetLabelText("Game Over");
                gameOverPanel.gameObject.SetActive(true);
            }
        }

        globalDeltaTime = deltaTime * timeFactor;
        playerDeltaTime = deltaTime;
    }

    void HandleLoadingLevel(float deltaTime)
    {
        elapsedTimeSoFar += deltaTime;

        // Progress through the load as 0 to 1; 2.5 of 5 seconds gives 0.5, which the curve maps to
        // a starfield speed.
        float x = Mathf.Lerp(0, 1, elapsedTimeSoFar / totalTime);
        float speedVal = starFieldSpeed.Evaluate(x);
        starField.playbackSpeed = speedVal;

        if(elapsedTimeSoFar >= totalTime)
        {
            ChangeGameState(GameState.PlayingGame);
        }
    }

    void HandleLevelComplete(float deltaTime)
    {
        elapsedTimeSoFar += deltaTime;

        if(elapsedTimeSoFar >= totalTime)
        {
            if(GetCurrentLevelDef() == null)
            {
                gameOverPanel.SetLabelText("Congratulations!");
                gameOverPanel.gameObject.SetActive(true);
            }

            // Loading still starts after the last level, and Level then gets a null LevelDef and
            // stays idle.
            ChangeGameState(GameState.LoadingLevel);
        }
    }

    public static void StartGameOver()
    {
        Instance.gameOverFlag = true;
        SoundEffectManager.PlaySoundEffect(Instance.gameOverSound);
    }
}
