/*
 * Keeps one persistent instance that grants a one-time first-purchase reward. Each completed
 * purchase schedules a check one second later. If the reward flag is not set and the SDK reports
 * any purchase, the flag is set after another half second, first-purchase buttons are rechecked,
 * the reward tip is pushed, and actionAfterFirstRewardTip runs when that tip hides.
 * CheckButtonState says whether the offer should show: enough levels played and no reward yet.
 */
using System;
using DG.Tweening;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.Events;

public class FirstPurchaseSingleton : MonoBehaviour {

	private static FirstPurchaseSingleton _instance;
	public static FirstPurchaseSingleton instance{get{return _instance;}}
	/// <summary>
	/// 展示奖励后的具体动作
	/// </summary>
	public Action actionAfterFirstRewardTip;
	public bool FirstPurchaseReward
	{
		get
		{
			// Stored as 1 or 0 under one PlayerPrefs key, so the flag persists across sessions.
			return PlayerPrefs.GetInt ("FirstPurchaseReward", 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt ("FirstPurchaseReward", !value ? 0 : 1);
		}
	}
	public UnityEvent firstShowAction = new UnityEvent();
	public int requireLevelCount = 3;

	[ContextMenu("CheckButtonState")]
	public bool CheckButtonState ()
	{
		bool resultFlag = false;
		// For example, with requireLevelCount 3, two played levels give false.
		if (RatemeLevelHandler.PlayedLevelCount () < requireLevelCount)
		{
			resultFlag = false;
		}
		else
		{
			resultFlag = true;
		}
		if (resultFlag == true)
		{
			if (FirstPurchaseReward)
			{
				resultFlag = false;
			}
		}
		Debug.Log (GetType ().ToString () + " --> Check State : " + resultFlag);
		return resultFlag;
	}

	void Awake ()
	{
		// Any later copy destroys itself, so only the first instance subscribes to purchase
		// events.
		if (_instance) 
		{
			DestroyImmediate (gameObject);
			return;
		}
		_instance = this;

		DontDestroyOnLoad (gameObject);
		Unibiller.onPurchaseCompleteEvent += onPurchased;
	}
	void Start()
	{
	
	}
	void onPurchased (PurchaseEvent e)
	{
		DOVirtual.DelayedCall (1f, 
			() => 
			{
				CheckCheckFirstShowAction();
			}
		, true);
	}
	/// <summary>
	/// 开始检查是否需要奖励用户
	/// </summary>
	public void CheckCheckFirstShowAction ()
	{
		if (!FirstPurchaseReward)
		{
			//判断该用户是否已经购买过物品
			int totalCount = SDKManager.Instance ().TotalPurchaseCount ();
			if (totalCount != 0)
			{
				GetFirstPurchaseReward ();
			}
		}
	}
	public void GetFirstPurchaseReward ()
	{
		DOVirtual.DelayedCall (0.5f, () => {ShowFirstPurchaseRewardTip();}, true);
	}
	void ShowFirstPurchaseRewardTip()
	{
		// The flag is set before the buttons are rechecked, so they already see the reward as
		// granted.
		FirstPurchaseReward = true;
		FirstPurchaseCheckButton.CheckAllButtonState ();
		WidgetManager.Instance.Push(WidgetName.FirstPurchaseTipPanel, true, true, false, false);
		var dialog=WidgetManager.Instance.GetWidget(WidgetName.FirstPurchaseTipPanel) as FirstPurchaseTipW;
		dialog.OnHide.AddListener (CheckAfterRewardTipAction);
		if (firstShowAction != null)
		{
			firstShowAction.Invoke ();
		}
	}
	void CheckAfterRewardTipAction()
	{
		if (actionAfterFirstRewardTip != null)
		{
			actionAfterFirstRewardTip.Invoke ();
		}
	}

}
