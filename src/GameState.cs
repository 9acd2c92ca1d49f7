/// <summary>
/// The round's states. GameLogic.GameOver offers a revive only when the state isn't already Revive.
/// </summary>
public enum GameState
{
    MainMenu,
    InGame,
    Revive,
    GameOver
}
