using UnityEngine;

/// <summary>
/// The fuel shop (Resources "OilAddCanvas"): a rewarded ad fills the tank, a purchase gives fuel
/// for good. Closing it tells the fuel panels to warn again.
/// </summary>
public class OilAddCanvas : SDKComponent
{
	public string foreverOilPurchaseId = "forever_oil";

	public static bool isForEverOil()
	{
		return PlayerPrefs.GetInt("ForEverOil") == 1;
	}

	public void OnWatchAd()
	{
		if (SDKManager.Instance().IsRewardAdReady())
			SDKManager.Instance().WatchRewardAd(this);
		else
			InfoWindowsCtrl.AddNoADInfo();
	}

	public override void OnRewardAdCompleted()
	{
		OilAdder.GetSington().count = Main.Sington().GetUserData().MaxOil;
		Close();
	}

	public void OnBuyForever()
	{
		SDKManager.Instance().BillItem(this, foreverOilPurchaseId);
	}

	public override void BuySucceeded()
	{
		PlayerPrefs.SetInt("ForEverOil", 1);
		NotificationCenter.DefaultCenter.PostNotification(this, "CheckRealMoneyBuyState");
		Close();
	}

	public void Close()
	{
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "SetOilDestroy");
	}
}
