/// <summary>
/// Three-value editor display mode, numbered from Only at 0 to Details at 2.
/// </summary>
public enum EditorMode
{
    Only = 0,
    Both = 1,
    Details = 2,
}
