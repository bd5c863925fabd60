using System.Collections.Generic;
using GameDataEditor;

/// <summary>
/// The garage's decal scroller: PaintItemControl over the current car's decals.
/// </summary>
public class SkinItemControl : PaintItemControl {
	protected override CarItemsView.ItemType Type { get { return CarItemsView.ItemType.skin; } }
	protected override List<GDEItemData> Items { get { return Garage.garage.GetNowCar ().skin_list; } }
	protected override int NowNumber { get { return Garage.garage.GetNowSkinNumber (); } }
}
