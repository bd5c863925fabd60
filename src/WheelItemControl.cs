using System.Collections.Generic;
using GameDataEditor;

/// <summary>
/// The garage's wheel scroller: PaintItemControl over the current car's wheels.
/// </summary>
public class WheelItemControl : PaintItemControl {
	protected override CarItemsView.ItemType Type { get { return CarItemsView.ItemType.wheel; } }
	protected override List<GDEItemData> Items { get { return Garage.garage.GetNowCar ().wheel_list; } }
	protected override int NowNumber { get { return Garage.garage.GetNowWheelNumber (); } }
}
