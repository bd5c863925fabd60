using System.Collections.Generic;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using GameDataEditor;

/// <summary>
/// Feeds a garage item scroller with the current car's paints; WheelItemControl and
/// SkinItemControl do the same with its wheels and decals.
/// </summary>
public class PaintItemControl : MonoBehaviour, IEnhancedScrollerDelegate {
	public EnhancedScroller scroller;
	public CarItemsView cellViewPrefab;
	public float cellSize = 150;

	protected virtual CarItemsView.ItemType Type { get { return CarItemsView.ItemType.paint; } }
	protected virtual List<GDEItemData> Items { get { return Garage.garage.GetNowCar ().paint_list; } }
	protected virtual int NowNumber { get { return Garage.garage.GetNowPaintNumber (); } }

	void Start () {
		FreshView (true);
	}

	/// <summary>
	/// true rebuilds the cells for the current car and centres its item (after a car change); false
	/// only redraws the cells shown.
	/// </summary>
	public void FreshView(bool reload)
	{
		if (!reload) {
			scroller.RefreshActive ();
			return;
		}
		scroller.Delegate = this;
		scroller.ReloadData ();
		JumpTo (NowNumber);
	}

	public void JumpTo(int index)
	{
		scroller.JumpTo (index);
	}

	public int GetNumberOfCells(EnhancedScroller s)
	{
		return Items.Count;
	}

	public float GetCellViewSize(EnhancedScroller s, int dataIndex)
	{
		return cellSize;
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller s, int dataIndex, int cellIndex)
	{
		CarItemsView cell = (CarItemsView)s.GetCellView (cellViewPrefab);
		cell.name = Items [dataIndex].Key;
		cell.SetData (Items [dataIndex], Type);
		// A cell with an ItemBuyButton beside it also offers its item for coins while locked.
		ItemBuyButton buy = cell.GetComponent<ItemBuyButton> ();
		if (buy != null)
			buy.LoadData (Items [dataIndex]);
		return cell;
	}
}
