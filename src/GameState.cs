/// <summary>
/// Phases of the game loop that Game switches between and Player checks.
/// </summary>
public enum GameState
{
    LoadingLevel = 0,
    PlayingGame = 5,
    LevelComplete = 7,
    StartingGameOver = 9,
    GameOver = 10,
}
