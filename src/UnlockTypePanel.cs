/*
 * Drives an unlock panel that offers up to four routes for one item: coins, a rewarded ad, a
 * dollar purchase and a gift panel. SetUnlockType chooses which route roots or mask roots are
 * active from unLockItem's type key and an available flag. The click handlers log analytics and
 * then either pay coins, start an SDK ad or purchase with this panel as the receiver, or open the
 * first-purchase panel. Coin, ad and purchase successes all end in UnlockSuccess, which sells the
 * item and runs the callbacks. So unLockItem and the callbacks should be set through SetUnlockData
 * or SetUnlockType before any click. The static helpers toggle objects, match type keys and format
 * prices.
 */
using GameDataEditor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UnlockTypePanel : SDKComponent
{
    /// <summary>
    /// Runs once for each successful unlock, after the item has been passed to
    /// Main.SellUnlockItems. UnlockSuccess logs an error when it is null.
    /// </summary>
    public Action successCallback;
    /// <summary>
    /// 获取首次购买之后的奖励
    /// </summary>
    private bool checkCallbackAfterFirstPurchase = false;
    /// <summary>
    /// 在首次购买之后做的动作
    /// </summary>
    public Action successCallbackAfterFirstpurchase;

    /// <summary>
    /// The whole-panel roots: the types root shows when the item can be unlocked and the mask root
    /// otherwise. SetUnlockType always sets them opposite to each other.
    /// </summary>
    public GameObject unlockTypesRoot;
    public GameObject unlockTypeMaskRoot;

    [Header("Coin Items")]
    public Text coinPriceText;
    public GameObject coinUnlockRoot;
    public GameObject coinUnlockMaskRoot;

    public Action coinClickAnalyticsAction;
    public Action coinSuccessAnalyticsAction;

    [Header("Watch Ad Items")]
    public GameObject watchUnlockRoot;
    public GameObject watchUnlockMaskRoot;

    /// <summary>
    /// Runs right after the watch-ad click analytics, in the same try block. Neither
    /// SetUnlockAnalyticsAction overload changes it.
    /// </summary>
    public Action watchAdClickAdditionAction;
    public Action watchAdClickAnalyticsAction;
    public Action watchAdSuccessAnalyticsAction;

    public Text dollarPrice;
    public GameObject dollarUnlockRoot;
    public GameObject dollarUnlockMaskRoot;

    public Action dollarClickAnalyticsAction;
    public Action dollarSuccessAnalyticsAction;
    [Header("Gift Items")]
    public GameObject giftUnlockRoot;
    public GameObject giftUnlockMaskRoot;

    [Header("Datas And Items")]
    public string analyticsKeyWord = string.Empty;
    /// <summary>
    /// It starts as a new instance so the field is non-null before any item data is assigned.
    /// </summary>
    public GDEUnLockItemData unLockItem = new GDEUnLockItemData();
    /// <summary>
    /// Runs on each success after successCallback. Exceptions from its listeners are logged and do
    /// not stop the rest of UnlockSuccess.
    /// </summary>
    public UnityEvent successAdditionAction = new UnityEvent();
    /// <summary>
    /// When true, a completed dollar purchase also calls SDKManager's two CloseAdMobe…AllTheTime
    /// methods in BuySucceeded.
    /// </summary>
    [Header("Dollar Items")]
    public bool dollarPurchaseRemoveAd = true;


    /// <summary>
    /// isunlock being true makes availableFlag false, so an item that is already unlocked shows
    /// only the mask roots for its routes.
    /// </summary>
    public void SetUnlockData<T>(T itemData, Action unlockSuccessCallback = null, Action callbackAfterFirstpurchase = null) where T: IGDEData, IGDEPropertyIsunlock, IGDEPropertyUnLockItem
    {
        this.SetUnlockType(itemData.unLockItem, unlockSuccessCallback, !itemData.isunlock, callbackAfterFirstpurchase);
    }

    /// <summary>
    /// The callbacks are replaced on every call, even by nulls, while a null unLockItem keeps the
    /// item already held.
    /// </summary>
    public void SetUnlockType(GDEUnLockItemData unLockItem, Action unlockSuccessCallback = null, bool availableFlag = true, Action callbackAfterFirstpurchase = null)
    {
        if (unLockItem != null)
            this.unLockItem = unLockItem;

        SetUnlockSuccessCallback(unlockSuccessCallback, callbackAfterFirstpurchase);
        SetUnlockType(availableFlag);
    }

    public void SetAvailable(bool flag)
    {
        this.SetUnlockType(flag);
    }

    public void SetUnlockType(bool availableFlag = true)
    {
        // Reads the type key from the current unLockItem.
        SetUnlockType(unLockItem.unlockType.Key, availableFlag);
    }

    /// <summary>
    /// A route is allowed when UnlockTypeAvailable matches its key. An allowed route shows its root
    /// when availableFlag is true and its mask when false, and a disallowed route hides both. For
    /// example, a key whose text contains both the Coin and WatchAd key names, with availableFlag
    /// false, shows the coin and watch masks and hides all four dollar and gift objects.
    /// </summary>
    public void SetUnlockType(string unlockType, bool availableFlag = true)
    {
        ToggleOjectActive(unlockTypesRoot, availableFlag);
        ToggleOjectActive(unlockTypeMaskRoot, !availableFlag);

        //coin
        var coinFlag = CoinUnlockAvailable(unlockType);
        // Price labels are refreshed only for allowed routes, so a hidden route's label keeps its
        // old text.
        if(coinFlag)
        {
            UpdateCoinPriceText();
        }
        ToggleOjectActive(coinUnlockRoot, coinFlag ? availableFlag : false);
        ToggleOjectActive(coinUnlockMaskRoot, coinFlag ? !availableFlag : false);
        //watch
        var watchFlag = WatchUnlockAvailable(unlockType);
        ToggleOjectActive(watchUnlockRoot, watchFlag ? availableFlag : false);
        ToggleOjectActive(watchUnlockMaskRoot, watchFlag ? !availableFlag : false);
        //dollar
        var dollarFlag = DollarUnlockAvailable(unlockType);
        if (dollarFlag)
        {
            UpdateDollarPriceText();
        }
        ToggleOjectActive(dollarUnlockRoot, dollarFlag ? availableFlag : false);
        ToggleOjectActive(dollarUnlockMaskRoot, dollarFlag ? !availableFlag : false);
        //gift
        var giftFlag = GiftUnlockAvailable(unlockType);
        ToggleOjectActive(giftUnlockRoot, giftFlag ? availableFlag : false);
        ToggleOjectActive(giftUnlockMaskRoot, giftFlag ? !availableFlag : false);
    }

    public void SetUnlockSuccessCallback(Action unlockSuccessCallback, Action callbackAfterFirstpurchase = null)
    {
        this.successCallback = unlockSuccessCallback;
        this.successCallbackAfterFirstpurchase = callbackAfterFirstpurchase;
        // The after-first-purchase callback counts as pending exactly when one was supplied.
        checkCallbackAfterFirstPurchase = (this.successCallbackAfterFirstpurchase != null);
    }

    /// <summary>
    /// This replaces all six analytics actions at once. Nulls are allowed, because every call goes
    /// through InvokeAction.
    /// </summary>
    public void SetUnlockAnalyticsAction(Action coinClickAction, Action coinSuccessAction, Action watchClickAdAction, Action watchSuccessAdAction, Action dollarClickAction, Action dollarSuccessAction)
    {
        this.coinClickAnalyticsAction = coinClickAction;
        this.coinSuccessAnalyticsAction = coinSuccessAction;
        this.watchAdClickAnalyticsAction = watchClickAdAction;
        this.watchAdSuccessAnalyticsAction = watchSuccessAdAction;
        this.dollarClickAnalyticsAction = dollarClickAction;
        this.dollarSuccessAnalyticsAction = dollarSuccessAction;
    }

    /// <summary>
    /// The lambdas read analyticsKeyWord when they run, not when they are made, so a later change
    /// to the field changes what they log. A null or empty keyword clears all six actions.
    /// </summary>
    public void SetUnlockAnalyticsAction(string keyword)
    {
        analyticsKeyWord = keyword;
        if (!string.IsNullOrEmpty(analyticsKeyWord))
        {
            SetUnlockAnalyticsAction(
                () => { AnalyticsEvent.LogUnlockItemClickEvent(analyticsKeyWord, string.Empty, "ByCoins"); },
                () => { AnalyticsEvent.LogUnlockItemSuccessEvent(analyticsKeyWord, string.Empty, "ByCoins"); },
                () => { AnalyticsEvent.LogUnlockItemClickEvent(analyticsKeyWord, string.Empty, "ByWatch Ad"); },
                () => { AnalyticsEvent.LogUnlockItemSuccessEvent(analyticsKeyWord, string.Empty, "ByWatch Ad"); },
                () => { AnalyticsEvent.LogUnlockItemClickEvent(analyticsKeyWord, string.Empty, "ByDollar"); },
                () => { AnalyticsEvent.LogUnlockItemSuccessEvent(analyticsKeyWord, string.Empty, "ByDollar"); }
                );
        }
        else
        {
            SetUnlockAnalyticsAction(null, null, null, null, null, null);
        }
    }


    /// <summary>
    /// GetUsdPrice adds a leading "$" if the stored usd text lacks one.
    /// </summary>
    public void UpdateDollarPriceText()
    {
        if(dollarPrice != null)
            dollarPrice.text = GetUsdPrice(unLockItem.usd);
    }

    public void UpdateCoinPriceText()
    {
        if (coinPriceText != null)
            coinPriceText.text = unLockItem.coin.ToString();
    }

    /// <summary>
    /// Only opens the first-purchase panel and does not call UnlockSuccess; any exception from the
    /// push is logged.
    /// </summary>
    public void UnLockByOnGift()
    {
        Debug.Log("UnLockByOnGift : " + Time.time);
        try
        {
            milaTor.Widget.WidgetManager.Instance.Push(milaTor.Widget.WidgetName.FirstPurchasePanel, true, false);
        }
        catch (Exception e)
        {
            Debug.LogError("UnLockByOnGift Error: " + e);
        }
    }
    
    public void UnLockByCashBuy()
    {
        // If the click analytics throws, the error is logged and the coin purchase still goes
        // ahead.
        try
        {
            InvokeAction(coinClickAnalyticsAction);
        }
        catch (Exception ex)
        {
            Debug.LogError("Invoke Click Action Error:" + ex.Message);
        }

        // Success analytics fire before the coins are paid; the amount comes from unLockItem.coin.
        if (Main.CheckEnoughtMoney(unLockItem.coin))
        {
            InvokeAction(coinSuccessAnalyticsAction);

            Main.PayMoeny(unLockItem.coin, true);

            UnlockSuccess();
        }
        else
        {
            ShowNoEnoughCoinsDialog();
        }
    }

    void ShowNoEnoughCoinsDialog()
    {
        // Passes this panel's object together with the name of its GoShop method, which opens the
        // shop panel.
        InfoWindowsCtrl.AddInfo(gameObject, "Not enough cash!\nDo you wanna buy some?", "GoShop");
    }

    public void GoShop()
    {
        milaTor.Widget.WidgetManager.Instance.Push(milaTor.Widget.WidgetName.ShopPanle, true, true);
    }

    public void UnLockPurchassItem()
    {
        try
        {
            InvokeAction(dollarClickAnalyticsAction);
        }
        catch (Exception ex)
        {
            Debug.LogError("Invoke Click Action Error:" + ex.Message);
        }

        // Before the first-purchase reward has been given, the pending callback goes to
        // FirstPurchaseSingleton to run after its reward tip. The flag is cleared so that
        // UnlockSuccess does not run the callback a second time.
        if (this.checkCallbackAfterFirstPurchase && !FirstPurchaseSingleton.instance.FirstPurchaseReward)
        {
            this.checkCallbackAfterFirstPurchase = false;
            FirstPurchaseSingleton.instance.actionAfterFirstRewardTip = CheckActionAfterFirstPurchase;
        }

        // Passes this panel as the receiver; the unlock completes in BuySucceeded, not here.
        SDKManager.Instance().BillItem(this, unLockItem.purchaseId);

    }

    /// <summary>
    /// Success path for a dollar purchase: analytics first, then ad closing if set, then the shared
    /// unlock steps.
    /// </summary>
    public override void BuySucceeded()
    {
        InvokeAction(dollarSuccessAnalyticsAction);

        if (dollarPurchaseRemoveAd)
        {
            SDKManager.Instance().CloseAdMobeInterstitialAllTheTime();
            SDKManager.Instance().CloseAdMobeBannerAllTheTime();
        }

        UnlockSuccess();
    }

    /// <summary>
    /// Wrapped in a method so FirstPurchaseSingleton can hold it as a plain callback.
    /// </summary>
    private void CheckActionAfterFirstPurchase()
    {
        InvokeAction(successCallbackAfterFirstpurchase);
    }

    public void UnLockByWatchAd()
    {
        // Both actions share one try, so an exception from the analytics action also skips
        // watchAdClickAdditionAction.
        try
        {
            InvokeAction(watchAdClickAnalyticsAction);
            InvokeAction(watchAdClickAdditionAction);
        }
        catch (Exception ex)
        {
            Debug.LogError("Invoke Click Action Error:" + ex.Message);
        }

        // Without a ready rewarded ad, only the no-ad dialog shows and nothing unlocks. With one,
        // the unlock completes in OnRewardAdCompleted.
        if(SDKManager.Instance().IsRewardAdReady())
        {
            SDKManager.Instance().WatchRewardAd(this);
        }
        else
        {
            ShowNoAdDialog();
        }
    }

    public void ShowNoAdDialog()
    {
        InfoWindowsCtrl.AddNoADInfo();
    }

    /// <summary>
    /// Success path for the rewarded ad: success analytics, then the shared unlock steps.
    /// </summary>
    public override void OnRewardAdCompleted()
    {
        InvokeAction(watchAdSuccessAnalyticsAction);

        UnlockSuccess();   
    }

    /// <summary>
    /// The steps run in a fixed order: sell the item, run successCallback, run
    /// successAdditionAction, then run the after-first-purchase callback if it is still pending.
    /// </summary>
    public void UnlockSuccess()
    {
        // When IsNullOrEmpty is true for the item, it is not sold, but the callbacks below still
        // run.
        if(!unLockItem.IsNullOrEmpty())
        {
            Main.SellUnlockItems(unLockItem);
        }

        if (successCallback != null)
            successCallback();
        else
            Debug.LogError("Success Callback is null");

        try
        {
            successAdditionAction.Invoke();
        }
        catch(Exception ex)
        {
            Debug.LogException(ex);
        }
        
        // The flag is not cleared here. The after-first-purchase callback runs on each success
        // until SetUnlockSuccessCallback replaces it or UnLockPurchassItem hands it off.
        if (checkCallbackAfterFirstPurchase)
        {
            CheckActionAfterFirstPurchase();
        }
    }

    #region Static Fun
    /// <summary>
    /// Every ToggleOjectActive overload skips null objects and calls SetActive only when activeSelf
    /// differs. The Component overloads act on the component's GameObject, and null or empty
    /// collections do nothing.
    /// </summary>
    public static void ToggleOjectActive<T>(List<T> list, bool flag) where T : Component
    {
        if (list == null)
            return;
        for (int i = 0; i < list.Count; i++)
        {
            ToggleOjectActive(list[i], flag);
        }
    }

    public static void ToggleOjectActive<T>(bool flag, params T[] objs) where T : Component
    {
        if (objs == null || objs.Length == 0)
            return;
        for (int i = 0; i < objs.Length; i++)
        {
            ToggleOjectActive(objs[i], flag);
        }
    }

    public static void ToggleOjectActive<T>(T obj, bool flag) where T : Component
    {
        if (obj != null && obj.gameObject.activeSelf != flag)
            obj.gameObject.SetActive(flag);
    }

    public static void ToggleOjectActive(List<GameObject> list, bool flag)
    {
        if (list == null)
            return;
        for (int i = 0; i < list.Count; i++)
        {
            ToggleOjectActive(list[i], flag);
        }
    }

    public static void ToggleOjectActive(bool flag, params GameObject[] objs)
    {
        if (objs == null || objs.Length == 0)
            return;
        for (int i = 0; i < objs.Length; i++)
        {
            ToggleOjectActive(objs[i], flag);
        }
    }

    public static void ToggleOjectActive(GameObject obj, bool flag)
    {
        if (obj != null && obj.activeSelf != flag)
            obj.SetActive(flag);
    }

    /// <summary>
    /// Follows the same pattern for Button.interactable: null buttons and unchanged values are
    /// skipped.
    /// </summary>
    public static void ToggleButtonInteractable(List<Button> list, bool flag)
    {
        if (list == null)
            return;
        for (int i = 0; i < list.Count; i++)
        {
            ToggleButtonInteractable(list[i], flag);
        }
    }

    public static void ToggleButtonInteractable(Button btn, bool flag)
    {
        if (btn != null && btn.interactable != flag)
            btn.interactable = flag;
    }

    /// <summary>
    /// The route checks below each pair a type with one key. The plain ones allow a route when the
    /// key appears in the type, and the Only ones require the key alone.
    /// </summary>
    public static bool CoinUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Coin);
    }

    public static bool CoinUnlockAvailable(string unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Coin);
    }

    public static bool WatchUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.WatchAd);
    }
    public static bool WatchUnlockAvailable(string unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.WatchAd);
    }

    public static bool DollarUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Dollar);
    }
    public static bool DollarUnlockAvailable(string unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Dollar);
    }

    public static bool GiftUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Gift);
    }
    public static bool GiftUnlockAvailable(string unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Gift);
    }

    public static bool OnlyCoinUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Coin);
    }
    public static bool OnlyCoinUnlockAvailable(string unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Coin);
    }
    public static bool OnlyWatchUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.WatchAd);
    }
    public static bool OnlyWatchUnlockAvailable(string unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.WatchAd);
    }
    public static bool OnlyDollarUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Dollar);
    }
    public static bool OnlyDollarUnlockAvailable(string unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Dollar);
    }
    public static bool OnlyGiftUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Gift);
    }
    public static bool OnlyGiftUnlockAvailable(string unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Gift);
    }

    public static bool UnlockTypeAvailable(GDEUnlockTypeData unlockType, GDEUnlockTypeDataKeys targetType)
    {
        // Reads the data's Key, so unlockType must be non-null.
        return UnlockTypeAvailable(unlockType.Key, targetType);
    }

    /// <summary>
    /// A null or empty type allows every route. Otherwise any type whose text contains the key's
    /// ToString text allows it, so one combined key can allow several routes.
    /// </summary>
    public static bool UnlockTypeAvailable(string unlockType, GDEUnlockTypeDataKeys targetType)
    {
        return string.IsNullOrEmpty(unlockType) || unlockType.Contains(targetType.ToString());
    }

    public static bool OnlyUnlockTypeAvailable(GDEUnlockTypeData unlockType, GDEUnlockTypeDataKeys targetType)
    {
        return OnlyUnlockTypeAvailable(unlockType.Key, targetType);
    }
    public static bool OnlyUnlockTypeAvailable(string unlockType, GDEUnlockTypeDataKeys targetType)
    {
        // This is an exact match, so a null, empty or combined type allows no route here.
        return unlockType == targetType.ToString();
    }


    /// <summary>
    /// Builds a debug string from the delegate's target and method name, for example " -&gt; null
    /// target --&gt; Foo -- " for a static method Foo. For a multicast delegate, Target and Method
    /// describe the last entry in its invocation list.
    /// </summary>
    public static string GetActionInfo(Action action)
    {
        string info = string.Empty;
        if (action == null)
        {
            info = " null Action";
        }
        else
        {
            info += (action.Target == null) ? " -> null target" : action.Target.ToString();
            info += " --> " + action.Method.Name + " -- ";
        }
        return info;
    }

    /// <summary>
    /// Gives the same text as the non-generic overload, for actions with one and with two
    /// arguments.
    /// </summary>
    public static string GetActionInfo<T>(Action<T> action)
    {
        string info = string.Empty;
        if (action == null)
        {
            info = " null Action";
        }
        else
        {
            info += (action.Target == null) ? " -> null target" : action.Target.ToString();
            info += " --> " + action.Method.Name + " -- ";
        }
        return info;
    }

    public static string GetActionInfo<T1, T2>(Action<T1, T2> action)
    {
        string info = string.Empty;
        if (action == null)
        {
            info = " null Action";
        }
        else
        {
            info += (action.Target == null) ? " -> null target" : action.Target.ToString();
            info += " --> " + action.Method.Name + " -- ";
        }
        return info;
    }

    /// <summary>
    /// Does nothing on null; exceptions thrown by the action reach the caller.
    /// </summary>
    public static void InvokeAction(Action action)
    {
        if (action != null)
        {
            action();
        }
    }

    public static void InvokeAction(UnityEvent action)
    {
        if(action != null)
        {
            action.Invoke();
        }
    }

    /// <summary>
    /// Resources.Load returns null when no sprite exists at the path.
    /// </summary>
    public static Sprite GetIcon<T>(T item) where T: IGDEPropertyIcon, IGDEPropertyUnLockItem
    {
        return GetIcon(GetIconPath(item));
    }

    public static Sprite GetIcon(string iconPath)
    {
        return Resources.Load<Sprite>(iconPath);
    }

    /// <summary>
    /// Falls back to the unlock item's firstPurchaseIcon when the item's own icon is null or empty.
    /// </summary>
    public static string GetIconPath<T>(T item) where T : IGDEPropertyIcon, IGDEPropertyUnLockItem
    {
        if (string.IsNullOrEmpty(item.icon))
            return item.unLockItem.firstPurchaseIcon;
        return item.icon;
    }

    public static string GetShowName<T>(T item) where T : IGDEPropertyShowName, IGDEPropertyUnLockItem
    {
        // An empty showName falls back to the unlock item's info text, not to a name field.
        if (string.IsNullOrEmpty(item.showName))
            return item.unLockItem.info;
        return item.showName;
    }

    public static string GetInfo<T>(T item) where T : IGDEPropertyInfo, IGDEPropertyUnLockItem
    {
        if (string.IsNullOrEmpty(item.info))
            return item.unLockItem.info;
        return item.info;
    }

    /// <summary>
    /// Adds "$" only when it is missing: "1.99" becomes "$1.99" and "$1.99" stays as it is. A null
    /// string throws.
    /// </summary>
    public static string GetUsdPrice(string usd)
    {
        if (!usd.StartsWith("$"))
        {
            usd = "$" + usd;
        }
        return usd;
    }
    /// <summary>
    /// Strips one leading "$" and parses with the invariant culture, so "$1.99" gives 1.99 on any
    /// device locale. Text that is not a number throws.
    /// </summary>
    public static float GetPriceRemove(string usd)
    {
        if (usd.StartsWith("$"))
        {
            usd = usd.Remove(0, 1);
        }
        Debug.Log(usd);
        return float.Parse(usd, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Adds the whole items list to showList when flag is true and to hideList otherwise; both
    /// target lists must be non-null.
    /// </summary>
    public static void AddList<T>(ref List<T> showList, ref List<T> hideList, List<T> items, bool flag)
    {
        if (flag)
        {
            showList.AddRange(items);
        }
        else
        {
            hideList.AddRange(items);
        }
    }

    /// <summary>
    /// Removes one occurrence for each entry in items: a list [a, a, b] with items [a] leaves [a,
    /// b].
    /// </summary>
    public static void RemoveRanger<T>(ref List<T> list, List<T> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (list.Contains(items[i]))
            {
                list.Remove(items[i]);
            }
        }
    }

    #endregion
}
