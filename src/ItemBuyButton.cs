/*
 * Represents one entry in an ItemListCtrl list. LoadData stores the item record and styles the
 * entry as locked or unlocked. OnClick marks the entry as selected through the list, then,
 * depending on lock state and type, either moves the list's current index or offers a purchase
 * through the unlock button. Both purchase routes end in WatchBuyOk: BuyYes deducts coins first,
 * and the other callback calls it directly. WatchBuyOk unlocks the item, restyles it and hides the
 * buy button.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.UI;
using milaTor.Widget;
using GameDataEditor;

public class ItemBuyButton : MonoBehaviour {
	//  列表
	public ItemListCtrl datalist;
	/// <summary>
	/// Position in the owning list, set by ItemListCtrl.CreatList and compared with its
	/// NowItemIndex.
	/// </summary>
	public int nowIndex ;
	//  选择Image
	public Image SelectImage;
	//  道具Image
	public Image paintColor;
	//  按钮Image
	public Image button;

	//  锁图标
	public Image carlock;
	//  价格
	public Text needmoney;

	//  道具数据
	public GDEItemData data;
	public  ItemType type;

	public NewUnlockItem buyUnlcokButton;

	public enum ItemType
	{
		wheel,
		paint,
		car
	}

	void Start () {
	}

	//  加载道具数据 数据的实例化
	public void LoadData(GDEItemData ndata)
	{
		data = ndata;
		if (data.isunlock) {
			SetUnLock ();
		} else {
			SetLock ();
		}
	}
	//  点击切换道具事件
	public void OnClick(bool isSound = true)
	{
		datalist.CheckSelect (this);
		if (data.isunlock) {
			// Clicking an unlocked car that is not yet the list's current one only moves
			// NowItemIndex; a second click on it goes on to ChangeData.
			if (type == ItemType.car && datalist.NowItemIndex != nowIndex) {
				datalist.NowItemIndex = nowIndex;
			} else {
				ChangeData (this , isSound);
			}
			buyUnlcokButton.HideButton ();
		} else {
			// A locked car only becomes current and is not offered for sale here. A locked wheel
			// or paint opens the money button, with BuyYes as the coin route and WatchBuyOk as the
			// other.
			if (type == ItemType.car && datalist.NowItemIndex != nowIndex) {
				datalist.NowItemIndex = nowIndex;
			} else if (type != ItemType.car) {
				buyUnlcokButton.SetMoneyButton (data.money.ToString (), BuyYes, WatchBuyOk);
			}
		}
	}

	void WatchBuyOk(){
		data.isunlock = true;
		SetUnLock ();
		ChangeData (this, true);
		buyUnlcokButton.HideButton ();
		MasterAudio.PlaySound ("Buy", 1);
	}

	//  保存数据
	void ChangeData(ItemBuyButton item , bool isSound)
	{
	}
	//  点击购买花钱
	void BuyYes()
	{
		// Coins are deducted first, then the item unlocks through the same WatchBuyOk path as the
		// other route.
		if (Main.Sington ().GetUserData ().money >= data.money) {
			Main.Sington ().GetUserData ().money -= data.money;
			WatchBuyOk();
		} else {
			InfoWindowsCtrl.AddInfo (gameObject, "Not enough cash!\nDo you wanna buy some?", "GoShop", false);
		}
	}

	//  打开商店
	void GoShop () {
		GameWindowInterface.OpenWindow (GameWindow.Shop);
	}

	//  设置道具为锁定状态
	void SetLock()
	{
		// Paint entries show their own colour at full alpha, while wheels and cars show their icon
		// from Resources/Icon. In each case the button ends up tinted half grey, (0.5, 0.5, 0.5,
		// 1), with the lock icon and price shown.
		Color tempcolor = data.paintcolor;
		if (type == ItemType.paint) {
			tempcolor.a = 1.0f;
			paintColor.color = tempcolor;
		}
		if (type == ItemType.wheel) {
			tempcolor = Color.white * 0.5f;
			tempcolor.a = 1.0f;
			paintColor.sprite = Resources.Load<Sprite>("Icon/" + data.icon);
		}
		if (type == ItemType.car) {
			tempcolor = Color.white * 0.5f;
			tempcolor.a = 1.0f;
			paintColor.sprite = Resources.Load<Sprite>("Icon/" + data.icon);
		}
		tempcolor = Color.white * 0.5f;
		tempcolor.a = 1.0f;
		button.color = tempcolor;
		carlock.gameObject.SetActive (true);
		needmoney.text = "" + data.money;
	}

	//  设置道具为解锁状态
	void SetUnLock()
	{
		// Wheels and cars swap the colour for their icon, drawn in plain white.
		paintColor.color = data.paintcolor;
		if (type == ItemType.wheel) {
			paintColor.sprite = Resources.Load<Sprite>("Icon/" + data.icon);
			paintColor.color =  Color.white;
		}
		if (type == ItemType.car) {
			paintColor.sprite = Resources.Load<Sprite>("Icon/" + data.icon);
			paintColor.color =  Color.white;
		}
		button.color = Color.white;
		carlock.gameObject.SetActive (false);
	}
}
