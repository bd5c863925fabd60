using milaTor.Widget;

/// <summary>
/// The mode select panel the garage pushes on Play: a mode's button sets the game mode and goes on
/// to the game through Loading. Free and Level mode answer only once unlocked (from the menu).
/// </summary>
public class ModesSelectW : Widget
{
	public void OnProMode()
	{
		Play(NowGameMode.SandMode);
	}

	public void OnFreeMode()
	{
		if (ModeInfo.GetSington().IsFreeModeUnlock)
			Play(NowGameMode.FreeMode);
	}

	public void OnLevelMode()
	{
		if (ModeInfo.GetSington().IsLevelModeUnlock)
			Play(NowGameMode.LevelMode);
	}

	void Play(NowGameMode mode)
	{
		ModeInfo.GetSington().gameMode = mode;
		Loading.LoadScene("ingame");
	}
}
