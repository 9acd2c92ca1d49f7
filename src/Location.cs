/// <summary>
/// Six locations, though GameScene builds environments and cars only for the first four.
/// </summary>
public enum Location
{
    LosAngeles,
    NewYork,
    Tokyo,
    London,
    Cairo,
    Berlin
}
