using milaTor.Widget;
using UITween_OldVersion;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UiFrameworkTests
{
	// The scene's caller of the cash dialog, which opens the shop from its GoShop.
	class ShopCaller : MonoBehaviour { public int shops; void GoShop() { shops++; } }

	static T Add<T>(string name) where T : Component
	{
		var go = new GameObject(name);
		go.AddComponent<Button>();
		return go.AddComponent<T>();
	}

	static T Tween<T>(string name) where T : UITween
	{
		var t = new GameObject(name).AddComponent<T>();
		t.tweenName = name;
		return t;
	}

	static void Tap(string name)
	{
		EventSystem.Tap(GameObject.Find(name));
		EngineLoop.Frame();
	}

	static string Shown(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

	[Fact]
	public void WidgetButtonsOpenStackCacheAndClosePanels()
	{
		World.Fresh();
		var settingTween = Tween<UITween>("SettingButton");
		var setting = Add<WidgetButton>("Setting");
		setting.widgetData = new WidgetPushData(WidgetName.SettingPanel);
		Add<WidgetButton>("Daily");
		Add<WidgetPopAndCacheButton>("Cache");
		foreach (var b in Object.FindObjectsOfType<WidgetButton>()) b.Reset();
		Object.FindObjectOfType<WidgetPopAndCacheButton>().Reset();
		EngineLoop.Frame();
		var manager = WidgetManager.Instance;

		Tap("Setting");
		Assert.True(manager.CheckTopWidget(WidgetName.SettingPanel));
		Tap("Daily");
		EngineLoop.Run(0.5f);
		Assert.Equal(2, manager.nowStackSize);
		Assert.True(manager.CheckTopWidget(WidgetName.DailyPanel));
		Assert.False(manager.GetWidget(WidgetName.SettingPanel).gameObject.activeSelf);
		Assert.Equal(Vector3.zero, settingTween.transform.localScale);

		Tap("Cache");
		Assert.Equal(0, manager.nowStackSize);
		Tap("Cache");
		Assert.Equal(WidgetName.SettingPanel, manager.GetWidget(1).Id);
		Assert.Equal(WidgetName.DailyPanel, manager.GetTopWidget().Id);

		Tap("Daily");
		Assert.True(manager.CheckTopWidget(WidgetName.SettingPanel));
		Tap("Setting");
		EngineLoop.Run(0.5f);
		Assert.Equal(0, manager.nowStackSize);
		Assert.Null(GameObject.Find("SettingPanel"));
	}

	[Fact]
	public void NamedTweensShowAndHideEveryObjectOfTheirName()
	{
		World.Fresh();
		var a = Tween<UITween>("Cover");
		var b = Tween<UITween>("Cover");
		b.hideOffset = new Vector3(0, -100, 0);
		int over = 0;
		a.TweenOverEvent.AddListener(() => over++);
		UITween.SetTweenHide("Cover");
		Assert.Equal(Vector3.zero, a.transform.localScale);
		Time.timeScale = 0f;
		UITween.ShowTween("Cover");
		EngineLoop.Run(0.15f);
		Assert.InRange(b.transform.localScale.x, 0.1f, 0.99f);
		Assert.Equal(0, over);
		EngineLoop.Run(0.2f);
		Assert.Equal(Vector3.one, a.transform.localScale);
		Assert.Equal(Vector3.zero, b.transform.localPosition);
		Assert.Equal(1, over);
		UITween.HideTween("Cover", true);
		EngineLoop.Run(0.4f);
		Assert.False(a.gameObject.activeSelf);
		Assert.Equal(new Vector3(0, -100, 0), b.transform.localPosition);
		Assert.Equal(2, over);

		Tween<UITween_Old>("Old");
		UITween_Old.SetTweenHide("Old");
		var trigger = Add<UITBtnTrigger>("Trigger");
		trigger.ids = new[] { "Old", "Cover" };
		Tap("Trigger");
		EngineLoop.Run(0.4f);
		Assert.Equal(Vector3.one, GameObject.Find("Old").transform.localScale);
		Assert.Equal(Vector3.one, b.transform.localScale);
	}

	[Fact]
	public void InfoWindowYesCallsTheTargetNoClosesAndNoAdNoticeShows()
	{
		World.Fresh();
		var caller = new GameObject("Garage").AddComponent<ShopCaller>();
		InfoWindowsCtrl.AddInfo(caller.gameObject, "Not enough cash!", "GoShop");
		EngineLoop.Frame();
		Assert.Equal("Not enough cash!", Shown("InfoText"));
		Tap("InfoYes");
		Assert.Equal(1, caller.shops);
		Assert.Null(GameObject.Find("InfoWindow"));
		InfoWindowsCtrl.AddInfo(caller.gameObject, "Not enough cash!", "GoShop", false);
		Tap("InfoNo");
		Assert.Null(GameObject.Find("InfoWindow"));
		Assert.Equal(1, caller.shops);

		var noAd = Add<NoADAvailable>("NoAd");
		noAd.GetComponent<Button>().onClick.AddPersistentListener(noAd, "OnClick");
		Tap("NoAd");
		Assert.Equal(InfoWindowsCtrl.noAdInfo, Shown("InfoText"));
		Assert.Equal("OK", Shown("InfoYesText"));
		Assert.Null(GameObject.Find("InfoNo"));
	}

	[Fact]
	public void RewardedVideoPaysTheComponentThatAskedOnceWhenAnAdIsFilled()
	{
		World.Fresh();
		var noAdToWatch = Tween<UITween>("NoAdToWatch");
		var watch = Add<ShopWacthAd>("WatchAd");
		watch.GetComponent<Button>().onClick.AddPersistentListener(watch, "OnWatchVideo");
		UITween.SetTweenHide("NoAdToWatch");
		EngineLoop.Frame();
		int money = Main.Sington().GetUserData().money;
		Assert.Equal(Vector3.one, noAdToWatch.transform.localScale);
		Tap("WatchAd");
		EngineLoop.Run(2f);
		Assert.Equal(money, Main.Sington().GetUserData().money);

		IronSource.FillForTest(true, false);
		EngineLoop.Frame();
		Assert.Equal(Vector3.zero, noAdToWatch.transform.localScale);
		Tap("WatchAd");
		EngineLoop.Run(2f);
		Assert.Equal(money + watch.coinCount, Main.Sington().GetUserData().money);
		Assert.False(SDKManager.Instance().IsRewardAdReady());
	}

	[Fact]
	public void PurchaseStaysUnpaidUntilTheStoreCompletesItAndRestoreAsksTheStore()
	{
		World.Fresh();
		var panel = Add<UnlockModePanel>("BuyFreeMode");
		panel.key = "freemode";
		panel.moneyText = panel.gameObject.AddComponent<Text>();
		panel.rewardEvent = new UnityEngine.Events.UnityEvent();
		int paid = 0;
		panel.rewardEvent.AddListener(() => paid++);
		panel.GetComponent<Button>().onClick.AddPersistentListener(panel, "OnrealMoneyBuy");
		EngineLoop.Frame();
		Tap("BuyFreeMode");
		EngineLoop.Run(1f);
		Assert.Equal(0, paid);
		Unibiller.CompletePurchaseForTest("freemode");
		EventSystem.Tap(panel.gameObject);
		Unibiller.CompletePurchaseForTest("freemode");
		Unibiller.CompletePurchaseForTest("freemode");
		EngineLoop.Run(1f);
		Assert.Equal(1, paid);

		bool restored = false;
		System.Action<bool> onRestored = ok => restored = ok;
		Unibiller.onTransactionsRestored += onRestored;
		Add<RestorePurchaseButton>("Restore").hideButtonOnAndroid = false;
		EngineLoop.Frame();
		Tap("Restore");
		EngineLoop.Frame();
		Unibiller.onTransactionsRestored -= onRestored;
		Assert.True(restored);
	}

	[Fact]
	public void BannerFollowsItsComponentAndRemovedInterstitialsStayOffAfterRestart()
	{
		string dir = World.Fresh();
		var banner = new GameObject("Banner").AddComponent<SDKBannerAdComponent>();
		EngineLoop.Frame();
		Assert.True(IronSourceAdsManagers.IsWantShowShowBanner());
		banner.gameObject.SetActive(false);
		Assert.False(IronSourceAdsManagers.IsWantShowShowBanner());

		var exit = new GameObject("Back").AddComponent<CheckExitGame>();
		exit.exitGamePrefab = new GameObject("ExitDialog");
		IronSource.FillForTest(false, true);
		Input.PressKey(KeyCode.Escape);
		EngineLoop.Frame();
		Assert.False(IronSource.Agent.isInterstitialReady());
		Assert.NotNull(GameObject.Find("ExitGame"));

		SDKManager.Instance().CloseAdMobeInterstitialAllTheTime();
		EngineLoop.Reset(dir);
		Assert.False(SDKManager.Instance().isAdmobInterstitialOpen);
		IronSource.FillForTest(false, true);
		SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
		EngineLoop.Run(1f);
		Assert.True(IronSource.Agent.isInterstitialReady());
	}

	[Fact]
	public void RatePromptComesAfterEnoughLevelsOnceAnsweredAndAlwaysRunsTheCallback()
	{
		World.Fresh();
		int done = 0;
		var rate = RatemeLevelHandler.GetInstance();
		foreach (var level in new[] { "1", "2", "2" }) rate.CompleteLevel(level, () => done++);
		Assert.Equal(3, done);
		Assert.Null(GameObject.Find("MessageTitle"));
		rate.CompleteLevel("3", () => done++);
		Assert.StartsWith("Are you enjoying", Shown("MessageTitle"));
		Assert.Equal(3, done);
		Tap("MessageNo");
		Assert.Equal(4, done);
		Assert.Null(GameObject.Find("MessageTitle"));

		foreach (var level in new[] { "3", "4", "5" }) rate.CompleteLevel(level, () => done++);
		Assert.Null(GameObject.Find("MessageTitle"));
		rate.CompleteLevel("6", () => done++);
		Tap("MessageOk");
		Assert.Equal("Rate", Shown("MessageOkText"));
		Assert.Equal(7, done);
		Tap("MessageOk");
		Assert.Equal(8, done);
		Assert.True(SDKManager.Instance().IsRatemeDisabled());
		foreach (var level in new[] { "7", "8", "9" }) rate.CompleteLevel(level, () => done++);
		Assert.Equal(11, done);
		Assert.Null(GameObject.Find("MessageTitle"));
	}
}
