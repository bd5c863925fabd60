/*
 * Runs IronSource banner, interstitial and rewarded-video ads through one persistent manager
 * object that finds, creates or destroys copies of itself so a single instance remains. Banner
 * state is static and shared by all calls: whether a show is wanted, whether a banner is loaded,
 * and the options of the last load. ShowBannerAd is the one path that loads or displays banners.
 * It reloads when nothing is loaded or the options changed, and hides again while any lock object
 * is registered. SDK callbacks update the loaded flag, retry failed banner loads, refetch
 * interstitials and run a one-shot reward callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PromotSystem;


/// <summary>
/// Holds a banner's position and size. The default is TOP with TOP_BANNER.
/// </summary>
[Serializable]
public class BannerShowOptions{
	public IronSourceBannerPosition Position;
	public PromotBannerType Size;
	public BannerShowOptions(){
		Position = IronSourceBannerPosition.TOP;
		Size = PromotBannerType.TOP_BANNER;
	}
	public BannerShowOptions(IronSourceBannerPosition targetPosition , PromotBannerType targetSize){
		Position = targetPosition;
		Size = targetSize;
		}
	/// <summary>
	/// TOP_BANNER maps to SMART, and every other PromotBannerType maps to BANNER.
	/// </summary>
	public IronSourceBannerSize GetBannerSize(){
		if (Size ==  PromotBannerType.TOP_BANNER) {
			return IronSourceBannerSize.SMART;
		}
		return IronSourceBannerSize.BANNER;
	}
}


public class IronSourceAdsManagers : MonoBehaviour
{
	public IronSourceEvents ironSourceEventsPrefab;
	/// <summary>
	/// Set by ShowBannerAd and cleared by HideBannerAd or DestroyBannerAd. UnLockBanner and the
	/// static queries read it to decide whether the banner should be visible.
	/// </summary>
	static bool isBannerWantShowNow = false;
	/// <summary>
	/// Set by the loaded callback, and cleared by a load failure or DestroyBannerAd.
	/// </summary>
	static bool bannerLoaded = false;

	/// <summary>
	/// A non-empty list means the banner is locked. Destroyed objects compare equal to null in
	/// Unity and are pruned before each lock check.
	/// </summary>
	[SerializeField]
	List <GameObject>lockBannerItems = new List<GameObject>();


	/// <summary>
	/// When true, a banner load failure immediately calls FetchBannerAd again.
	/// </summary>
	public bool autoRefetchWhileFetchFail = true;

	public bool showDebugLog = true;


	/// <summary>
	/// True only when item is the sole lock. For example, the list [A] with item A gives true,
	/// while [A, B] gives false.
	/// </summary>
	bool CheckIsOnlyLockBySpecialItem(GameObject item){
		return item != null && lockBannerItems.Count == 1 && lockBannerItems [0] == item;
	}

	public bool CheckIsLockBanner()
	{
		bool isLocked = false;
		ClearNullLockBannerItems ();
		if (lockBannerItems.Count > 0) {
			isLocked = true;
		}
		return isLocked;

	}

	/// <summary>
	/// Decrementing i after RemoveAt keeps the index on the element that shifted into the freed
	/// slot, so [null, null, A] ends as [A].
	/// </summary>
	void ClearNullLockBannerItems(){
		for (int i = 0; i < lockBannerItems.Count; i++) 
		{
			if (lockBannerItems [i] == null) {
				lockBannerItems.RemoveAt (i);
				i--;
			}
		}
	}

	/// <summary>
	/// Options of the last requested banner load, shared by show, readiness checks and reloads.
	/// CopyShowOptions changes this object's fields in place rather than replacing it.
	/// </summary>
	static BannerShowOptions preBannerShowOptions = new BannerShowOptions();

	public static IronSourceBannerPosition preBannerPosition{
		get {
			return preBannerShowOptions.Position;
		}
	}

	public static PromotBannerType preBannerSize{
		get {
			return preBannerShowOptions.Size;
		}
	}


	public static bool IsWaitingBySpecialItem(GameObject item){
		return isBannerWantShowNow && Instance ().CheckIsOnlyLockBySpecialItem(item);
	}

	public static bool HasLockByItems(){
		return Instance ().CheckIsLockBanner ();
	}



	public static bool IsWantShowShowBanner()
	{
		return isBannerWantShowNow;
	}

	public static bool IsWaitingLoadingBanner(){
		// A show was requested, no banner is loaded for the current options, and no lock object
		// blocks it. IsInShowingBanner differs only in requiring the banner to be loaded.
		return isBannerWantShowNow && !(IsBannerAdReady ()) && !(Instance ().CheckIsLockBanner ());
	}

	public static bool IsInShowingBanner(){
		return  isBannerWantShowNow && IsBannerAdReady () && !(Instance ().CheckIsLockBanner ());
	}




	static IronSourceAdsManagers _instance = null;

	//Singleton method
	public static IronSourceAdsManagers Instance()
	{
		//Executes a Null condition check for the _instance variable
		if( _instance == null )
		{
			// A scene instance is searched first. Finding one clears firstInit, so the Resources
			// prefab is never instantiated afterwards.
			_instance = FindObjectOfType( typeof(IronSourceAdsManagers) ) as IronSourceAdsManagers;
			if (_instance != null) {
				firstInit = false;
			}
			RenameInstance ();
		}

		if( _instance == null && firstInit) {
			firstInit = false;
			// Instantiate runs Awake before this assignment, so InitIronSource sees _instance as
			// null and claims itself. This line then stores the same component. After this one
			// attempt, Instance never instantiates again.
			_instance = GameObject.Instantiate (Resources.Load (GetTargetName ()) as GameObject).GetComponent<IronSourceAdsManagers>();
			RenameInstance ();
		}
		return _instance;
	}

	static bool firstInit = true;

	public string appKey;

	private bool inited = false;

	/// <summary>
	/// Names the GameObject after the type, the same string used as the Resources path.
	/// </summary>
	static void RenameInstance(){
		if (_instance != null) {
			_instance.gameObject.name =  GetTargetName ();
		}
	}

	static string GetTargetName(){
		return typeof(IronSourceAdsManagers).ToString();
	}


	void Awake ()
	{
		// Init SDK
		this.InitIronSource ();
		// Runs after init so the first loads reach an initialized SDK; the banner loads hidden
		// unless a show was already requested. A duplicate, destroyed by init, fetches nothing.
		if (inited)
			FetchAds ();
	}

	// Use this for initialization
	void Start ()
	{

	}


	/// <summary>
	/// Subscribes to static IronSourceEvents delegates. It runs once per manager because
	/// InitIronSource calls it only when taking ownership.
	/// </summary>
	void AddListenerEvents(){
		//************* IronSource Banner Events ************* (1)
		//Add Banner Events
		IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
		IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
		IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
		IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
		IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
		IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;


		//************* Interstitial API ************* (2)
		//Add Interstitial Events
		IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
		IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
		IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailEvent;
		IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
		IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
		IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
		IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
		IronSourceEvents.onInterstitialAdRewardedEvent += InterstitialAdRewardedEvent;

		//************* Rewarded Video API ************* (3)
		//Add Rewarded Video Events 
		IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
		IronSourceEvents.onRewardedVideoAdClickedEvent += RewardedVideoAdClickedEvent;
		IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
		IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
		IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
		IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
	}


	//called after SDK init to validate integration
	public void validateIntegration ()
	{
		Append("IronSource.Agent.validateIntegration");
		IronSource.Agent.validateIntegration();
	}

	/// <summary>
	/// Only an object that finds _instance null or equal to itself initialises; any other copy
	/// destroys its GameObject. Calling this again on an already initialised object also destroys
	/// it. The events prefab is parented under this object, so it survives scene loads with it.
	/// </summary>
	private void InitIronSource ()
	{
		if (!inited )
		{
			
			if( _instance == null || _instance == this )
			{
				inited = true;
				_instance = this;
				DontDestroyOnLoad( gameObject );

				IronSourceEvents iEvents = UnityEngine.Object.Instantiate(ironSourceEventsPrefab , Vector3.zero , Quaternion.identity ) as IronSourceEvents;
				iEvents . transform . SetParent ( transform, false);

				//SDK init
				IronSourceConfig.Instance.setClientSideCallbacks(true);
				string advertisingId = IronSource.Agent.getAdvertiserId();
				Append("unity-script: IronSource.Agent.getAdvertiserId : " + advertisingId);
				Append("unity-script: unity version" + IronSource.unityVersion());
				Append("unity-script: IronSource.Agent.init");
				IronSource.Agent.init (appKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.BANNER);
				AddListenerEvents ();
				if (showDebugLog) {
					IronSource.Agent.setAdaptersDebug(true);
				}
			}
			else
			{
				Destroy( gameObject );
			}
		}
		else
		{
			Destroy( gameObject );
		}
	}


	/// <summary>
	/// Always requests an interstitial. The banner is loaded only when none is loaded for the
	/// current options.
	/// </summary>
	public void FetchAds ()
	{
		Append ("Fetch Ads");
		IronSource.Agent.loadInterstitial ();
		FetchBannerAd ();
	}

	public void FetchBannerAd(){

		if (!IsBannerAdReady ()) {
			// When no show is wanted, the banner loads hidden: LoadBanner shows it and then
			// HideBannerAd hides it again.
			LoadBanner (preBannerShowOptions, !isBannerWantShowNow);
		}

	}

	/// <summary>
	/// Options are equal when both position and size match.
	/// </summary>
	static bool CompareShowOptions(BannerShowOptions option1 , BannerShowOptions option2){
		bool result = true;
		if (option1.Position != option2.Position || option1.Size != option2.Size) {
			result = false;		
		} 
		return result;
	}

	static void CopyShowOptions(ref BannerShowOptions oldOption, BannerShowOptions value){
		oldOption.Position = value.Position;
		oldOption.Size = value.Size;

	}


	public static string GetOptionsInfo(BannerShowOptions options){
		return string.Format ("{0},{1}", options.Position, options.Size);
	}

	/// <summary>
	/// Loading goes through ShowBannerAd so the option tracking stays in one place. hide then
	/// clears the show wish and hides the banner.
	/// </summary>
	public void LoadBanner(BannerShowOptions options , bool hide = false)
	{
		ShowBannerAd (options);
		if (hide) {
			HideBannerAd ();
		}

	}

	public void ShowBannerAd()
	{
		ShowBannerAd (preBannerShowOptions);
	}

	/// <summary>
	/// Null options reuse the last options. For example, if TOP/TOP_BANNER is loaded and
	/// BOTTOM/TOP_BANNER is requested, the old banner is destroyed, the options are copied, and a
	/// SMART banner loads at BOTTOM. Repeating the same request calls displayBanner instead.
	/// </summary>
	public void ShowBannerAd(BannerShowOptions options)
	{
	
		isBannerWantShowNow = true;
		if (options == null) {
			options = preBannerShowOptions;
		}
		Append ("Show Banner Ad:" + GetOptionsInfo (options));
		if (!bannerLoaded || !CompareShowOptions(preBannerShowOptions , options)) 
		{
			Append ("DestroyBannerAd To Reload:" + "Banner Loaded " + bannerLoaded + " --> PreOption :" + GetOptionsInfo(preBannerShowOptions) + " --> now Option " + GetOptionsInfo(options) );
			IronSource.Agent.destroyBanner ();

			CopyShowOptions (ref preBannerShowOptions, options);
			IronSource.Agent.loadBanner (options.GetBannerSize () , options.Position);
		} else {
		IronSource.Agent.displayBanner ();
		}

		//add 隐藏
		if (CheckIsLockBanner ()) {
			IronSource.Agent.hideBanner ();
		}


	}

	public void HideBannerAd ()
	{
		isBannerWantShowNow = false;
		Append ("HideBannerAd:");
		IronSource.Agent.hideBanner ();
	}

	public void DestroyBannerAd()
	{
		Append ("DestroyBannerAd:");
		isBannerWantShowNow = false;
		bannerLoaded = false;
		IronSource.Agent.destroyBanner ();

	}



	/// <summary>
	/// Hides the banner on the first registration of item, and repeated locks with the same item
	/// are ignored. Instance may create the manager here.
	/// </summary>
	public static void LockBanner(GameObject item){
		if (!Instance().lockBannerItems.Contains(item)) 
		{
			IronSource.Agent.hideBanner ();
			Instance ().lockBannerItems.Add (item);

		}

	}

	public static void UnLockBanner(GameObject item){
		// The _instance check avoids creating a manager just to unlock. The banner is re-shown
		// only when the last lock goes away and a show is still wanted.
		if (_instance != null && Instance ().lockBannerItems.Contains (item)) {
			Instance ().lockBannerItems.Remove (item);
			if (isBannerWantShowNow &&  Instance ().lockBannerItems.Count == 0) 
			{
				Instance ().ShowBannerAd ();
			}

		}
	}


	//Banner Events
	void BannerAdLoadedEvent ()
	{
		Append ("BannerAdLoadedEvent:" + GetOptionsInfo(preBannerShowOptions));
		// A load can finish while locked, so the banner is hidden again here.
		bannerLoaded = true;
		if (CheckIsLockBanner ()) {
			IronSource.Agent.hideBanner ();
		}
	}

	//Invoked when the banner loading process has failed.
	//@param error - IronSourceError - contains information about the failure.
	void BannerAdLoadFailedEvent (IronSourceError error)
	{
		Append ("BannerAdLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription ());
		bannerLoaded = false;
		// Retries with the stored options, loading hidden unless a show is wanted.
		if (autoRefetchWhileFetchFail) {
			FetchBannerAd ();
		}
	}
	//Invoked when end user clicks on the banner ad
	void BannerAdClickedEvent ()
	{
		Append ("BannerAdClickedEvent");
	}
	//Notifies the presentation of a full screen content following user click
	void BannerAdScreenPresentedEvent ()
	{
		Append ("BannerAdScreenPresentedEvent");
	}
	//Notifies the presented screen has been dismissed
	void BannerAdScreenDismissedEvent ()
	{
		Append ("BannerAdScreenDismissedEvent");
	}
	//Invoked when the user leaves the app
	void BannerAdLeftApplicationEvent ()
	{
		Append ("BannerAdLeftApplicationEvent");
	}


	//Show Interstitial
	//First, verify that there is an interstitial available by calling isInterstitialReady().
	//If so call showInterstitial();
	//You can show Interstitial automatically when game level loaded or user clicked 
	public void ShowInterstitialHouseAd(){

		Append ("ShowInterstitialHouseAd");
	}

	/// <summary>
	/// Shows the interstitial only if it is ready, then requests new loads either way.
	/// </summary>
	public void ShowInterstitialAds()
	{
		Append ("ShowInterstitialAds");
		if (IronSource.Agent.isInterstitialReady ()) {
			IronSource.Agent.showInterstitial ();
		} 
		FetchAds ();
	}


	void InterstitialAdReadyEvent ()
	{
		Append ("InterstitialAdReadyEvent");
	}
	void InterstitialAdLoadFailedEvent (IronSourceError error)
	{
		Append ("InterstitialAdLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
	}

	void InterstitialAdShowSucceededEvent ()
	{
		Append ("InterstitialAdShowSucceededEvent");
		FetchAds ();
	}
	void InterstitialAdShowFailEvent (IronSourceError error)
	{
		Append ("InterstitialAdShowFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription() );
		FetchAds ();
	}
	void InterstitialAdClickedEvent ()
	{
		Append ("InterstitialAdClickedEvent");
	}
	void InterstitialAdOpenedEvent ()
	{
		Append ("InterstitialAdOpenedEvent");
	}
	void InterstitialAdClosedEvent ()
	{
		Append ("InterstitialAdClosedEvent");
	}
	void InterstitialAdRewardedEvent ()
	{
		Append ("InterstitialAdRewardedEvent");
	}


	public System.Action rewardVideoCompleteCallBack;

	/// <summary>
	/// The callback is stored even when no video is ready, replacing any earlier one, so a later
	/// reward event still runs it.
	/// </summary>
	public void ShowRewardAd(System.Action rewardCallback){
		rewardVideoCompleteCallBack = rewardCallback;
		Append ("ShowRewardVideo : " + IsRewardAdReady ());
		if (IsRewardAdReady ()) {
			IronSource.Agent.showRewardedVideo ();
		}
	}

	/// <summary>
	/// The field is cleared before the call, so each stored callback runs at most once. A callback
	/// that calls ShowRewardAd keeps its new callback.
	/// </summary>
	public void CompleteRewardVideo(){
		Append ("ShowRewardVideo : Complete  ");
		if (rewardVideoCompleteCallBack != null) {
			System.Action callback = rewardVideoCompleteCallBack;
			rewardVideoCompleteCallBack = null;
			callback ();
		}
	}
	void RewardedVideoAdRewardedEvent (IronSourcePlacement ssp)
	{
		Append ("RewardedVideoAdRewardedEvent, amount = " + ssp.getRewardAmount() + " name = " + ssp.getRewardName ());
		CompleteRewardVideo ();
	}
	void RewardedVideoAdShowFailedEvent (IronSourceError error)
	{
		Append ("RewardedVideoAdShowFailedEvent, code :  " + error.getCode() + ", description : " + error.getDescription ());
	}
	void RewardedVideoAdClickedEvent (IronSourcePlacement ssp)
	{
		Append ("RewardedVideoAdClickedEvent, name = " + ssp.getRewardName ());
	}
	//Invoked when there is a change in the ad availability status.
	void RewardedVideoAvailabilityChangedEvent (bool canShowAd)
	{
		Append ("RewardedVideoAvailabilityChangedEvent, value = " + canShowAd);
	}
	void RewardedVideoAdOpenedEvent ()
	{
		Append ("RewardedVideoAdOpenedEvent");
	}
	void RewardedVideoAdClosedEvent ()
	{
		Append ("RewardedVideoAdClosedEvent");
	}
	void RewardedVideoAdStartedEvent ()
	{
		Append ("RewardedVideoAdStartedEvent");
	}
	void RewardedVideoAdEndedEvent ()
	{
		Append ("RewardedVideoAdEndedEvent");
	}



	//************* Validate/Check/Get API ************* (4.2)


	public static bool IsBannerAdReady()
	{
		return IsBannerAdReady (preBannerShowOptions);
	}

	/// <summary>
	/// check banner ad with the given options is loaded
	/// </summary>
	public static bool IsBannerAdReady(BannerShowOptions targetShowOptions)
	{
		// Makes sure a manager exists before the static state is read.
		Instance ();
		return CompareShowOptions (preBannerShowOptions, targetShowOptions) && bannerLoaded;
	
	}


	//check Interstitial       to show 
	public static bool IsInterstitialAdReady()
	{
		// Makes sure a manager exists before the SDK is queried.
		Instance ();
		return IronSource.Agent.isInterstitialReady ();

	}

	//check reward ad  is ready
	public static bool IsRewardAdReady()
	{
		Instance ();
		return IronSource.Agent.isRewardedVideoAvailable ();

	}

	//Append function for easy access to logging from one place
	public void Append ( string str)
	{
		// Nothing is logged when showDebugLog is false. additionLogInfo receives the same
		// prefixed, timestamped string.
		if (showDebugLog) {
			str = typeof(IronSourceAdsManagers).ToString() + "." + str + " --> Time:" + Time.realtimeSinceStartup;
			Debug.Log (str);
			if (additionLogInfo != null) {
				additionLogInfo (str);
			}
		}
	}

	public System.Action<string> additionLogInfo;

	void OnApplicationPause(bool isPaused) {
		Append ("OnApplicationPause = " + isPaused);
		// Forwards the pause state to the SDK.
		IronSource.Agent.onApplicationPause (isPaused);
	}

	void OnApplicationQuit(){
	}


}
