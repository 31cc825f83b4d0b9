/// <summary>
/// Round times, in seconds, for matches set up over a GameKit session (GameInfo.roundTime).
/// </summary>
public static class HIDList
{
    public const int _150 = 150;
    public const int _180 = 180;
    /// <summary>
    /// Co-op survival has no round clock; GameManager counts roundTime only in versus modes.
    /// </summary>
    public const int II = 0;
}
