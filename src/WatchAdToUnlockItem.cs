using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Button that unlocks an item by a rewarded ad, with an info bubble telling how; CloseInfo hides
/// every open bubble.
/// </summary>
public class WatchAdToUnlockItem : SDKComponent
{
	public GameObject info;
	public Action watchSucceedAction;
	static readonly List<WatchAdToUnlockItem> items = new List<WatchAdToUnlockItem>();

	void Awake()
	{
		items.Add(this);
	}

	void OnDestroy()
	{
		items.Remove(this);
	}

	public void OnClick()
	{
		if (SDKManager.Instance().IsRewardAdReady())
			SDKManager.Instance().WatchRewardAd(this);
		else
			InfoWindowsCtrl.AddNoADInfo();
	}

	public override void OnRewardAdCompleted()
	{
		if (watchSucceedAction != null)
			watchSucceedAction();
	}

	public void ShowInfo()
	{
		info.SetActive(!info.activeSelf);
	}

	public static void CloseInfo()
	{
		items.RemoveAll(i => i == null);
		for (int i = 0; i < items.Count; i++)
			items[i].info.SetActive(false);
	}
}
