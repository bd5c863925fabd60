/*
 * Each interface declares one read-write property; the types are string, float, bool, int, or a
 * data class (GDEItemData, GDEUnLockItemData) for fields that hold another data object.
 */
namespace GameDataEditor
{
	// One interface per data field name, so generic code can take any data class that has the field.
	public interface IGDEPropertyFullUpdatekey { string fullUpdatekey { get; set; } }
	public interface IGDEPropertyHandl { float handl { get; set; } }
	public interface IGDEPropertyHandlAdd { float handlAdd { get; set; } }
	public interface IGDEPropertyIcon { string icon { get; set; } }
	public interface IGDEPropertyInfo { string info { get; set; } }
	/// <summary>
	/// isunlock is the only bool property.
	/// </summary>
	public interface IGDEPropertyIsunlock { bool isunlock { get; set; } }
	public interface IGDEPropertyNowLanLevel { int nowLanLevel { get; set; } }
	/// <summary>
	/// Names are matched with their case: nowLevel here differs from the nowlevel of
	/// GDEUserDataData, which does not declare this interface.
	/// </summary>
	public interface IGDEPropertyNowLevel { int nowLevel { get; set; } }
	/// <summary>
	/// The now and temp properties for paint, skin and wheel all hold GDEItemData, so one item
	/// class serves all three slots.
	/// </summary>
	public interface IGDEPropertyNowpaint { GDEItemData nowpaint { get; set; } }
	public interface IGDEPropertyNowskin { GDEItemData nowskin { get; set; } }
	public interface IGDEPropertyNowwheel { GDEItemData nowwheel { get; set; } }
	public interface IGDEPropertyNumber { int number { get; set; } }
	public interface IGDEPropertyShowName { string showName { get; set; } }
	public interface IGDEPropertySpeed { float speed { get; set; } }
	public interface IGDEPropertySpeedAdd { float speedAdd { get; set; } }
	public interface IGDEPropertyTemppaint { GDEItemData temppaint { get; set; } }
	public interface IGDEPropertyTempskin { GDEItemData tempskin { get; set; } }
	public interface IGDEPropertyTempwheel { GDEItemData tempwheel { get; set; } }
	public interface IGDEPropertyToshow { string toshow { get; set; } }
	public interface IGDEPropertyUnLockItem { GDEUnLockItemData unLockItem { get; set; } }
	public interface IGDEPropertyUpDateMoney { int upDateMoney { get; set; } }
}
