/*
 * Hides itself outside level mode, and also when the next level is already unlocked or its Time
 * value is zero or less.
 */
using UnityEngine;

public class NextLevelIsUnlock : MonoBehaviour 
{

	void Start () {
	
		CheckShow();
	}
	public void CheckShow()
	{
		if(ModeInfo.GetSington().gameMode != NowGameMode.LevelMode)
		{
			gameObject.SetActive(false);
		}
		if (Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel+1).isunlock||Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel+1).Time <= 0)
		{
			gameObject.SetActive(false);
		}
	}
}
