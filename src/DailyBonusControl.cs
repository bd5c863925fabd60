using System;
using UnityEngine;

/// <summary>
/// The daily bonus: once a day the player may watch an ad for bonusCoins. Days are the device's
/// calendar days.
/// </summary>
public class DailyBonusControl : SDKComponent
{
	public static event Action OnGetReward;
	public int bonusCoins = 500;

	static string Today { get { return DateTime.Now.ToString("yyyy-MM-dd"); } }
	static string firstEnterDay;
	static bool firstEnterToday;

	/// <summary>
	/// True for the whole run when the game's first start today is this run.
	/// </summary>
	public static bool TodayIsFirstEnterGame()
	{
		if (firstEnterDay != Today)
		{
			firstEnterDay = Today;
			firstEnterToday = PlayerPrefs.GetString("LastEnterDay") != Today;
			PlayerPrefs.SetString("LastEnterDay", Today);
		}
		return firstEnterToday;
	}

	public static bool HasGotAdsReward()
	{
		return PlayerPrefs.GetString("AdsRewardDay") == Today;
	}

	public void OnWatchAd()
	{
		if (HasGotAdsReward())
			return;
		if (SDKManager.Instance().IsRewardAdReady())
			SDKManager.Instance().WatchRewardAd(this);
		else
			InfoWindowsCtrl.AddNoADInfo();
	}

	public override void OnRewardAdCompleted()
	{
		PlayerPrefs.SetString("AdsRewardDay", Today);
		Main.EarnMoney(bonusCoins);
		if (OnGetReward != null)
			OnGetReward();
	}
}
