// Stand-in for the ironSource ads SDK: its events receiver and the small value types the scripts use.
using System;
using UnityEngine;

/// <summary>
/// Unlike the SDK's receiver, this class holds only the delegates and has no callback methods of
/// its own.
/// </summary>
public class IronSourceEvents : MonoBehaviour
{
	public static Action onBannerAdLoadedEvent, onBannerAdClickedEvent, onBannerAdScreenPresentedEvent, onBannerAdScreenDismissedEvent, onBannerAdLeftApplicationEvent;
	public static Action<IronSourceError> onBannerAdLoadFailedEvent;
	public static Action onInterstitialAdReadyEvent, onInterstitialAdShowSucceededEvent, onInterstitialAdClickedEvent, onInterstitialAdOpenedEvent, onInterstitialAdClosedEvent, onInterstitialAdRewardedEvent;
	public static Action<IronSourceError> onInterstitialAdShowFailedEvent, onInterstitialAdLoadFailedEvent;
	public static Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent, onRewardedVideoAdStartedEvent, onRewardedVideoAdEndedEvent;
	public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent, onRewardedVideoAdClickedEvent;
	public static Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
	public static Action<bool> onRewardedVideoAvailabilityChangedEvent;
}

public class IronSourceError
{
	readonly int code;
	readonly string description;
	public IronSourceError(int errorCode, string errorDescription) { code = errorCode; description = errorDescription; }
	public int getCode() { return code; }
	public string getDescription() { return description; }
	public override string ToString() { return code + " : " + description; }
}

public class IronSourcePlacement
{
	readonly string placementName, rewardName;
	readonly int rewardAmount;
	public IronSourcePlacement(string placementName, string rewardName, int rewardAmount) { this.placementName = placementName; this.rewardName = rewardName; this.rewardAmount = rewardAmount; }
	public string getRewardName() { return rewardName; }
	public int getRewardAmount() { return rewardAmount; }
	public override string ToString() { return placementName + " : " + rewardName + " : " + rewardAmount; }
}

public class IronSourceBannerSize
{
	public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize("BANNER"), SMART = new IronSourceBannerSize("SMART");
	readonly string description;
	IronSourceBannerSize(string description) { this.description = description; }
	public override string ToString() { return description; }
}

public static class IronSourceAdUnits
{
	public const string REWARDED_VIDEO = "rewardedvideo", INTERSTITIAL = "interstitial", BANNER = "banner";
}

public class IronSourceConfig
{
	public static readonly IronSourceConfig Instance = new IronSourceConfig();
	/// <summary>
	/// Empty in this stub, so the setting has no effect; the SDK passes it on to its native layer.
	/// </summary>
	public void setClientSideCallbacks(bool status) { }
}
