using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The unlock offer under a locked garage item: a coin button with the price, and a button to
/// watch an ad instead. Each calls back the item that set it.
/// </summary>
public class NewUnlockItem : MonoBehaviour
{
	public Text moneyText;
	public WatchAdToUnlockItem watchAdButton;
	Action buyAction;

	public void SetMoneyButton(string money, Action buyYes, Action watchBuyOk)
	{
		moneyText.text = money;
		buyAction = buyYes;
		watchAdButton.watchSucceedAction = watchBuyOk;
		gameObject.SetActive(true);
	}

	public void HideButton()
	{
		WatchAdToUnlockItem.CloseInfo();
		gameObject.SetActive(false);
	}

	public void OnMoneyClick()
	{
		if (buyAction != null)
			buyAction();
	}
}
