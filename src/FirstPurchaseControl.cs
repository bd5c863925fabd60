using System.Collections.Generic;
using GameDataEditor;

/// <summary>
/// Grants a bought unlock item: a cash pack pays its coins, any other item unlocks the cars and maps
/// sold under it. Its quota is used up and the open pages are told to refresh.
/// </summary>
public static class FirstPurchaseControl
{
	public static void RewardItem(AnalyticsEvent sender, GDEUnLockItemData item, string analyticsKeyWord, bool useAnalytics)
	{
		if (item.itemType.Key == GDEItemTypeDataKeys.CashPack.ToString())
		{
			Main.EarnMoney(item.coin);
		}
		else
		{
			// The garage's own car list when a garage is open, so it shows the unlock.
			List<GDECarData> cars = Garage.garage != null ? Garage.garage.cars : GDEDataExtensions.GetDataList<GDECarData>();
			foreach (GDECarData car in cars)
				if (car.unLockItem.Key == item.Key)
					car.isunlock = true;
			foreach (GDESceneDataData scene in GDEDataExtensions.GetDataList<GDESceneDataData>())
				if (scene.unLockItem.Key == item.Key)
					scene.isunlock = true;
		}
		Main.SellUnlockItems(item);
		AnalyticsEvent.CheckLogEvent(useAnalytics, () => { AnalyticsEvent.LogUnlockItemSuccessEvent(analyticsKeyWord, item.Key, "ByDollar"); });
		NotificationCenter.DefaultCenter.PostNotification(sender, "FreashPage");
	}
}
