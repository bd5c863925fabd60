using UnityEngine;

/// <summary>
/// Test script that calls IronSource.Agent directly, so none of these calls update the show flag,
/// load state or options kept by IronSourceAdsManagers.
/// </summary>
public class ShowbannerScript : MonoBehaviour {

	public IronSourceBannerPosition bannerPosition = IronSourceBannerPosition.TOP;
	public IronSourceBannerSize bannerSize = IronSourceBannerSize.BANNER;

	void Start()
	{
		//************* Banner API *************

		//Add Banner Events
		IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
		IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
		IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
		IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
		IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
		IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;
	
	}


	void Update(){
	}


	public void DestroyBanner(){
		Debug.Log ("DestroyBanner --> Time:" + Time.time);
		IronSource.Agent.destroyBanner ();
	}


	public void DisplayBanner(){
		Debug.Log ("DisplayBanner --> Time:" + Time.time);
		IronSource.Agent.displayBanner ();
	}

	public void LoadBanner(){
		
		Debug.Log ("LoadBanner ---> Size :" + bannerSize + "---> position:" + bannerPosition + " --> Time:" + Time.time);
		// Uses the size and position set on this component; changing them takes effect only on the
		// next LoadBanner.
		IronSource.Agent.loadBanner (bannerSize, bannerPosition );
	}

	public void HideBanner(){
		Debug.Log ("HideBanner --> Time:" + Time.time);
		IronSource.Agent.hideBanner ();
	}



	//Banner Events
	void BannerAdLoadedEvent ()
	{
		Debug.Log ("I got BannerAdLoadedEvent --> Time:" + Time.time);
	}

	//Invoked when the banner loading process has failed.
	//@param error - IronSourceError - contains information about the failure.
	void BannerAdLoadFailedEvent (IronSourceError error)
	{
		Debug.Log ("I got BannerAdLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription () + " --> Time:" + Time.time);
	}
	//Invoked when end user clicks on the banner ad
	void BannerAdClickedEvent ()
	{
		Debug.Log ("I got BannerAdClickedEvent --> Time:" + Time.time);
	}
	//Notifies the presentation of a full screen content following user click
	void BannerAdScreenPresentedEvent ()
	{
		Debug.Log ("I got BannerAdScreenPresentedEvent --> Time:" + Time.time);
	}
	//Notifies the presented screen has been dismissed
	void BannerAdScreenDismissedEvent ()
	{
		Debug.Log ("I got BannerAdScreenDismissedEvent --> Time:" + Time.time);
	}
	//Invoked when the user leaves the app
	void BannerAdLeftApplicationEvent ()
	{
		Debug.Log ("I got BannerAdLeftApplicationEvent --> Time:" + Time.time);
	}
}
