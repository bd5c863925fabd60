/*
 * Purchases are matched to their requesters by product id: BillItem records the component in
 * buyers, and the store's completion event looks it up, removes it and calls BuySucceeded. A
 * failed purchase only removes the entry, so the requester is never called. Banner components
 * register themselves so that switching banners off can refresh them. The store events are hooked
 * in Awake, before the store is initialised, and unhooked in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's facade over the ads (IronSourceAdsManagers), the store (Unibill) and rating. It
/// answers to the SDKComponent that asked: BuySucceeded once its purchase is paid,
/// OnRewardAdCompleted once its video is watched. The ad-removal switches are kept in PlayerPrefs.
/// Made from Resources/SDKManager, which also holds the ads manager, and kept across scenes.
/// </summary>
public class SDKManager : MonoBehaviour
{
    public enum InterstitialAdsType
    {
        InterstitialAd,
        HouseAd,
    }

    const string interstitialOpenKey = "SDK_InterstitialOpen";
    const string bannerOpenKey = "SDK_BannerOpen";
    const string ratedKey = "SDK_Rated";
    static SDKManager instance;
    Dictionary<string, SDKComponent> buyers = new Dictionary<string, SDKComponent>();
    /// <summary>
    /// The components refreshed by CloseAdMobeBannerAllTheTime; registration ignores duplicates.
    /// </summary>
    List<SDKBannerAdComponent> bannerComponents = new List<SDKBannerAdComponent>();

    public static SDKManager Instance()
    {
        if (instance == null)
        {
            // A manager already in the loaded scenes is reused, so the Resources prefab is
            // instantiated only when none exists.
            instance = FindObjectOfType<SDKManager>();
            if (instance == null)
                instance = Instantiate(Resources.Load<SDKManager>("SDKManager"));
        }
        return instance;
    }

    void Awake()
    {
        // Awake also sets the instance, so a manager placed in a scene becomes the shared one
        // without going through Instance().
        instance = this;
        DontDestroyOnLoad(gameObject);
        Unibiller.onPurchaseCompleteEvent += OnPurchaseComplete;
        Unibiller.onPurchaseFailed += OnPurchaseFailed;
        Unibiller.onTransactionsRestored += OnTransactionsRestored;
        Unibiller.Initialise();
    }

    void OnDestroy()
    {
        // The store's static events would otherwise keep calling this destroyed manager.
        Unibiller.onPurchaseCompleteEvent -= OnPurchaseComplete;
        Unibiller.onPurchaseFailed -= OnPurchaseFailed;
        Unibiller.onTransactionsRestored -= OnTransactionsRestored;
    }

    public bool isAdmobInterstitialOpen
    {
        // A missing key reads as 1, so ads stay on until a Close…AllTheTime method writes 0.
        get { return PlayerPrefs.GetInt(interstitialOpenKey, 1) == 1; }
    }

    public bool isAdmobBannerOpen
    {
        get { return PlayerPrefs.GetInt(bannerOpenKey, 1) == 1; }
    }

    public void CloseAdMobeInterstitialAllTheTime()
    {
        PlayerPrefs.SetInt(interstitialOpenKey, 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The banner components are told, so the shown banners close.
    /// </summary>
    public void CloseAdMobeBannerAllTheTime()
    {
        PlayerPrefs.SetInt(bannerOpenKey, 0);
        PlayerPrefs.Save();
        // Loops over a copy, so a component that registers or unregisters during FreashData does
        // not invalidate the loop.
        foreach (SDKBannerAdComponent c in bannerComponents.ToArray())
            if (c != null)
                c.FreashData();
        IronSourceAdsManagers.Instance().DestroyBannerAd();
    }

    public bool IsBannerAdReady(BannerShowOptions options)
    {
        return isAdmobBannerOpen && IronSourceAdsManagers.IsBannerAdReady(options);
    }

    public void LoadBannerAd(BannerShowOptions options, bool hide)
    {
        if (isAdmobBannerOpen)
            IronSourceAdsManagers.Instance().LoadBanner(options, hide);
    }

    public void ShowBannerAd(BannerShowOptions options)
    {
        if (isAdmobBannerOpen)
            IronSourceAdsManagers.Instance().ShowBannerAd(options);
    }

    public void HideBannerAd()
    {
        IronSourceAdsManagers.Instance().HideBannerAd();
    }

    public void DestroyBannerAd()
    {
        IronSourceAdsManagers.Instance().DestroyBannerAd();
    }

    public void AddSpecialPromotBannerOptionComponent(SDKBannerAdComponent component)
    {
        if (!bannerComponents.Contains(component))
            bannerComponents.Add(component);
    }

    public void RemoveSpecialPromotBannerOptionComponent(SDKBannerAdComponent component)
    {
        bannerComponents.Remove(component);
    }

    /// <summary>
    /// Asked only while interstitials are not removed.
    /// </summary>
    public void ShowInterstitialAds(InterstitialAdsType type)
    {
        if (!isAdmobInterstitialOpen)
            return;
        if (type == InterstitialAdsType.HouseAd)
            IronSourceAdsManagers.Instance().ShowInterstitialHouseAd();
        else
            IronSourceAdsManagers.Instance().ShowInterstitialAds();
    }

    public bool IsRewardAdReady()
    {
        return IronSourceAdsManagers.IsRewardAdReady();
    }

    public void WatchRewardAd(SDKComponent component)
    {
        IronSourceAdsManagers.Instance().ShowRewardAd(() =>
        {
            // The ad may finish after the requester was destroyed; Unity's null check then skips
            // the callback.
            if (component != null)
                component.OnRewardAdCompleted();
        });
    }

    /// <summary>
    /// The component hears BuySucceeded only when the store reports the product paid.
    /// </summary>
    public void BillItem(SDKComponent component, string purchaseId)
    {
        // Each product id holds one pending buyer. A second request for the same id replaces the
        // first, which then hears nothing.
        buyers[purchaseId] = component;
        Unibiller.initiatePurchase(purchaseId);
    }

    void OnPurchaseComplete(PurchaseEvent e)
    {
        SDKComponent buyer;
        // Completion for an id with no pending buyer is ignored.
        if (buyers.TryGetValue(e.productId, out buyer))
        {
            // The entry is cleared before BuySucceeded runs, so a new BillItem made inside that
            // callback is kept.
            buyers.Remove(e.productId);
            if (buyer != null)
                buyer.BuySucceeded();
        }
    }

    void OnPurchaseFailed(string purchaseId)
    {
        buyers.Remove(purchaseId);
    }

    public void RestoreTransactions()
    {
        Unibiller.restoreTransactions();
    }

    void OnTransactionsRestored(bool success)
    {
        Debug.Log("SDKManager: transactions restored " + success);
        // After a restore, every SDKComponent in the loaded scenes re-reads its purchase state,
        // whether or not the restore succeeded.
        foreach (SDKComponent c in FindObjectsOfType<SDKComponent>())
            c.FreashData();
    }

    public int TotalPurchaseCount()
    {
        return Unibiller.GetTotalPurchaseCount();
    }

    public bool IsRatemeDisabled()
    {
        return PlayerPrefs.GetInt(ratedKey, 0) == 1;
    }

    /// <summary>
    /// Opens the game's store page; once rated the rate prompt is off for good.
    /// </summary>
    public void ShowGameRatePage()
    {
        // The flag is written before the page opens, so the prompt stays off even if the user
        // leaves the store without rating.
        PlayerPrefs.SetInt(ratedKey, 1);
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
}
