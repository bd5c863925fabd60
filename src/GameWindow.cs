/// <summary>
/// Identifies which game window is open, with None as 0 meaning no window.
/// </summary>
public enum GameWindow
{
    None = 0,
    Shop = 1,
    Help = 2,
    LevelSelect = 3,
    DailyBonus = 4,
    Setting = 5,
}
