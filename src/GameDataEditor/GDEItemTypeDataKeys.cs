namespace GameDataEditor
{
	/// <summary>The keys of the ItemType records.</summary>
	public enum GDEItemTypeDataKeys
	{
		Car,
		Paint,
		Wheel,
		Skin,
		CashPack
	}
}
