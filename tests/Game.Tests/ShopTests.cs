/*
 * Checks the menu's shop flows (unlock panel, level mode purchase, special offers, first purchase
 * pack, free coins and the top bar) by loading Cover through Menu and tapping objects by name. Tap
 * advances the engine loop after tapping, while a bare EventSystem.Tap is used where a purchase
 * must be completed with Unibiller.CompletePurchaseForTest before any time runs. Ads have no fill
 * until IronSource.FillForTest is called. Tests that restart keep the data directory from
 * World.Fresh and reopen it with EngineLoop.Reset.
 */
using System.IO;
using GameDataEditor;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
	static GameObject Go(string name) { return GameObject.Find(name); }
	static string Text(string name) { return Go(name).GetComponent<Text>().text; }
	static void Tap(string name, float seconds = 0.5f) { EventSystem.Tap(Go(name)); EngineLoop.Run(seconds); }
	static WidgetManager Widgets { get { return WidgetManager.Instance; } }
	static int Money { get { return Main.Sington().GetUserData().money; } }

	/// <summary>
	/// Counts whole days by integer division of Ticks, times 86400, plus the seconds of the time of
	/// day. For example, noon on day N gives N*86400+43200. The free-coin tests write LastReTime on
	/// this scale.
	/// </summary>
	static double Seconds(System.DateTime t) { return t.Ticks / System.TimeSpan.TicksPerDay * 86400.0 + t.TimeOfDay.TotalSeconds; }

	static int RewardListeners()
	{
		// Reads the private static OnGetReward delegate by reflection and counts its subscribers,
		// giving 0 when none are attached. It is used to see whether listeners pile up across
		// scene loads.
		var d = (System.Delegate)typeof(DailyBonusControl).GetField("OnGetReward", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		return d == null ? 0 : d.GetInvocationList().Length;
	}

	static void Menu()
	{
		// hasInit is static, so it is cleared before each Cover load to make the offer scroll set
		// itself up again.
		SpecialOffserScroll.hasInit = false;
		World.Load("Cover");
	}

	[Fact]
	public void UnlockPanelShowsTheItemsRoutesAndEachRouteUnlocks()
	{
		string dir = World.Fresh();
		Menu();
		var panel = Go("UnlockTypePanel").GetComponent<UnlockTypePanel>();
		int calls = 0, events = 0;
		panel.successAdditionAction.AddListener(() => events++);
		// The callback counts completed unlocks and the listener counts successAdditionAction.
		// scene2 shows only a dollar price with no coin or gift button, while car2 shows coin, ad
		// and gift routes.
		panel.SetUnlockData(GDEDataExtensions.TryGetCustom<GDESceneDataData>("scene2"), () => calls++);
		Assert.Equal("$0.99", Text("DollarPrice"));
		Assert.Null(Go("CoinUnlockButton"));
		Assert.Null(Go("GiftUnlockButton"));
		panel.SetUnlockData(GDEDataExtensions.TryGetCustom<GDECarData>("car2"), () => calls++);
		Assert.Equal(("2000", "$1.99"), (Text("CoinPrice"), Text("DollarPrice")));
		Assert.True(Go("WatchAdUnlockButton") && Go("GiftUnlockButton"));

		// The starting 1000 cash cannot cover the 2000 price, and the info's yes opens the shop.
		// After 1000 more is earned, the unlock spends exactly 2000 down to 0, fires the callback
		// and the event once each, and leaves unlock_car2's goodCount at 0.
		Tap("CoinUnlockButton");
		Assert.StartsWith("Not enough cash!", Text("InfoText"));
		Tap("InfoYes");
		Assert.True(Widgets.CheckTopWidget(WidgetName.ShopPanle));
		Main.EarnMoney(1000, false);
		Tap("CoinUnlockButton");
		Assert.Equal((0, 1, 1, 0), (Money, calls, events, GDEDataExtensions.TryGetCustom<GDEUnLockItemData>("unlock_car2").goodCount));

		// The ad route shows the no-ad info until fill is turned on; after that it counts one more
		// unlock.
		Tap("WatchAdUnlockButton");
		Assert.Equal(InfoWindowsCtrl.noAdInfo, Text("InfoText"));
		Tap("InfoYes");
		IronSource.FillForTest(true, false);
		EngineLoop.Run(0.2f);
		Tap("WatchAdUnlockButton");
		Assert.Equal(2, calls);

		// A plain tap on the dollar button does not unlock; only completing the car2 purchase
		// raises calls.
		Tap("DollarUnlockButton");
		Assert.Equal(2, calls);
		EventSystem.Tap(Go("DollarUnlockButton"));
		Unibiller.CompletePurchaseForTest("car2");
		Assert.Equal(3, calls);
		Tap("GiftUnlockButton");
		Assert.True(Widgets.CheckTopWidget(WidgetName.FirstPurchasePanel));
		// Restarts on the same data directory; afterwards neither the AdMob interstitial nor the
		// banner is open.
		EngineLoop.Reset(dir);
		Assert.False(SDKManager.Instance().isAdmobInterstitialOpen || SDKManager.Instance().isAdmobBannerOpen);
	}

	[Fact]
	public void LevelModeStaysLockedUnpaidAndUnlocksOnAPaidPurchase()
	{
		World.Fresh();
		Menu();
		Tap("LevelModeButton");
		Assert.Equal("$1.99", Text("LevelModePrice"));
		// Tapping buy alone leaves level mode locked. Completing the LevelModeKey purchase unlocks
		// it and, after 0.5 s, shows LevelModeNormal.
		Tap("LevelModeBuyButton");
		Assert.False(ModeInfo.GetSington().IsLevelModeUnlock);
		EventSystem.Tap(Go("LevelModeBuyButton"));
		Unibiller.CompletePurchaseForTest("LevelModeKey");
		EngineLoop.Run(0.5f);
		Assert.True(ModeInfo.GetSington().IsLevelModeUnlock);
		Assert.True(Go("LevelModeNormal"));
	}

	[Fact]
	public void SpecialOfferShowsWaitsAndMovesOnToTheNextOfferAcrossRestarts()
	{
		string dir = World.Fresh();
		Menu();
		// The first offer shows for 3:00 with an old price of $2.98. After 181 s its button is
		// gone and the wait timer reads just under 3 minutes. 180 s later the next offer is up and
		// survives a Cover reload, and 360 s after that the offer at OfferText11 is shown.
		Assert.Equal(("Bus and coins", "03:00", "$2.98"), (Text("OfferText21"), Text("SpecialOfferShowTime"), Text("OfferOldPrice2")));
		Assert.Null(Go("OfferText22"));
		EngineLoop.Run(181);
		Assert.Null(Go("SpecialOfferButton"));
		Assert.StartsWith("02:5", Text("SpecialOfferWaitTime"));
		EngineLoop.Run(180);
		Assert.Equal("Map and coins", Text("OfferText21"));
		World.Load("Cover");
		Assert.Equal("Map and coins", Text("OfferText21"));
		EngineLoop.Run(360);
		Assert.Equal("Coin chest", Text("OfferText11"));

		// A restart on the same directory brings the first offer back.
		EngineLoop.Reset(dir);
		Scenes.Register();
		Menu();
		Assert.Equal("Bus and coins", Text("OfferText21"));
		Tap("SpecialOfferButton");
		Assert.True(SpecialOffserScroll.Instance.inShowingItems);
		// Buying offer1 takes cash from 1000 to 6000 and unlocks car2. The scroll then moves to
		// offer2 without showing it, with the next change 600 s away.
		EventSystem.Tap(Go("DollarUnlockButton"));
		Unibiller.CompletePurchaseForTest("offer1");
		Assert.Equal(6000, Money);
		Assert.True(GDEDataExtensions.TryGetCustom<GDECarData>("car2").isunlock);
		var scroll = SpecialOffserScroll.Instance;
		Assert.Equal(("offer2", false), (scroll.currentOffsetData.Key, scroll.inShowingTimer));
		Assert.Equal(600, scroll.nextTargetTime - scroll.currentTime, 2);
	}

	[Fact]
	public void FirstPurchaseTipOpensOnceAndPaysItsBonusOnClose()
	{
		World.Fresh();
		// The button stays hidden while this prefs list has two entries and appears once it has
		// three.
		PlayerPrefs.SetString(RatemeLevelHandler.nowLevelPrefsKey, "1,2");
		Menu();
		Assert.Null(Go("FirstPurchaseButton"));
		PlayerPrefs.SetString(RatemeLevelHandler.nowLevelPrefsKey, "1,2,3");
		Menu();
		Tap("FirstPurchaseButton");
		Assert.Equal(("$1.99", "61", "$4.99", "20000"), (Text("Price"), Text("DiscountPercent"), Text("FullPrice"), Text("Coins")));
		Assert.Equal("Icon/starter", Go("Icon").GetComponent<Image>().sprite.name);
		EventSystem.Tap(Go("unlock_starter_sale"));
		Unibiller.CompletePurchaseForTest("starter_sale");
		// After the purchase the tip panel is on top and the entry button is gone. The coins are
		// paid when the tip is popped: cash reaches 101000 and car2 is unlocked.
		EngineLoop.Run(2);
		Assert.True(Widgets.CheckTopWidget(WidgetName.FirstPurchaseTipPanel));
		Assert.Null(Go("FirstPurchaseButton"));
		Widgets.Pop();
		Assert.Equal(101000, Money);
		Assert.True(GDEDataExtensions.TryGetCustom<GDECarData>("car2").isunlock);
		// A second completion pays nothing and opens no tip. The shop pushed afterwards stays on
		// top for 5 s, so no tip opens over it later.
		Unibiller.CompletePurchaseForTest("starter_sale");
		EngineLoop.Run(2);
		Assert.Equal(101000, Money);
		Assert.Null(Widgets.GetWidget(WidgetName.FirstPurchaseTipPanel));
		Widgets.Push(WidgetName.ShopPanle);
		EngineLoop.Run(5);
		Assert.True(Widgets.CheckTopWidget(WidgetName.ShopPanle));
	}

	[Fact]
	public void FreeCoinsPayPerVideoAndWaitAfterTheThird()
	{
		World.Fresh();
		Menu();
		Tap("CashButton");
		// At first only the no-ad notice is visible and the watch button is scaled to zero.
		Assert.Equal((Vector3.one, Vector3.zero), (Go("NoAdToWatch").transform.localScale, Go("WatchAd").transform.localScale));
		// Each of the three videos pays 1000, taking cash from 1000 to 4000. After the third, the
		// 10-minute wait shows and CanWatch is stored as 0.
		for (int i = 0; i < 3; i++)
		{
			IronSource.FillForTest(true, false);
			EngineLoop.Run(0.5f);
			Tap("WatchAd");
		}
		Assert.Equal(4000, Money);
		Assert.Equal((Vector3.one, "10"), (Go("Wait").transform.localScale, Text("WaitMinutes")));
		Assert.Equal(0, PlayerPrefs.GetInt("CanWatch", 1));
	}

	[Fact]
	public void TopBarOpensOnePanelAtATimeAndRemoveAdsLeadsToTheShop()
	{
		World.Fresh();
		Menu();
		Tap("CashButton");
		// The shop hides the special offer entry.
		Assert.True(Widgets.CheckTopWidget(WidgetName.ShopPanle));
		Assert.Null(Go("SpecialOfferEntry"));
		Tap("GoldButton");
		// Gold replaces the shop instead of stacking, so the stack holds one panel.
		Assert.True(Widgets.CheckTopWidget(WidgetName.GoldShopPanel));
		Assert.Equal(1, Widgets.nowStackSize);
		Assert.Null(Go("CloseGoldShopButton"));
		Tap("DailyButton");
		Assert.True(Widgets.CheckTopWidget(WidgetName.DailyPanel));
		// Tapping Daily a second time closes it, leaving the stack empty and the offer entry back.
		Tap("DailyButton");
		Assert.Equal(0, Widgets.nowStackSize);
		Assert.True(Go("SpecialOfferEntry"));
		Tap("PhotoButton");
		Assert.True(Widgets.CheckTopWidget(WidgetName.PhotoPanel));
		Tap("NewsButton");
		// News opens without going onto the widget stack.
		Assert.Equal((0, "NEWS"), (Widgets.nowStackSize, Text("NewsTitle")));
		Tap("CloseNewsButton");
		Assert.Null(Go("NewsTitle"));
		Tap("RemoveAdButton");
		Assert.True(Widgets.CheckTopWidget(WidgetName.ShopPanle));
		Tap("TopBackButton");
		// Once interstitials are closed for good, Remove Ads no longer opens the shop.
		SDKManager.Instance().CloseAdMobeInterstitialAllTheTime();
		Tap("RemoveAdButton");
		Assert.Equal(0, Widgets.nowStackSize);
		// Loading Garage and then Cover again must leave the same number of reward listeners, so
		// they do not pile up.
		int listeners = RewardListeners();
		World.Load("Garage");
		World.Load("Cover");
		Assert.Equal(listeners, RewardListeners());
	}

	[Fact]
	public void SoldOutItemsSkipTheirOfferAndCannotBeBoughtAgain()
	{
		World.Fresh();
		// Main is created before goodCount is changed, so the edit is made on loaded data.
		Main.Sington();
		GDEDataExtensions.TryGetCustom<GDEUnLockItemData>("unlock_car2").goodCount = 0;
		GDEDataExtensions.TryGetCustom<GDEUnLockItemData>("unlock_starter_pack").goodCount = 0;
		PlayerPrefs.SetString(RatemeLevelHandler.nowLevelPrefsKey, "1,2,3");
		Menu();
		// With unlock_car2 sold out, the offer list starts at the map offer instead of "Bus and
		// coins".
		Assert.Equal("Map and coins", Text("OfferText21"));
		Tap("FirstPurchaseButton");
		Assert.True(Go("SoldOut"));
		Assert.Null(Go("Discount"));
		var log = new StringWriter();
		var stdout = System.Console.Out;
		// Console output is captured only around the tap and restored before the assert. No line
		// mentioning Unibill means no store purchase was started for the sold-out pack.
		System.Console.SetOut(log);
		Tap("unlock_starter_sale");
		System.Console.SetOut(stdout);
		Assert.DoesNotContain("Unibill", log.ToString());
	}

	[Fact]
	public void FreeCoinsWaitIsKeptAcrossARestartUntilItRunsOut()
	{
		World.Fresh();
		double now = Seconds(System.DateTime.Now);
		// LastReTime is written as the moment the wait ends, on the Seconds scale.
		PlayerPrefs.SetInt("CanWatch", 0);
		PlayerPrefs.SetString("LastReTime", (now + 90).ToString());
		Menu();
		Tap("CashButton");
		// 90 s left shows as "2" minutes.
		Assert.Equal((Vector3.one, "2"), (Go("Wait").transform.localScale, Text("WaitMinutes")));
		// An end time already past clears the wait: CanWatch becomes 1 and the no-ad notice shows.
		PlayerPrefs.SetString("LastReTime", (now - 1).ToString());
		Menu();
		Tap("CashButton");
		Assert.Equal((1, Vector3.one), (PlayerPrefs.GetInt("CanWatch"), Go("NoAdToWatch").transform.localScale));
		PlayerPrefs.SetInt("CanWatch", 0);
		// 23:55 on the last day of last year plus 600 s is 00:05 on the next day, so the wait is
		// treated as over even though it crosses a year boundary.
		PlayerPrefs.SetString("LastReTime", (Seconds(new System.DateTime(System.DateTime.Now.Year - 1, 12, 31, 23, 55, 0)) + 600).ToString());
		Menu();
		Tap("CashButton");
		Assert.Equal(1, PlayerPrefs.GetInt("CanWatch"));
	}

	[Fact]
	public void DotPricesReadTheSameWhereTheLocaleWritesDecimalsWithAComma()
	{
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		// fr-FR writes decimals with a comma. Prices stored with a dot must still read as 2.98 and
		// give a 61 discount; the finally block restores the culture for other tests.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
		try
		{
			World.Fresh();
			PlayerPrefs.SetString(RatemeLevelHandler.nowLevelPrefsKey, "1,2,3");
			Menu();
			var scroll = SpecialOffserScroll.Instance;
			Assert.Equal(2.98f, scroll.GetOldPrices(scroll.currentOffsetData), 3);
			Tap("FirstPurchaseButton");
			Assert.Equal("61", Text("DiscountPercent"));
		}
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}
}
