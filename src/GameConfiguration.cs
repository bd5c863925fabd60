using UnityEngine;

/// <summary>
/// Game-wide settings: the stars the player collects over the levels to unlock a mode.
/// </summary>
public static class GameConfiguration
{
	public static int NeedUnlockStar = 30;

	/// <summary>
	/// Stars collected so far, counted up to NeedUnlockStar.
	/// </summary>
	public static int GetNowUnLockStar()
	{
		return Mathf.Min(ModeInfo.GetSington().NowStarNumber(), NeedUnlockStar);
	}
}
