/*
 * Drives the garage scene through its UI the way a player would: browsing cars, buying them with
 * coins or a completed store purchase, upgrading, customising paint, wheels and skins, and leaving
 * for a mode. Each test starts from World.Fresh, so saved prefs and user data begin empty. Most
 * tests write money straight into the shared user data to choose which purchase branch runs.
 * EngineLoop.Run advances time wherever the scene needs a moment to settle.
 */
using System;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using milaTor.Widget;
using UnityEngine;
using Xunit;

public class GarageTests
{
	/// <summary>
	/// Money is written after the scene loads, so the garage's buttons see this value; the returned
	/// object is the scene's static Garage instance.
	/// </summary>
	static Garage Open(int money = 1000)
	{
		World.Fresh();
		World.Load("Garage");
		Main.Sington().GetUserData().money = money;
		return Garage.garage;
	}

	/// <summary>
	/// Fails with the object's name as the message if nothing by that name exists, so a missing
	/// button is reported before the tap command runs; the command's output is discarded.
	/// </summary>
	static void Tap(string name) { Assert.True(GameObject.Find(name), name); Program.Command("tap " + name, TextWriter.Null); }

	static bool Shown(string name) { return GameObject.Find(name); }

	static string Saved(string key) { return PlayerPrefs.GetString(key); }

	[Fact]
	public void BrowseShowsEveryCarAndTheTappedOnesNameStatsLockAndPrice()
	{
		World.Fresh();
		// Saving car2 as the current car before the load makes the garage open on index 1, showing
		// that car's locked model and its 2000-coin price.
		PlayerPrefs.SetString("UserData_nowcar", "car2");
		World.Load("Garage");
		var g = Garage.garage;
		Assert.Equal(new[] { "car1", "car2" }, g.buyCarScroller.activeCellViews.Select(c => c.name));
		Assert.Equal(1, g.nowCar);
		Assert.True(Shown("PartyBus2(Clone)"));
		Assert.True(Shown("CarLockText"));
		Assert.Equal("2000", GameObject.Find("CoinUnlockPrice").GetComponent<UnityEngine.UI.Text>().text);

		Tap("car1");
		EngineLoop.Run(0.5f);
		Assert.Equal(0, g.nowCar);
		Assert.Equal("Icon/car1", GameObject.Find("car1").GetComponent<CarItemsView>().icon.sprite.name);
		Assert.True(Shown("PartyBus1(Clone)"));
		Assert.False(Shown("PartyBus2(Clone)") || Shown("CarLockText"));
		// handling 30 (40 at level 10) on a 60 gauge of five 12-wide cells
		Assert.Equal(new[] { 1f, 1f, 0.5f, 0f, 0f }, g.handlePropertys.Select(p => p.nowImage.fillAmount));
		// Cell 3 covers 36 to 48, so the level-10 maximum of 40 fills 4 of its 12, a third.
		Assert.Equal(1f / 3, g.handlePropertys[3].maxImage.fillAmount, 3);
	}

	[Fact]
	public void BuyACarWithCoinsOnlyWhenTheyCoverIt()
	{
		var g = Open();
		Tap("car2");
		// With 1000 coins against a 2000 price, the coin button leaves the car locked and asks
		// instead; InfoYes then opens the shop panel.
		Tap("CashBuyCarButton");
		Assert.False(g.cars[1].isunlock);
		Tap("InfoYes");
		Assert.True(WidgetManager.Instance.CheckTopWidget(WidgetName.ShopPanle));
		Tap("RealMoneyBuyCarButton");
		EngineLoop.Run(0.5f);
		Tap("WatchAdCarButton");
		Assert.Equal(InfoWindowsCtrl.noAdInfo, GameObject.Find("InfoText").GetComponent<UnityEngine.UI.Text>().text);
		Assert.False(g.cars[1].isunlock);

		// 2500 covers the 2000 price, which leaves 500, saves the unlock flag, plays the Buy sound
		// and removes the lock text.
		Main.Sington().GetUserData().money = 2500;
		Tap("CashBuyCarButton");
		EngineLoop.Run(0.5f);
		Assert.Equal(500, Main.Sington().GetUserData().money);
		Assert.Equal(1, PlayerPrefs.GetInt("car2_isunlock"));
		Assert.Equal("Buy", MasterAudio.playedSounds.Last());
		Assert.False(Shown("CarLockText"));
	}

	[Fact]
	public void UpgradeTakesItsPriceWhileTheCoinsLastAndShowsAFullCar()
	{
		var g = Open();
		Tap("UpgradeTab");
		// Each upgrade costs 500 here: 1000 pays for two, and the third tap at 0 coins changes
		// neither the level nor the money.
		Tap("UpgradeButton");
		Assert.Equal(1, g.cars[0].nowLevel);
		Assert.Equal(500, Main.Sington().GetUserData().money);
		Assert.Equal(0.5f, g.upgradeLevelPropertys[0].nowImage.fillAmount);
		Tap("UpgradeButton");
		Tap("UpgradeButton");
		Assert.Equal(2, g.cars[0].nowLevel);
		Assert.Equal(0, Main.Sington().GetUserData().money);

		// From level 9, a 500-coin upgrade reaches 10; that level is saved and the upgrade button
		// is hidden.
		g.cars[0].nowLevel = 9;
		Main.Sington().GetUserData().money = 500;
		Tap("UpgradeButton");
		EngineLoop.Run(0.5f);
		Assert.Equal(10, PlayerPrefs.GetInt("car1_nowLevel"));
		Assert.False(Shown("UpgradeButton"));
	}

	[Fact]
	public void CustomisePreviewsBuysWithCoinsAndRevertsLockedPartsOnLeaving()
	{
		Open();
		var bus = GameObject.Find("PartyBus1(Clone)").GetComponent<PartyBus>();
		Tap("PaintTab");
		// Tapping a locked paint previews it on the bus at once; buying it takes 1000 − 300 = 700
		// and saves its unlock flag.
		Tap("paint_2");
		Assert.Equal("CarTex/1/paint2", bus.body.GetTexture("_MainTex").name);
		Assert.Equal("300", GameObject.Find("UnlockItemPrice").GetComponent<UnityEngine.UI.Text>().text);
		Tap("BuyItemButton");
		Assert.Equal(700, Main.Sington().GetUserData().money);
		Assert.Equal(1, PlayerPrefs.GetInt("paint_2_isunlock"));
		Tap("paint_2");
		Assert.Equal("paint_2", Saved("car1_temppaint"));

		Tap("WheelTab");
		Tap("wheel_3");
		Assert.Equal("ShowBus/WheelMesh3", bus.wheels[0].GetComponent<MeshFilter>().mesh.name);
		// At 0 coins the wheel purchase opens the info window instead. Leaving with Back resets
		// the unbought wheel_3 to wheel_1, both saved and on the mesh, while the bought paint_2
		// stays saved.
		Main.Sington().GetUserData().money = 0;
		Tap("BuyItemButton");
		Assert.True(Shown("InfoWindow"));
		Tap("BackButton");
		Assert.Equal("wheel_1", Saved("car1_nowwheel"));
		Assert.Equal("paint_2", Saved("car1_nowpaint"));
		Assert.Equal("ShowBus/WheelMesh1", bus.wheels[0].GetComponent<MeshFilter>().mesh.name);
	}

	[Fact]
	public void UncommittedPaintAndDecalPreviewFromTheFoldersOfTheSavedOnes()
	{
		var g = Open();
		var bus = GameObject.Find("PartyBus1(Clone)").GetComponent<PartyBus>();
		// Posting the two notifications by hand refreshes the preview without taps. Paint index 2
		// loads paint3 from car 1's folder, and skin index 1 loads skin2 from the skin folder.
		g.cars[0].temppaint = g.cars[0].paint_list[2];
		g.cars[0].tempskin = g.cars[0].skin_list[1];
		NotificationCenter.DefaultCenter.PostNotification(g, "FreashPartyBusSurface_Temp_Color");
		NotificationCenter.DefaultCenter.PostNotification(g, "FreashPartyBusSurface_Temp_Skin");
		Assert.Equal(("CarTex/1/paint3", "CarTex/skin/skin2"), (bus.body.GetTexture("_MainTex").name, bus.body.GetTexture("_Detail").name));
	}

	[Fact]
	public void ACarWithFewPaintsOpensItsTabAndTheDraggedPaintIsPicked()
	{
		var g = Open();
		// Cutting two paints from index 2 and refreshing the view changes the paint cells; ending
		// a drag on cell 1 then makes paint_2 the current paint.
		g.cars[0].paint_list.RemoveRange(2, 2);
		g.paintItemControl.FreshView(true);
		Tap("PaintTab");
		g.paintScroller.DragEndEvent(1);
		Assert.Equal("paint_2", g.cars[0].nowpaint.Key);
	}

	[Fact]
	public void PlayRevertsLockedPartsSavesTheCarAndGoesOnFromTheModeSelectPanel()
	{
		Open();
		Tap("SkinTab");
		// skin_2 is only previewed, so Play saves skin_1 back and stores car1 as the current car
		// before showing the mode panel.
		Tap("skin_2");
		Tap("PlayButton");
		Assert.Equal("skin_1", Saved("car1_nowskin"));
		Assert.Equal("car1", Main.Sington().GetUserData().nowcar);
		Tap("FreeModeSelect");
		EngineLoop.Run(1f);
		Assert.Equal("Garage", Application.loadedLevelName);
		Tap("ProModeSelect");
		EngineLoop.Run(1f);
		Assert.Equal("Loading", Application.loadedLevelName);
		EngineLoop.Run(3.5f);
		Assert.Equal("ingame", Application.loadedLevelName);
		Assert.Equal(NowGameMode.SandMode, ModeInfo.GetSington().gameMode);
	}

	[Fact]
	public void EachTabShowsOnlyItsBannerAndTheTipShowsOnce()
	{
		Open();
		var banners = new[] { "PaintBanner", "WheelBanner", "SkinBanner", "UpgardeBanner", "BuyCarBanner" };
		var tabs = new[] { "PaintTab", "WheelTab", "SkinTab", "UpgradeTab", "BuyCarTab" };
		for (int i = 0; i < tabs.Length; i++)
		{
			Tap(tabs[i]);
			EngineLoop.Run(0.5f);
			Assert.Equal(new[] { banners[i] }, banners.Where(Shown));
		}
		Tap("SkinTab");
		Tap("BuyCarTab");
		EngineLoop.Run(0.5f);
		Assert.Equal(new[] { "BuyCarBanner" }, banners.Where(Shown));

		World.Fresh();
		// The static firstEnterDay survives scene loads in the same process, so it is cleared by
		// reflection. Today is then stored as the last entered day, along with three rated levels.
		typeof(DailyBonusControl).GetField("firstEnterDay", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		PlayerPrefs.SetString("LastEnterDay", DateTime.Now.ToString("yyyy-MM-dd"));
		PlayerPrefs.SetString(RatemeLevelHandler.nowLevelPrefsKey, "level1,level2,level3");
		World.Load("Garage");
		EngineLoop.Run(1.5f);
		// The tip button opens the first-purchase panel without a tip prefab showing, and a reload
		// doesn't bring the tip back.
		Tap("GarageTipButton");
		EngineLoop.Run(0.5f);
		Assert.True(WidgetManager.Instance.CheckTopWidget(WidgetName.FirstPurchasePanel));
		Assert.False(Shown("Garege_Tip1(Clone)"));
		World.Load("Garage");
		EngineLoop.Run(1.5f);
		Assert.False(Shown("Garege_Tip1(Clone)"));
	}

	[Fact]
	public void ACompletedCarPurchaseUnlocksAndASecondOneUpgradesFully()
	{
		var g = Open();
		Tap("car2");
		// Completing the store purchase for car2 by hand unlocks it; a second completion on the
		// already unlocked car takes it to level 10.
		UnityEngine.EventSystems.EventSystem.Tap(GameObject.Find("RealMoneyBuyCarButton"));
		Unibiller.CompletePurchaseForTest("car2");
		Assert.True(g.cars[1].isunlock);
		UnityEngine.EventSystems.EventSystem.Tap(GameObject.Find("RealMoneyBuyCarButton"));
		Unibiller.CompletePurchaseForTest("car2");
		Assert.Equal(10, g.cars[1].nowLevel);
	}
}
