/// <summary>
/// The play mode chosen on the cover screen.
/// </summary>
public enum NowGameMode
{
	LevelMode,
	FreeMode,
	SandMode
}
