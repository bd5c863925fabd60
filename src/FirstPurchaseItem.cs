/*
 * Shows one purchasable offer and starts its purchase when clicked. Start looks the inspector item
 * up again by key and hands it to FillInfo. FillInfo marks the offer available or not; if the item
 * names a firstPurchaseUnlock entry, it shows that promoted entry instead, together with a
 * discount percentage against the base price. A click bills the promoted entry's purchase id
 * through the SDK, and BuySucceeded fires the reward events and refills the labels from fresh
 * data. If an item animation is pending before the first-purchase reward, it is queued on
 * FirstPurchaseSingleton; on outlet panels a tip widget is then shown, and the animation event
 * fires one second after that tip hides.
 */
using System.Collections.Generic;
using DG.Tweening;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FirstPurchaseItem : SDKComponent
{
	/// <summary>
	/// Pairs an item type with the root object and icon shown for it; SetIconState activates the
	/// pair whose type key matches the displayed entry.
	/// </summary>
	[System.Serializable]
	public class ItemTypeIcon
	{
		public GameDataEditor.GDEItemTypeDataKeys type;
		public GameObject itemTypeRoot;
		public Image      icon;

	}

	public bool          removeAds       = true;
	public bool          isOutletPanel   = false;
	public List<GameObject> availableFlags = new List<GameObject> ();
	public List<GameObject> unavailableFlags = new List<GameObject> ();
	public List<ItemTypeIcon> iconTypes = new List<ItemTypeIcon>();
	/// <summary>
	/// 用户购买这个物品
	/// </summary>
	public GameDataEditor.GDEUnLockItemData item;
	/// <summary>
	/// The entry that is actually displayed and billed: either the item itself or the entry its
	/// firstPurchaseUnlock key resolves to.
	/// </summary>
	public GameDataEditor.GDEUnLockItemData sellPromotionInfoItem;
	public Text promotionInfoValueText;
	public Text promotionInfoPriceText;
	public GameObject promotionInfoRoot;

	public Text addText;
	public Text priceText;
	public Image icon;

	public UnityEvent purchaseReward = new UnityEvent();

	public UnityEvent ItemAniamtionInitEvenet = new UnityEvent();
	public UnityEvent ItemAniamtionEvenet     = new UnityEvent();
	/// <summary>
	/// When true, a click queues the item animation on the singleton and then clears this flag.
	/// </summary>
	public bool showedItemAniamtor;
	void Start ()
	{
		gameObject.GetComponent<Button> ().onClick.AddListener (OnPurchaseClick);
		// The item set in the inspector names its key; the labels are filled from its data.
		FillInfo (GDEDataExtensions.TryGetCustom<GameDataEditor.GDEUnLockItemData>(item.Key));
	}
	public void FillInfo(GameDataEditor.GDEUnLockItemData data)
	{
		item = data;
		if (promotionInfoPriceText != null)
		{
			promotionInfoPriceText.text = UnlockTypePanel.GetUsdPrice (item.usd);
		}
		bool flag = Main.CheckUnlockItemsAvailable(item);
		SetAvailbale (flag);
		// Without a firstPurchaseUnlock key the item sells as itself and the promotion block stays
		// hidden; with one, the promotion block follows availability.
		if (string.IsNullOrEmpty(data.firstPurchaseUnlock))
		{
			sellPromotionInfoItem = data;
			ToggleActive(promotionInfoRoot,false);
		}
		else
		{
			data.firstPurchaseUnlock.TryGetCustom(out sellPromotionInfoItem);
			ToggleActive(promotionInfoRoot,flag);
			if (promotionInfoValueText != null)
			{
				// Both prices are parsed with "$" removed and invariant culture. Promoted $2.99
				// against base $4.99 gives 100*0.5992 = 59.92, which floors to 59 and is shown as
				// 41.
				promotionInfoValueText.text = (100- Mathf.FloorToInt (100* (float.Parse(sellPromotionInfoItem.usd.Replace ("$", string.Empty), System.Globalization.CultureInfo.InvariantCulture)/float.Parse(data.usd.Replace ("$", string.Empty), System.Globalization.CultureInfo.InvariantCulture)))).ToString ();
			}
		}
		if (iconTypes.Count > 0)
		{
			SetIconState (sellPromotionInfoItem);
		}
		// The sprite is loaded from Resources by the path in firstPurchaseIcon; SetIconState may
		// already have pointed icon at a type-specific Image.
		icon.sprite = Resources.Load<Sprite>(sellPromotionInfoItem.firstPurchaseIcon);
		icon.SetNativeSize ();
		priceText.text = UnlockTypePanel.GetUsdPrice (sellPromotionInfoItem.usd);
		// Cash packs show their coin amount; every other type shows its info text.
		if (sellPromotionInfoItem.itemType.Key == GameDataEditor.GDEItemTypeDataKeys.CashPack.ToString())
		{
			addText.text = sellPromotionInfoItem.coin.ToString();
		}
		else
		{
		addText.text = sellPromotionInfoItem.info;
		}
		gameObject.name = sellPromotionInfoItem.Key;
	}	
	public void SetAvailbale(bool flag)
	{
		ToggleActive (availableFlags, flag);
		ToggleActive (unavailableFlags,!flag);
	}
	static void ToggleActive(List<GameObject> list,bool flag)
	{
		UnlockTypePanel.ToggleOjectActive (list,flag);
	}
	static void ToggleActive(GameObject obj,bool flag)
	{
		UnlockTypePanel.ToggleOjectActive (obj,flag);
	}
	/// <summary>
	/// 是否需要显示其他类型图片
	/// </summary>
	public void SetIconState(GameDataEditor.GDEUnLockItemData data)
	{
		// When several entries match, the last match wins. When none matches, icon is kept, and
		// only the entries that hold that same Image stay active.
		Image currentImage = null;
		for (int i = 0; i < iconTypes.Count; i++)
		{
			if (iconTypes [i].type.ToString () == data.itemType.Key)
			{
				currentImage = iconTypes [i].icon;
			}
		}
		if (currentImage != null)
		{
			// Pointing icon here makes FillInfo's later sprite load land on the type-specific
			// Image.
			icon = currentImage;
		}
		else
		{
			currentImage = icon;
		}
		for (int i = 0; i < iconTypes.Count; i++)
		{
			bool state = iconTypes [i].icon == currentImage;
			if (iconTypes [i].itemTypeRoot != null)
			{
				// Active state is only written when it differs from the current state.
				if (iconTypes [i].itemTypeRoot.activeSelf != state)
				{
					iconTypes [i].itemTypeRoot.SetActive (state);
				}
			}
			if (iconTypes [i].icon.gameObject.activeSelf != state)
			{
				iconTypes [i].icon.gameObject.SetActive (state);
			}
		}

	}

	public void OnPurchaseClick()
	{
		// A goodCount of zero makes the click do nothing.
		if (item.goodCount == 0)
			return;
		// If the animation is pending and the first-purchase reward has not been granted yet, the
		// animation is handed to the singleton so it plays after that reward's tip closes.
		if (showedItemAniamtor&& (!FirstPurchaseSingleton.instance.FirstPurchaseReward))
		{
			showedItemAniamtor = false;
			FirstPurchaseSingleton.instance.actionAfterFirstRewardTip = ShowItemAniamtorWithoutCheck;
		}
		SDKManager.Instance ().BillItem (this, sellPromotionInfoItem.purchaseId);
		if (isOutletPanel)
		{
			AnalyticsEvent.LogItemClickEvent ("outlets item" + sellPromotionInfoItem.purchaseId);
		}
		else
		{
			AnalyticsEvent.LogItemClickEvent ("first purchase item" + sellPromotionInfoItem.purchaseId);
		}

	}
	public override void BuySucceeded ()
	{
		if (ItemAniamtionInitEvenet != null)
		{
			ItemAniamtionInitEvenet.Invoke ();
		}
		if (purchaseReward != null)
		{
			purchaseReward.Invoke ();
		}
		// The data is fetched again by key before refilling, so values changed by the purchase are
		// shown.
		item = GDEDataExtensions.TryGetCustom<GameDataEditor.GDEUnLockItemData>(item.Key);
		FillInfo (item);
	}
	public void ShowItemAniamtor()
	{
		if (!showedItemAniamtor)
			return;
		ShowItemAniamtorWithoutCheck ();
	}
	[ContextMenu("ShowItemAniamtorWithoutDelay")]
	public void ShowItemAniamtorWithoutCheck()
	{
		// Waits 0.5 s on unscaled time before showing the tip.
		DOVirtual.DelayedCall (0.5f, () => {ShowItemAniamtorWithoutDelay();}, true);

	}
	void ShowItemAniamtorWithoutDelay()
	{
		// Only outlet panels show the tip; other panels return here without clearing
		// showedItemAniamtor.
		if (!isOutletPanel)
			return;
		showedItemAniamtor = false;
		WidgetManager.Instance.Push(WidgetName.OutletsTipPanel, true, true, false, false);
		var dialog=WidgetManager.Instance.GetWidget(WidgetName.OutletsTipPanel) as ItemsTipW;
		dialog.SetIcons(new Sprite[]{icon.sprite});
		// When the tip widget hides, AniamtorAfterTip waits one more second on unscaled time and
		// then fires ItemAniamtionEvenet.
		dialog.OnHide.AddListener(AniamtorAfterTip);
	}
	/// <summary>
	/// 领取物品奖励动画
	/// </summary>
	[ContextMenu("AniamtorAfterTip")]
	void AniamtorAfterTip()
	{
		if(ItemAniamtionEvenet!=null)
		{
			DOVirtual.DelayedCall (1f, () => 
				{
					ItemAniamtionEvenet.Invoke();
				}
			, true);
		}
	}
}
