/// <summary>
/// Win or Lose; GameLogic.GameOver stores the value in gameOverType.
/// </summary>
public enum GameOverType
{
    Win,
    Lose
}
