/*
 * Shows the button only while a rewarded ad is ready, by scaling it to one or zero each frame.
 * When an ad started from a click completes, it unlocks the next level, advances the current level
 * and reloads the scene through the loading screen.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
public class SkipLevelButton : SDKComponent
{
	void Update () 
	{
		if(SDKManager.Instance().IsRewardAdReady())
		{
			transform.localScale = Vector3.one;
		}
		else
		{
			transform.localScale = Vector3.zero;
		}
	}
	public void OnClick()
	{
		SDKManager.Instance().WatchRewardAd(this);	
	}
	public override void OnRewardAdCompleted ()
	{
		Main.Sington ().GetNowLevelData (Main.Sington ().GetUserData ().nowlevel + 1).isunlock = true;
		Main.Sington ().GetUserData ().nowlevel += 1;
		MasterAudio.StopEverything ();
		TimeManager.scale = 1;
		Loading.LoadScene (Application.loadedLevelName, "Loading");
	}
}
