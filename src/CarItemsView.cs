using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using EnhancedUI.EnhancedScroller;
using GameDataEditor;

/// <summary>
/// A cell of the garage scrollers. A tap on a paint, wheel or decal posts ChangeColor, ChangeWheel
/// or ChangeSkin with the cell as sender, and the Garage applies its _data; a tap on a car centres
/// it as a drag would.
/// </summary>
public class CarItemsView : EnhancedScrollerCellView, IPointerClickHandler {
	public enum ItemType
	{
		paint,
		wheel,
		skin,
		car
	}
	public ItemType type;
	//  道具数据 (null for a car)
	public GDEItemData _data;
	//  颜色或图标
	public Image icon;
	//  锁图标
	public GameObject lockIcon;
	//  价格
	public Text price;

	public void SetData(GDEItemData data, ItemType itemType)
	{
		_data = data;
		type = itemType;
		RefreshCellView ();
	}

	/// <summary>
	/// Reads the lock state again, so a bought item shows unlocked. Paint shows its colour, wheels
	/// and decals their icon.
	/// </summary>
	public override void RefreshCellView()
	{
		if (_data == null)
			return;
		if (type == ItemType.paint)
			Show (null, _data.paintcolor, _data.isunlock, _data.money);
		else
			Show (Resources.Load<Sprite> ("Icon/" + _data.icon), Color.white, _data.isunlock, _data.money);
	}

	public void Show(Sprite sprite, Color color, bool isunlock, int money)
	{
		if (icon != null) {
			if (sprite != null)
				icon.sprite = sprite;
			icon.color = color;
		}
		if (lockIcon != null)
			lockIcon.SetActive (!isunlock);
		if (price != null)
			price.text = isunlock ? string.Empty : money.ToString ();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		OnClick ();
	}

	public void OnClick()
	{
		if (type == ItemType.car) {
			EnhancedScroller scroller = GetComponentInParent<EnhancedScroller> ();
			scroller.JumpTo (dataIndex);
			if (scroller.DragEndEvent != null)
				scroller.DragEndEvent (dataIndex);
			return;
		}
		NotificationCenter.DefaultCenter.PostNotification (this, type == ItemType.paint ? "ChangeColor" : type == ItemType.wheel ? "ChangeWheel" : "ChangeSkin");
	}
}
