/*
 * Cycles a list of special offers through alternating showing and waiting phases, timed on
 * unscaled time. The phase flag, the phase deadline and the index of the last shown offer live in
 * PlayerPrefs, so a scene reload within the same run resumes the cycle instead of restarting it.
 * The static hasInit tells the two cases apart. Update calls CheckChangeState every frame; it
 * flips the phase when the deadline passes and, when a showing phase ends, moves to the next
 * available offer. SetTargetOfferData binds an offer to the unlock panel and the item layout,
 * stores its index and loads its durations. ToggleShowingAndWaiting then uses those durations to
 * set the next deadline.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using milaTor.Widget;
using GameDataEditor;
using UnityEngine.UI;

public class SpecialOffserScroll : AnalyticsEvent {
    /// <summary>
    /// 紀錄上一次開啓的是第幾個
    /// </summary>
    const string PreShowOffrerIndexPrefsKey = "PreShowOffsetIndex";

    /// <summary>
    /// Persisted index of the last offer shown; -1 when nothing is saved, so the first search
    /// starts at index 0.
    /// </summary>
    public static int preShowOffrerIndex {
         get { return PlayerPrefs.GetInt (PreShowOffrerIndexPrefsKey, -1); }
         set { PlayerPrefs.SetInt (PreShowOffrerIndexPrefsKey, value);  }
    }

    static SpecialOffserScroll _instance;

    public static SpecialOffserScroll Instance
    {
        get { return _instance; }
        private set { _instance = value; }
    }

    /// <summary>
    /// Static, so it survives scene loads within one run: false means a fresh start, true a reload.
    /// </summary>
    public static bool hasInit = false;
    /// <summary>
    /// Unscaled, so the timers keep running while Time.timeScale is changed, e.g. during a pause.
    /// </summary>
    public static float NowTime(){
        return Time.unscaledTime;
    }

    public float currentTime;
    public float waitTime = 3 * 60;
    public float showTime = 3 * 60;
    /// <summary>
    /// Unscaled-time deadline of the current phase, saved as text under futureTime_30min.
    /// </summary>
    public float nextTargetTime;

    float _lastRemainTime;

    bool _inShowingItems = false;
    public bool inShowingItems {
        get { return _inShowingItems; }
        private set { _inShowingItems = value; }
    }
    //UI
    public Text waitingTimeRemain;
    public List<Text> showingTimeRemains = new List<Text>();

    public GameObject specialTimerRoot;
    public GameObject specialItemsPanelRoot;
    //UnLockTypePanel
    public UnlockTypePanel unlockPanel;


    //Data
    public List<GDESpecialOfferData> specialOfferList = new List<GDESpecialOfferData>();
    public GDESpecialOfferData currentOffsetData;

    public GDESpecialOfferData GetNextAvailableData()
    {
        // Starts the search after the current offer's position in the list.
        return GetNextAvailableData(specialOfferList.GetElementIndex<GDESpecialOfferData>(currentOffsetData));
    }

    /// <summary>
    /// Searches forward from preIndex + 1, wrapping, over Count - 1 slots. With 4 offers and
    /// preIndex 1 it checks 2, 3, 0; with -1 it checks 0, 1, 2. Returns null when nothing passes or
    /// there are fewer than two offers.
    /// </summary>
    public GDESpecialOfferData GetNextAvailableData(int preIndex)
    {
        GDESpecialOfferData ret = null;
        int checkIndex = 0;

        for (int i = 1; i < specialOfferList.Count; i++)
        {
            checkIndex = (preIndex + i) % specialOfferList.Count;
            GDESpecialOfferData offerData = specialOfferList[checkIndex];
            // Short-circuits: an offer already flagged unavailable is skipped without a recheck.
            if(offerData.available && CheckAvailable(offerData))
            {
                ret = specialOfferList[checkIndex];
                break;
            }
        }

        return ret;
    }

    public bool CheckAvailable(GDESpecialOfferData offer)
    {
        bool available = true;
        for (int i = 0; i < offer.items.Count; i++)
        {
            // Cash packs are exempt from the unlock check.
            if (offer.items[i].itemType.Key == GDEItemTypeDataKeys.CashPack.ToString())
                continue;
            
            // Replaces the entry with the result of TryGetCustom for the same key before checking
            // it.
            offer.items[i] = GDEDataExtensions.TryGetCustom<GDEUnLockItemData>(offer.items[i].Key);

            if (!Main.CheckUnlockItemsAvailable(offer.items[i]))
            {
                available = false;
                break;
            }
        }

        // Cached on the offer, so GetNextAvailableData skips it later without rechecking.
        offer.available = available;
        return available;
    }

    /// <summary>
    /// One prebuilt layout for a given number of icons; SetItemLayout picks the one whose icon
    /// count matches the offer.
    /// </summary>
    [Serializable]
    public class ItemsLayout
    {
        public GameObject layoutRoot;
        public Text oldPriceText;
        public List<ImageSpriteSizeSetter> iconImages = new List<ImageSpriteSizeSetter>();
        public List<Text> itemInfoTexts = new List<Text>();
        public List<GameObject> itemConnectors = new List<GameObject>();


        public void ToggleLayout(bool flag)
        {
            UnlockTypePanel.ToggleOjectActive(layoutRoot, flag);
        }

        public void SetIcons(List<Sprite> icons)
        {
            // Precondition: icons.Count must not exceed iconImages.Count, or the indexing throws.
            for (int i = 0; i < icons.Count; i++)
            {
                iconImages[i].SetSprite(icons[i]);
            }

            for (int i = 0; i < iconImages.Count; i++)
            {
                UnlockTypePanel.ToggleOjectActive(iconImages[i], i < icons.Count);
            }

            for (int i = 0; i < itemConnectors.Count; i++)
            {
                // Connectors sit between icons, so n icons show n - 1 connectors; e.g. 3 icons
                // enable connectors 0 and 1.
                UnlockTypePanel.ToggleOjectActive(itemConnectors[i], i < (icons.Count - 1));
            }
        }

        public void SetTexts(List<string> texts)
        {
            for (int i = 0; i < texts.Count; i++)
            {
                itemInfoTexts[i].text = texts[i];
            }

            for (int i = 0; i < itemInfoTexts.Count; i++)
            {
                // Hides text slots beyond the given texts; e.g. 1 text over 3 slots leaves only
                // slot 0 visible.
                UnlockTypePanel.ToggleOjectActive(itemInfoTexts[i], i < texts.Count);
            }
        }
    }

    public List<ItemsLayout> layouts = new List<ItemsLayout>();

    public void SetItemLayout(GDESpecialOfferData offer)
    {
        List<Sprite> icons = GetIcons(offer);
        List<string> texts = GetTexts(offer);
        ItemsLayout layout = null;
        // Takes the first layout whose icon-slot count equals the icon count; e.g. a single offer
        // icon selects the one-slot layout.
        for (int i = 0; i < layouts.Count; i++)
        {
            if (layouts[i].iconImages.Count == icons.Count)
            {
                layout = layouts[i];
                break;
            }
        }

        for (int i = 0; i < layouts.Count; i++)
        {
            bool isTargetLayout = layout == layouts[i];
            if (!isTargetLayout)
                layouts[i].ToggleLayout(isTargetLayout);
        }
      
        layout.ToggleLayout(true);
        layout.SetIcons(icons);
        layout.SetTexts(texts);

        if (layout.oldPriceText != null)
        {
            layout.oldPriceText.text = "$" + GetOldPrices(offer).ToString();
        }
    }

    public List<Sprite> GetIcons(GDESpecialOfferData offer)
    {
        List<Sprite> ret = new List<Sprite>();

        string iconPath = UnlockTypePanel.GetIconPath<GDESpecialOfferData>(offer);

        // Without an offer-level icon path, each item supplies its first-purchase icon; otherwise
        // the single offer icon is used.
        if (string.IsNullOrEmpty(iconPath))
        {
            for (int i = 0; i < offer.items.Count; i++)
            {
                ret.Add(UnlockTypePanel.GetIcon(offer.items[i].firstPurchaseIcon));
            }
        }
        else
        {
            ret.Add(UnlockTypePanel.GetIcon(iconPath));
        }

        return ret;
    }

    public List<string> GetTexts(GDESpecialOfferData offer)
    {
        string info = offer.unLockItem.info;
        List<string> ret = new List<string>();

        // The offer's own text when it has one, else one text per item.
        if (info != null)
        {
            ret.Add(info);
        }
        else
        {
            for (int i = 0; i < offer.items.Count; i++)
            {
                ret.Add(offer.items[i].info);
            }
        }


        return ret;
    }

    /// <summary>
    /// Sums the usd strings of items that allow dollar unlocking, after removing '$' and spaces and
    /// parsing with the invariant culture; e.g. "$1,999.99" and " $ 2" sum to 2001.99. Unparseable
    /// values are logged and skipped.
    /// </summary>
    public float GetOldPrices(GDESpecialOfferData offer)
    {
        float ret = 0;
        float tempCost = 0;

        for (int i = 0; i < offer.items.Count; i++)
        {
            if (UnlockTypePanel.DollarUnlockAvailable(offer.items[i].unlockType))
            {
                if (float.TryParse(offer.items[i].usd.Replace("$", string.Empty).Replace(" ", string.Empty), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out tempCost))
                {
                    ret += tempCost;
                }
                else
                {
                    Debug.LogError("Error Usd Value:" + offer.items[i].Key + " -> " + offer.items[i].usd, gameObject);
                }
            }
        }

        return ret;
    }

    // Use this for initialization
    void Start () {
        Instance = this;
        specialOfferList = GDEDataExtensions.GetDataList<GDESpecialOfferData>();
        //first in
        if (!hasInit)
        {
            hasInit = true;
            // Fresh start: shows the offer after the saved index and starts a full showing phase
            // from now.
            currentTime = NowTime();
            //Setting data to start
            currentOffsetData = GetNextAvailableData(preShowOffrerIndex);
            UpdateTimeValue(currentOffsetData, true);
            ToggleShowingAndWaiting(true, true);
        }
        else//scene reload
        {
            // Scene reload: restore the saved target and the saved offer (the next one if it is no
            // longer available): the search starts one slot, wrapped, before the saved index. If the
            // deadline has passed, CheckChangeState flips the phase itself; otherwise only the phase
            // UI is reapplied and the target is kept.
            nextTargetTime = float.Parse(PlayerPrefs.GetString("futureTime_30min", "0"));
            currentOffsetData = GetNextAvailableData(preShowOffrerIndex + specialOfferList.Count - 1);
            UpdateTimeValue(currentOffsetData, true);
            if(!CheckChangeState())
                ToggleShowingAndWaiting(inShowingTimer, false);
        }

        // Both paths end here, binding the chosen offer to the panel and layout and saving its
        // index.
        SetTargetOfferData(currentOffsetData);

    }

    bool CheckChangeState()
    {
        // Also refreshes currentTime, which Update then uses for the remaining-time display.
        currentTime = NowTime();
        bool ret = currentTime > nextTargetTime;

        if (ret)
        {
            // Only the end of a showing phase advances the offer; the end of waiting just shows
            // the timer again.
            if (inShowingTimer)
            {
                ChangeToNextOfferData();
            }

            // Reads the flag before toggling, so showing becomes waiting and waiting becomes
            // showing, with a new deadline counted from currentTime.
            ToggleShowingAndWaiting(!inShowingTimer);
        }

        return ret;
    }

    void Update ()
    {
        CheckChangeState();

        if (inShowingTimer)
        {
            SpecialOfferTime.SetTime(showingTimeRemains, (nextTargetTime - currentTime));
        }
        else
        {
            SpecialOfferTime.SetTime(waitingTimeRemain, (nextTargetTime - currentTime));
        }
    }


    public void showSpecialOfferItems()
    {
        // Rechecks the current offer before opening and switches to the next one if an item is no
        // longer available.
        bool needChange = !CheckAvailable(currentOffsetData);
        if (needChange)
            ChangeToNextOfferData();

        specialItemsPanelRoot.GetComponent<UITween>().SetUIHideByName();
        specialItemsPanelRoot.GetComponent<UITween>().ShowAllThisName();
        inShowingItems = true;
    }

    public void hideSpecialOfferItems()
    {
        hideSpecialOfferItems(false);
    }

    public void hideSpecialOfferItems(bool withoutTween)
    {
        if (withoutTween)
            specialItemsPanelRoot.GetComponent<UITween>().SetUIHideByName();
        else
            specialItemsPanelRoot.GetComponent<UITween>().HideAllThisName();
        
        inShowingItems = false;
    }


    public void ToggleSpecialOfferTimer(bool flag)
    {
        if (specialTimerRoot.activeSelf != flag)
            specialTimerRoot.SetActive(flag);
    }

    /// <summary>
    /// Phase flag kept in PlayerPrefs as 1 or 0, so it survives a scene reload; when absent, it
    /// reads as waiting.
    /// </summary>
    public bool inShowingTimer
    {
        get { return PlayerPrefs.GetInt("SpecialOfferTimerShowFlag", 0) == 1; }
        private set { PlayerPrefs.SetInt("SpecialOfferTimerShowFlag", value ? 1 : 0); }
    }

    [ContextMenu("ChangeToNextOfferData")]
    public void ChangeToNextOfferData()
    {
        ChangeToNextOfferData(true);
    }

    public void ChangeToNextOfferData(bool normalScrollTime)
    {
        SetTargetOfferData(GetNextAvailableData(preShowOffrerIndex), normalScrollTime);
        // After a purchase, normalScrollTime is false: purchaseWaitTime is loaded and a waiting
        // phase starts at once.
        if (!normalScrollTime)
            ToggleShowingAndWaiting(false);
    }

    public void SetTargetOfferData(GDESpecialOfferData offer, bool normalScrollTime = true)
    {
        unlockPanel.SetUnlockType(offer.unLockItem, OnBuySpecialOfferSuccess);
        SetItemLayout(offer);
        currentOffsetData = offer;
        // Persists the index so the next search and a scene reload continue after this offer.
        preShowOffrerIndex = specialOfferList.GetElementIndex(offer);
        UpdateTimeValue(offer, normalScrollTime);
    }

    public void UpdateTimeValue(GDESpecialOfferData offer, bool normalScrollTime = true)
    {
        showTime = offer.showDuration;
        // The wait length depends on how the last phase ended: normal rotation or a purchase.
        waitTime = normalScrollTime ? offer.normalWaitTime : offer.purchaseWaitTime;
    }

    public void ToggleShowingAndWaiting(bool showing, bool resetNextTarget = true)
    {
        inShowingTimer = showing;

        if (showing)
        {
            hideSpecialOfferItems(true);
            ToggleSpecialOfferTimer(true);
        }
        else
        {
            hideSpecialOfferItems(true);
            ToggleSpecialOfferTimer(false);
        }

        if (resetNextTarget)
        {
            // The deadline counts from the last refreshed currentTime; e.g. currentTime 100 with
            // showTime 180 gives 280.
            nextTargetTime = currentTime + (!showing ? waitTime : showTime);


            PlayerPrefs.SetString("futureTime_30min", nextTargetTime.ToString());
        }
    }

    public void OnBuySpecialOfferSuccess()
    {
        for (int i = 0; i < currentOffsetData.items.Count; i++)
        {
            FirstPurchaseControl.RewardItem(this, currentOffsetData.items[i], analyticsKeyWord, true);


        }
        // Moves on after a purchase, using the purchase wait time and starting a waiting phase.
        ChangeToNextOfferData(false);
    }
	
}
