/*
 * Shows a banner ad through SDKManager while its object is enabled, and hides or destroys the
 * banner when the object is disabled.
 */
using UnityEngine;

public class SDKBannerAdComponent : SDKComponent {
	public BannerShowOptions ShowOption	= new BannerShowOptions();	
	public bool destroyToClose = false;
	public SDKBannerAdComponent.PromotBannerOption promotBannerOption = PromotBannerOption.None;
	public enum PromotBannerOption
	{	
		None,
		ForcePromotBanner,
	}
	public bool isBannerAdReadyFlag 
	{
		get
		{
			return SDKManager.Instance().IsBannerAdReady(ShowOption);
		} 
	}
	/// <summary>
	/// Static and shared by every instance, so the first LoadBannerAd call from any component asks
	/// for a load rather than a show.
	/// </summary>
	private static bool hasInitAdmob = false;

	void OnEnable () {
	
	}

	void OnDisable () {
		CloseBanner();
	}
	
	void Start ()	{
		LoadBannerAd();
	}

	public void LoadBannerAd()	{
		// Loads on the first call or when no banner is ready; otherwise it shows the banner that
		// is already loaded.
		if(!hasInitAdmob || !isBannerAdReadyFlag)
		{
			hasInitAdmob = true;
			SDKManager.Instance().LoadBannerAd(ShowOption , false);
		}
		else
		{
			SDKManager.Instance().ShowBannerAd(ShowOption);
		}
		SDKManager.Instance().AddSpecialPromotBannerOptionComponent(this);
	}

	public void CloseBanner()	
	{
		if(SDKManager.Instance() != null)
		{
			// Destroys the banner and loads a new one (passing true) instead of only hiding it.
			if(destroyToClose)
			{
				SDKManager.Instance().DestroyBannerAd();
				SDKManager.Instance().LoadBannerAd(ShowOption , true);
			}
			else
			{
				SDKManager.Instance().HideBannerAd();
			}
			SDKManager.Instance().RemoveSpecialPromotBannerOptionComponent(this);
		}
	}

	/// <summary>
	/// Follows SDKManager's banner switch: shows the banner while it is open and closes it
	/// otherwise.
	/// </summary>
	public override void FreashData()
	{
		if(SDKManager.Instance().isAdmobBannerOpen)
		{
			LoadBannerAd();
		}
		else
		{
			CloseBanner();
		}
	}
}
