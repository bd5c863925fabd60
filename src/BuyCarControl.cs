using UnityEngine;
using EnhancedUI.EnhancedScroller;
using GameDataEditor;

/// <summary>
/// Feeds the garage's car scroller: one cell per car, with its icon, lock and coin price.
/// </summary>
public class BuyCarControl : MonoBehaviour, IEnhancedScrollerDelegate {
	public EnhancedScroller scroller;
	public CarItemsView cellViewPrefab;
	public float cellSize = 300;

	void Start () {
		freshData ();
	}

	//  重建车辆列表 (a car bought since shows unlocked) and keep the current car in the middle
	public void freshData()
	{
		scroller.Delegate = this;
		scroller.ReloadData ();
		JumpTo (Garage.garage.nowCar);
	}

	public void JumpTo(int index)
	{
		scroller.JumpTo (index);
	}

	public int GetNumberOfCells(EnhancedScroller s)
	{
		return Garage.garage.cars.Count;
	}

	public float GetCellViewSize(EnhancedScroller s, int dataIndex)
	{
		return cellSize;
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller s, int dataIndex, int cellIndex)
	{
		CarItemsView cell = (CarItemsView)s.GetCellView (cellViewPrefab);
		GDECarData car = Garage.garage.cars [dataIndex];
		cell.name = car.Key;
		cell.SetData (null, CarItemsView.ItemType.car);
		// A car's key is also its icon name.
		cell.Show (Resources.Load<Sprite> ("Icon/" + car.Key), Color.white, car.isunlock, car.unLockItem.coin);
		return cell;
	}
}
