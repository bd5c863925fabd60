/*
 * Builds a row or column of ItemBuyButton copies from a hidden template and tracks which one is
 * selected. The first CreatList call creates one copy per record and sets isFreash; after that,
 * calls only reload data into the existing buttons by index. CreateCarList converts car records
 * into item records, builds the list and then clicks the entry at the given index. CheckSelect
 * turns the selection image on for the clicked button and off for all the others.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using DG.Tweening;
using milaTor.Widget;
using GameDataEditor;

public class ItemListCtrl : MonoBehaviour {
	public enum ItemType
	{
		paint,
		wheel,
		car
	}
	//  视野窗口
	public RectTransform plane;

	public GameObject copyobj;
	Vector2 startpos;
	public Vector2 offectDistance;

	//  滚动条属性 皮肤是否需要滚动
	public  bool isScroll = false;

	//  刷新列表
	public bool isFreash = false;

	public List<GameObject> list = new List<GameObject> ();
	//  当前正在显示的皮肤
	public int NowItemIndex = -1;
	//  道具类型标示
	public ItemType itemType;
	//  道具index列表
	public List<ItemBuyButton> itemlist = new List<ItemBuyButton> ();
	void Start () {
		copyobj.SetActive (false);
	}
	//  默认点击 加载默认数据
	public void DefaultOnCilic(int index)
	{
		itemlist [index].OnClick (false);
	}

	public void DefaultOnCilic(GDEItemData item)
	{
		// If no button's key matches, tempindex stays 0 and the first entry is clicked.
		int tempindex = 0;
		for (int i = 0; i < itemlist.Count; i++) {
			if(itemlist[i].data.Key == item.Key)
			{
				tempindex = i;
				break;
			}
		}
		Debug.Log ("当前选择道具"+itemType.ToString ()+"-"+tempindex);
		DefaultOnCilic (tempindex);
	}
	//  创建道具列表
	public void CreatList(List<GDEItemData> datas)
	{
		if (isFreash) {
			FreashData(datas);
			return;
		}
		Debug.Log (transform.name+ "创建列表:"+ itemType.ToString ());
		list = new List<GameObject>();
		startpos= copyobj.GetComponent<RectTransform>().anchoredPosition;
		//  检测是否滚动
		if (isScroll)
		{
			// When scrolling, the plane is sized to fit every entry: for example, 8 items with
			// offectDistance.y of -90 give a height of 720, at a fixed width of 140.
			plane.sizeDelta = new Vector2(140f , datas.Count  * Mathf.Abs(offectDistance.y));
			plane.GetComponent<Image>().enabled = false;
		}
		for (int i = 0; i < datas.Count; i++) {
			//  实例化物体
			GameObject temp = Instantiate(copyobj);
			//  父物体设置
			temp.transform.SetParent(plane);
			// SetParent without the flag keeps the world transform, so the scale is reset here.
			// The position is then start plus i times the offset; for example, start (0, -40) with
			// offset (0, -90) puts item 2 at (0, -220).
			temp.transform.localScale = Vector3.one;
			//  显示物体
			temp.SetActive(true);
			//  物体命名
			temp.name = "ItemListInfo_[" + i + "]";
			//  计算当前道具应该防止的位置
			temp.GetComponent<RectTransform>().anchoredPosition = new Vector2(startpos.x + i * offectDistance.x, startpos.y + i *  offectDistance.y);
			//  获取道具上的脚本
			ItemBuyButton tempbutton = temp.GetComponent<ItemBuyButton>();
			tempbutton.nowIndex = i;
			list.Add(temp);
			itemlist.Add(tempbutton);
			//  设置实例的数据显示
			tempbutton.LoadData(datas[i]);
		}
		isFreash = true;
	}

	public void FreashData(List<GDEItemData> datas)
	{
		isFreash = true;
		// datas must not hold more records than itemlist, because the buttons are reused by index.
		for (int i = 0; i < datas.Count; i++) {
			itemlist [i].LoadData (datas [i]);
		}
	}
	//  创建车辆列表
	public void CreateCarList(List<GDECarData> datas, int index = 0)
	{
		// After the first build, later calls go to FreashCarData instead and do not click a
		// default entry.
		if (isFreash) {
			FreashCarData();
			return;
		}
		//  转化数据
		List<GDEItemData> items = new List<GDEItemData> ();
		for (int i = 0; i < datas.Count; i++) {
			items.Add(CreateItemData(datas[i]));
		}
		CreatList (items);
		DefaultOnCilic (index);
	}

	public void FreashCarData()
	{
	}
    //  类型转换
    public GDEItemData CreateItemData(GDECarData data)
	{
		// The price comes from the car's unlock coins and the icon name is the car key, drawn in
		// white.
		GDEItemData tempitem = new GDEItemData (data.Key);
		tempitem.isunlock = data.isunlock;
		tempitem.money = data.unLockItem.coin;
		Debug.Log (data.Key + ":" + data.unLockItem.coin);
		tempitem.paintcolor = Color.white;
		tempitem.icon = data.Key;
		return tempitem;
	}
	public void CheckSelectItem () {
	}

	//  检查所有选项状态
	public void  CheckSelect(ItemBuyButton item)
	{
		// Exactly one button ends up selected when item is in the list; otherwise all are cleared.
		for (int i = 0; i < itemlist.Count; i++) {
			if(item == itemlist[i])
			{
				itemlist[i].SelectImage.enabled = true;
			}else
			{
				itemlist[i].SelectImage.enabled = false;
			}
		}
	}
}
