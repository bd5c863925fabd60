/*
 * Runs the top bar, reachable through the static instance field, whose buttons open dialog widgets
 * on the WidgetManager stack. Dialog buttons act like tabs: opening one replaces the top widget
 * and marks only that button chosen, while clicking a chosen button goes back. Shop buttons pop
 * and push a shop panel; the news and info buttons pop and load prefabs from Resources. A delayed
 * check clears the selection once the top widget is inactive, and notifications refresh the
 * selection and the daily light.
 */
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TopBarW : Widget
{

    /// <summary>
    /// Set in Awake; FirstPurchaseTipW and WidgetConflictTopBarW read it and check it for null.
    /// </summary>
    public static TopBarW instance;

    public ThreeStateButton dailyButton, dailySpinButton, photosButton, outletsButton, firstPuechaseButton,
        infoButton, settingButton, newsButton;

    public Button cashButton,golaButton;

    protected override void Awake()
    {
        // A second bar only logs here; the assignment at the end of Awake then makes the latest
        // bar to wake the instance.
        if (instance == null)
            instance = this;
        else
            Debug.LogError("Conflict TopBarW Items ", gameObject);
        AddListener(dailyButton, OnDailyClick);
        AddListener(dailySpinButton, OnDailySpinClick);
        AddListener(outletsButton, OnOutlestClick);
        AddListener(firstPuechaseButton, OnFirstPuechaseClick);
        AddListener(photosButton, OnPhotoClick);
        AddListener(settingButton, OnSettingClick);
        AddListener(infoButton, OnInfoClicked);
        AddListener(newsButton, OpenNewsPanel);
        AddListener(cashButton, OnCashClick);
        AddListener(golaButton, OnGoldClick);


        instance = this;
    }

    void Start()
    {
        SetAllUnchoosed();
        // Each notification name matches a public method of this bar, so the names and the methods
        // must stay identical.
        NotificationCenter.DefaultCenter.AddObserver(this, "SetAllUnchoosed");
        NotificationCenter.DefaultCenter.AddObserver(this, "FreshRedPointSymbol");
        NotificationCenter.DefaultCenter.AddObserver(this, "FreshDailySpinButton");

        // Static event; OnDestroy unsubscribes this bar.
        DailyBonusControl.OnGetReward += FreshRedPointSymbol;

        FreshDailyLightState();
        FreshDailySpinButton();
    }

    void Update()
    {
    }

    public void FreshDailySpinButton()
    {
    }

    public void FreshDailyLightState()
    {
        // The daily button stays lit while the ads reward has not been collected.
        ThreeStateButton.SetLight(dailyButton, !DailyBonusControl.HasGotAdsReward());
    }

    public void FreshRedPointSymbol()
    {
        // Re-reads the ads reward state 3 seconds after each call rather than at once.
        DOVirtual.DelayedCall(3f, () =>
        {
            FreshDailyLightState();
        });
    }

    public void OnBack()
    {
        SetAllUnchoosed();
        if (wSingleton<WidgetManager>.Instance.nowStackSize >= 1)
            wSingleton<WidgetManager>.Instance.Pop();
    }


    void OnDestroy()
    {
        RemoveListener(dailyButton, OnDailyClick);
        RemoveListener(dailySpinButton, OnDailySpinClick);
        RemoveListener(outletsButton, OnOutlestClick);
        RemoveListener(firstPuechaseButton, OnFirstPuechaseClick);
        RemoveListener(settingButton, OnSettingClick);
        RemoveListener(cashButton, OnCashClick);
        DailyBonusControl.OnGetReward -= FreshRedPointSymbol;

        DestroyWidget();
    }

    void OnShopClick()
    {
        // Pops whatever is on top before pushing, so the shop replaces it instead of stacking on
        // it.
        SetAllUnchoosed();
        wSingleton<WidgetManager>.Instance.Pop();
        wSingleton<WidgetManager>.Instance.Push(WidgetName.ShopPanle);
      
    }
    void OnGoldShopClick()
    {
        SetAllUnchoosed();
        wSingleton<WidgetManager>.Instance.Pop();
        wSingleton<WidgetManager>.Instance.Push(WidgetName.GoldShopPanel);
      
    }
    public void OnCashClick()
    {
        
            OnShopClick();
        
    }
    public void OnGoldClick()
    {

        OnGoldShopClick();

    }
    public void OnDailyClick()
    {
        WidgetDialogButtonClick(dailyButton, WidgetName.DailyPanel);
    }

    public void OnDailySpinClick()
    {
        WidgetDialogButtonClick(dailySpinButton, WidgetName.SpinPrizeWheelPanel);
    }

    public void OnSettingClick()
    {
        WidgetDialogButtonClick(settingButton, WidgetName.SettingPanel, "SettingButton");
    }

    public void OnFirstPuechaseClick()
    {
        Debug.Log("OnFirstPuechaseClick : " + Time.time);
        WidgetDialogButtonClick(firstPuechaseButton, WidgetName.FirstPurchasePanel);
    }

    public void OnOutlestClick()
    {
        WidgetDialogButtonClick(outletsButton, WidgetName.OutletsPanel);
    }

    public void OnPhotoClick()
    {
        WidgetDialogButtonClick(photosButton, WidgetName.PhotoPanel);
    }

    public void OpenNewsPanel()
    {
      
        // The news panel is a plain prefab instance, not a stack widget: the top widget is closed
        // first and the new panel is never pushed.
        if (wSingleton<WidgetManager>.Instance.nowStackSize > 0)
            wSingleton<WidgetManager>.Instance.Pop();
        SetAllUnchoosed();
        GameObject newsPanel = (GameObject)Instantiate(Resources.Load("UIPrefab/NewsPanel"));

    }

    public void OnInfoClicked()
    {
        
        if (wSingleton<WidgetManager>.Instance.nowStackSize > 0)
            wSingleton<WidgetManager>.Instance.Pop();
        SetAllUnchoosed();
        GameObject infoPanel = (GameObject)Instantiate(Resources.Load("InfoContact"));

      

    }

    /// <summary>
    /// Unchosen button: the top widget, if any, is replaced by id, this button alone becomes chosen
    /// and tweenName is shown. Chosen button: OnBack closes the top widget, clears every highlight
    /// and hides tweenName. Example: with the daily panel open, clicking Settings pops it, pushes
    /// the settings panel and moves the highlight to the settings button.
    /// </summary>
    public void WidgetDialogButtonClick(ThreeStateButton dialogButton,
        WidgetName id, string tweenName = "")
    {
        if (dialogButton == null)
        {
            Debug.LogError("WidgetDialogButtonClick Push" + id + " dialogButton  null  --> Time :" + Time.time, gameObject);
            return;
        }
        if (!dialogButton.choosed)
        {
            if (wSingleton<WidgetManager>.Instance.nowStackSize > 0)
                wSingleton<WidgetManager>.Instance.Pop();
            wSingleton<WidgetManager>.Instance.Push(id);

            SetAllUnchoosed();
            dialogButton.SetChoosed();
            if (!string.IsNullOrEmpty(tweenName))
                UITween.ShowTween(tweenName);
        }
        else
        {
            OnBack();
            if (!string.IsNullOrEmpty(tweenName))
                UITween.HideTween(tweenName);
        }
        // Called by name through Invoke, so the string must match the method name; the check runs
        // 0.6 seconds after every click, chosen or not.
        Invoke("ChechTweenOverButtonState", 0.6f);
    }

    /// <summary>
    /// Resets the six dialog tabs; infoButton and newsButton are not included.
    /// </summary>
    public void SetAllUnchoosed()
    {
        ThreeStateButton.SetChoosed(false, dailyButton,
           dailySpinButton,
           settingButton, firstPuechaseButton,
            outletsButton,photosButton
             );
    }

    /// <summary>
    /// If the top widget went inactive while still on the stack, its Id goes to SetPopOver and the
    /// highlight is cleared, so no tab stays lit for a panel that is no longer shown.
    /// </summary>
    public void ChechTweenOverButtonState()
    {
        if (wSingleton<WidgetManager>.Instance.nowStackSize >= 1)
            if (!wSingleton<WidgetManager>.Instance.GetTopWidget().gameObject.activeSelf)
            {
                wSingleton<WidgetManager>.Instance.SetPopOver(wSingleton<WidgetManager>.Instance.GetTopWidget().Id);
                SetAllUnchoosed();
            }
    }

    /// <summary>
    /// A button left empty in the Inspector is skipped rather than throwing; the ThreeStateButton
    /// overloads forward to its inner _button.
    /// </summary>
    public static void AddListener(ThreeStateButton item, UnityEngine.Events.UnityAction action)
    {
        if (item != null)
            AddListener(item._button, action);
    }

    public static void AddListener(Button item, UnityEngine.Events.UnityAction action)
    {
        if (item != null)
            item.onClick.AddListener(action);
    }

    public static void RemoveListener(ThreeStateButton item, UnityEngine.Events.UnityAction action)
    {
        if (item != null)
            RemoveListener(item._button, action);
    }

    public static void RemoveListener(Button item, UnityEngine.Events.UnityAction action)
    {
        if (item != null)
            item.onClick.RemoveListener(action);
    }
}
