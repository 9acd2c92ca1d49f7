/// <summary>
/// Two values, SlowMotion and WideSpots, with ordinals 0 and 1.
/// </summary>
public enum PowerUp
{
    SlowMotion,
    WideSpots
}
