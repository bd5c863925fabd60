// Stand-in for the ironSource ads SDK (IronSource.Agent): no ad network is reached and no ad is ever filled.
// Loads answer through IronSourceEvents a second later (load failed), shows on the next frame (show failed).
// Only a test's own call, FillForTest, makes an ad available; the next show then plays it to the end.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSource
{
	class Pending { public int frame; public Action fire; }
	const int LoadFrames = 30;
	static readonly IronSource agent = new IronSource();
	static readonly List<Pending> pending = new List<Pending>();
	static Pending bannerLoad;
	static bool rewarded, interstitial;

	static IronSource() { EngineLoop.Updating += Pump; EngineLoop.Resetting += () => { pending.Clear(); bannerLoad = null; rewarded = interstitial = false; }; }
	public static IronSource Agent { get { return agent; } }
	public static string pluginVersion() { return "stand-in"; }
	public static string unityVersion() { return Application.unityVersion; }

	// Test hook: makes one rewarded video and/or one interstitial available (events on the next frame).
	public static void FillForTest(bool rewardedVideo, bool interstitialAd)
	{
		if (rewardedVideo && !rewarded) { rewarded = true; Later(1, () => Fire(IronSourceEvents.onRewardedVideoAvailabilityChangedEvent, true)); }
		if (interstitialAd && !interstitial) { interstitial = true; Later(1, () => Fire(IronSourceEvents.onInterstitialAdReadyEvent)); }
	}

	static Pending Later(int frames, Action fire)
	{
		var p = new Pending { frame = EngineLoop.FrameCount + frames, fire = fire };
		pending.Add(p);
		return p;
	}
	static void Pump()
	{
		foreach (var p in pending.ToArray())
			if (p.frame <= EngineLoop.FrameCount && pending.Remove(p)) { if (p == bannerLoad) bannerLoad = null; p.fire(); }
	}
	// Handlers of destroyed objects are skipped.
	static bool Live(Delegate h) { return !(h.Target is UnityEngine.Object o) || o; }
	static void Fire(Action d) { if (d != null) foreach (Action h in d.GetInvocationList()) if (Live(h)) h(); }
	static void Fire<T>(Action<T> d, T arg) { if (d != null) foreach (Action<T> h in d.GetInvocationList()) if (Live(h)) h(arg); }
	static IronSourceError NoFill() { return new IronSourceError(509, "No fill"); }
	static IronSourceError NoAd() { return new IronSourceError(509, "No ads to show"); }

	public void init(string appKey, params string[] adUnits) { Later(1, () => Fire(IronSourceEvents.onRewardedVideoAvailabilityChangedEvent, rewarded)); }
	public void validateIntegration() { Debug.Log("IronSource stand-in: no ad network"); }
	public string getAdvertiserId() { return ""; }
	public void setAdaptersDebug(bool enabled) { }
	public void onApplicationPause(bool isPaused) { }

	// The position is the game's own IronSourceBannerPosition enum, which lives in src.
	public void loadBanner(IronSourceBannerSize size, Enum position)
	{
		destroyBanner();
		bannerLoad = Later(LoadFrames, () => Fire(IronSourceEvents.onBannerAdLoadFailedEvent, NoFill()));
	}
	public void displayBanner() { }
	public void hideBanner() { }
	public void destroyBanner() { pending.Remove(bannerLoad); bannerLoad = null; }

	public void loadInterstitial()
	{
		if (interstitial) Later(LoadFrames, () => Fire(IronSourceEvents.onInterstitialAdReadyEvent));
		else Later(LoadFrames, () => Fire(IronSourceEvents.onInterstitialAdLoadFailedEvent, NoFill()));
	}
	public bool isInterstitialReady() { return interstitial; }
	public void showInterstitial()
	{
		if (!interstitial) { Later(1, () => Fire(IronSourceEvents.onInterstitialAdShowFailedEvent, NoAd())); return; }
		interstitial = false;
		Later(1, () =>
		{
			Fire(IronSourceEvents.onInterstitialAdOpenedEvent);
			Fire(IronSourceEvents.onInterstitialAdShowSucceededEvent);
			Fire(IronSourceEvents.onInterstitialAdClosedEvent);
		});
	}

	public bool isRewardedVideoAvailable() { return rewarded; }
	public void showRewardedVideo()
	{
		if (!rewarded) { Later(1, () => Fire(IronSourceEvents.onRewardedVideoAdShowFailedEvent, NoAd())); return; }
		rewarded = false;
		Later(1, () =>
		{
			Fire(IronSourceEvents.onRewardedVideoAdOpenedEvent);
			Fire(IronSourceEvents.onRewardedVideoAdStartedEvent);
			Fire(IronSourceEvents.onRewardedVideoAvailabilityChangedEvent, false);
			Fire(IronSourceEvents.onRewardedVideoAdEndedEvent);
			Fire(IronSourceEvents.onRewardedVideoAdRewardedEvent, new IronSourcePlacement("DefaultRewardedVideo", "Virtual Item", 1));
			Fire(IronSourceEvents.onRewardedVideoAdClosedEvent);
		});
	}
}
