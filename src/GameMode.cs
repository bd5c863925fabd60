/// <summary>
/// Game mode choice between Normal and Treasure_hunt, stored as 0 and 1.
/// </summary>
public enum GameMode
{
    Normal = 0,
    Treasure_hunt = 1,
}
