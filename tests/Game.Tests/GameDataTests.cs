using System;
using System.IO;
using DarkTonic.MasterAudio;
using GameDataEditor;
using UnityEngine;
using Xunit;

public class GameDataTests
{
	/// <summary>
	/// Counts the SetModeUIState messages it receives, so the test can check how many mode changes
	/// were announced.
	/// </summary>
	class ModeObserver : MonoBehaviour { public int count; void SetModeUIState() { count++; } }

	static GDEUnLockItemData Unlock(string key) { return GDEDataExtensions.TryGetCustom<GDEUnLockItemData>(key); }

	[Fact]
	public void GameDataLoadsIntoOnePersistentMain()
	{
		World.Fresh();
		var main = Main.Sington();
		// Loading another scene must keep the same Main, so data loaded once survives scene
		// changes.
		World.Load("Nowhere");
		Assert.True(main);
		Assert.Same(main, Main.Sington());
		var user = main.GetUserData();
		Assert.Equal((1000, "scene1", "car1", 1), (user.money, user.nowScene, user.nowcar, user.nowlevel));
		Assert.Equal(120f, main.GetNowLevelData(1).Time);
		Assert.Equal(new[] { "car1", "car2" }, main.GetKeysBySchema("Car"));
		GDECarData car;
		main.GetGameDate().TryGetCustom("car1", out car);
		Assert.Equal(("paint_1", 4, "Null"), (car.nowpaint.Key, car.paint_list.Count, car.unLockItem.unlockType.Key));
		Assert.Null(main.GetNowLevelData(99));
	}

	[Fact]
	public void CoinWalletRefusesAPaymentLargerThanTheBalance()
	{
		World.Fresh();
		MasterAudio.playedSounds.Clear();
		var user = Main.Sington().GetUserData();
		// With false, earning plays no sound. The balance is 1000 + 500 - 200 = 1300.
		Main.EarnMoney(500, false);
		Assert.Empty(MasterAudio.playedSounds);
		Assert.True(Main.PayMoeny(200));
		Assert.Equal(1300, user.money);
		var car2 = Unlock("unlock_car2");
		// At 1300 coins car2 is refused: the balance stays put and no second sound plays.
		Assert.False(Main.CheckEnoughtMoney(car2));
		Assert.False(Main.PayMoeny(car2));
		Assert.Equal(1300, user.money);
		Assert.Equal(new[] { "Buy" }, MasterAudio.playedSounds);
		Assert.True(Main.AdjustMoney(700, false));
		// Topping up to 2000 pays car2 exactly and leaves 0, which still covers a price of 0.
		Assert.True(Main.PayMoeny(car2, false) && Main.CheckEnoughtMoney(0));
		Assert.Equal(0, user.money);
	}

	[Fact]
	public void SellingUsesUpQuotaAndTheFirstPurchaseLink()
	{
		World.Fresh();
		Main.Sington();
		var log = new StringWriter();
		var stdout = Console.Out;
		Console.SetOut(log);
		var free = Unlock("unlock_free");
		Main.SellUnlockItems(free);
		// A goodCount of -1 stays -1 after a sale, so the item never runs out.
		Assert.Equal(-1, free.goodCount);
		Assert.True(Main.CheckUnlockItemsAvailable(free));
		var gift = Unlock("unlock_gift");
		Main.SellUnlockItems(gift);
		// Selling the gift uses up its own quota and also sets unlock_car2 to 0.
		Assert.Equal((0, 0), (gift.goodCount, Unlock("unlock_car2").goodCount));
		Assert.False(Main.CheckUnlockItemsAvailable(gift));
		Main.SellUnlockItems(GDEDataExtensions.TryGetCustom<GDECarData>("car2"));
		// Output is restored before asserting, so only the sell-out error is compared.
		Console.SetOut(stdout);
		Assert.Equal("Error: unlock_car2 --> Good have been sell out. Shouldn't be selled again", log.ToString().Trim());
	}

	[Fact]
	public void ProgressIsReadBackAfterARestart()
	{
		string dir = World.Fresh();
		var main = Main.Sington();
		Main.EarnMoney(234, false);
		main.GetNowLevelData(2).isunlock = true;
		main.GetNowLevelData(1).nowStars = 3;
		var car = GDEDataExtensions.TryGetCustom<GDECarData>("car1");
		car.nowpaint = car.paint_list[1];
		// Reset restarts the engine on the same folder, so only saved values come back.
		EngineLoop.Reset(dir);
		main = Main.Sington();
		Assert.Equal(1234, main.GetUserData().money);
		Assert.True(main.GetNowLevelData(2).isunlock);
		Assert.False(main.GetNowLevelData(3).isunlock);
		Assert.Equal(3, main.GetNowLevelData(1).nowStars);
		Assert.Equal("paint_2", GDEDataExtensions.TryGetCustom<GDECarData>("car1").nowpaint.Key);
	}

	[Fact]
	public void ACarResetWithoutATempPaintLinkResetsTheRestToo()
	{
		World.Fresh();
		Main.Sington();
		((System.Collections.Generic.Dictionary<string, object>)GDEDataManager.DataDictionary["car2"])["temppaint"] = "";
		var car = GDEDataExtensions.TryGetCustom<GDECarData>("car2");
		car.nowLevel = 5;
		car.tempskin = car.skin_list[2];
		car.ResetAll();
		Assert.Null(car.temppaint);
		Assert.Equal((0, "skin_1"), (car.nowLevel, car.tempskin.Key));
	}

	[Fact]
	public void ModeUnlocksPersistAndModeChangesAreAnnounced()
	{
		string dir = World.Fresh();
		var info = ModeInfo.GetSington();
		// A default of -1 tells a missing key from a stored 0; a fresh ModeInfo writes 0 for both.
		Assert.Equal((0, 0), (PlayerPrefs.GetInt("FreeModeIsUnLock", -1), PlayerPrefs.GetInt("LevelModeUnlock", -1)));
		info.UnlockFreeMode();
		var ui = new GameObject("ModeUI").AddComponent<ModeObserver>();
		NotificationCenter.DefaultCenter.AddObserver(ui, "SetModeUIState");
		info.gameMode = NowGameMode.FreeMode;
		// Setting the same mode again is not announced: three assignments give two notifications.
		info.gameMode = NowGameMode.FreeMode;
		info.gameMode = NowGameMode.SandMode;
		Assert.Equal(2, ui.count);
		Main.Sington().GetNowLevelData(1).nowStars = 3;
		Main.Sington().GetNowLevelData(4).nowStars = 2;
		info.StoreCarPosition(new Vector3(1, 2, 3), new Vector3(0, 90, 0));
		EngineLoop.Reset(dir);
		info = ModeInfo.GetSington();
		Assert.True(info.IsFreeModeUnlock);
		Assert.False(info.IsLevelModeUnlock);
		info.UnlockLevelMode();
		Assert.True(info.IsLevelModeUnlock);
		// The stars of levels 1 and 4 add up: 3 + 2 = 5.
		Assert.Equal(5, info.NowStarNumber());
		Assert.Equal((new Vector3(1, 2, 3), new Vector3(0, 90, 0)), (info.oldCarPosition(), info.oldCarAngle()));
	}
}
