/// <summary>
/// Three pivot choices, VertesCenter, LocalPivot and WorldPivot, numbered 0 to 2.
/// </summary>
public enum HollowPivot
{
    VertesCenter = 0,
    LocalPivot = 1,
    WorldPivot = 2,
}
