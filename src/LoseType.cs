/// <summary>
/// TimeUp or Crash; GameLogic.GameOver stores it in loseType.
/// </summary>
public enum LoseType
{
    TimeUp,
    Crash
}
