/// <summary>
/// Two values, Left and Right, with ordinals 0 and 1.
/// </summary>
public enum ParkDirection
{
    Left,
    Right
}
