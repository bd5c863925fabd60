/*
 * Hooks a rewarded-ad button so that a completed ad skips the current level. Start wires the click
 * to play the ad through the SDK manager, and wires the finish callback to SuccessSkipLevel.
 * SuccessSkipLevel unlocks and advances to the next level and reloads the scene, or loads Cover
 * when no next level exists.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class WatchADsToSkipLevel : MonoBehaviour {
    public RewardWatchAdButton watchADToSkipLevel;

    // Use this for initialization
    void Start () {
        if(watchADToSkipLevel != null)
        {
            watchADToSkipLevel.finishWatchAdAction = SuccessSkipLevel;
            watchADToSkipLevel.availableActionButton = OnClickWatchVideo;
        }
    }

    void OnClickWatchVideo(RewardWatchAdButton target)
    {
        SDKManager.Instance().WatchRewardAd(target);
    }

    public void SuccessSkipLevel()
    {
        if (Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1) == null)
            Loading.LoadScene("Cover", "Loading");
        else
        {
            Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1).isunlock = true;
            Main.Sington().GetUserData().nowlevel += 1;
            TimeManager.scale = 1f;
            Loading.LoadScene(Application.loadedLevelName, "Loading");
        }
    }
}
