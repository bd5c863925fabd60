/*
 * Exercises the game's UI layer in a simulated engine. Each test calls World.Fresh, builds
 * GameObjects with components, drives them with EventSystem taps or presses and EngineLoop frames,
 * then asserts on the widget stack, scales, positions and texts of objects looked up by name. The
 * helpers below keep that setup short. Tests read static singletons such as WidgetManager.Instance
 * and SDKManager.Instance(), which is why World.cs turns off parallel test runs.
 */
using milaTor.Widget;
using UITween_OldVersion;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UiFrameworkTests
{
	/// <summary>
	/// Puts a Button on the new object before T, so T finds one on its object when it is added;
	/// only T is returned.
	/// </summary>
	static T Add<T>(string name) where T : Component
	{
		var go = new GameObject(name);
		go.AddComponent<Button>();
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Sets tweenName to the object's name, so one string reaches a tween both through
	/// GameObject.Find and through the static name-keyed tween calls.
	/// </summary>
	static T Tween<T>(string name) where T : UITween
	{
		var t = new GameObject(name).AddComponent<T>();
		t.tweenName = name;
		return t;
	}

	static void Tap(string name)
	{
		// GameObject.Find returns the first active match, so tapped names must be unique. The
		// frame after the tap lets deferred work finish before the caller asserts.
		EventSystem.Tap(GameObject.Find(name));
		EngineLoop.Frame();
	}

	/// <summary>
	/// Throws if no active object has that name or the object has no Text.
	/// </summary>
	static string Shown(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

	[Fact]
	public void WidgetButtonsOpenStackCacheAndClosePanels()
	{
		World.Fresh();
		var coinAdder = Tween<UITween>("CoinAdder");
		Add<WidgetButton>("Shop").widgetData = new WidgetPushData(WidgetName.ShopPanle);
		Add<WidgetButton>("Daily");
		Add<WidgetPopAndCacheButton>("Cache").Reset();
		foreach (var b in Object.FindObjectsOfType<WidgetButton>()) b.Reset();
		// One frame lets the new components start before the first tap.
		EngineLoop.Frame();
		var manager = WidgetManager.Instance;

		// After Shop is pushed and 0.5 s pass, ShopPanle is on top and CoinAdder is at scale zero.
		Tap("Shop");
		EngineLoop.Run(0.5f);
		Assert.True(manager.CheckTopWidget(WidgetName.ShopPanle));
		Assert.Equal(Vector3.zero, coinAdder.transform.localScale);
		// Pushing Daily makes the stack size 2, deactivates the Shop panel beneath it and brings
		// CoinAdder back to scale one.
		Tap("Daily");
		EngineLoop.Run(0.5f);
		Assert.Equal(2, manager.nowStackSize);
		Assert.False(manager.GetWidget(WidgetName.ShopPanle).gameObject.activeSelf);
		Assert.Equal(Vector3.one, coinAdder.transform.localScale);

		// The first Cache tap empties the stack. The second restores both panels in their old
		// order, with Shop at index 1 and Daily on top, after only Tap's single frame.
		Tap("Cache");
		Assert.Equal(0, manager.nowStackSize);
		Tap("Cache");
		Assert.Equal(WidgetName.ShopPanle, manager.GetWidget(1).Id);
		Assert.Equal(WidgetName.DailyPanel, manager.GetTopWidget().Id);

		// A button whose panel is already on top closes it. Daily goes first, then Shop, which
		// also removes the ShopPanle object.
		Tap("Daily");
		Assert.True(manager.CheckTopWidget(WidgetName.ShopPanle));
		Tap("Shop");
		EngineLoop.Run(0.5f);
		Assert.Equal(0, manager.nowStackSize);
		Assert.Null(GameObject.Find("ShopPanle"));
		Assert.Equal(Vector3.one, coinAdder.transform.localScale);
	}

	[Fact]
	public void RelativePressFeedbackScalesItsAnimatedRootFromThatRootsOwnSize()
	{
		World.Fresh();
		// The root starts at scale 2. With isRelative, pressing reaches 2.2 (1.1 times the root's
		// own size) and releasing returns to 2, checked to three decimals.
		var press = Add<ButtonScaleTween_FlyReward>("Gift");
		press.animRoot = new GameObject("GiftRoot").transform;
		press.animRoot.localScale = Vector3.one * 2;
		press.isRelative = true;
		var down = EventSystem.Press(press.gameObject);
		EngineLoop.Run(0.5f);
		Assert.Equal(2.2f, press.animRoot.localScale.x, 3);
		EventSystem.Release(down);
		EngineLoop.Run(0.5f);
		Assert.Equal(2f, press.animRoot.localScale.x, 3);
	}

	[Fact]
	public void AnIconFitterWithoutAnImageIsEnabledWithoutFault()
	{
		World.Fresh();
		// Console output is captured during the fitter's first frame and searched for an exception
		// message after stdout is restored.
		var log = new System.IO.StringWriter();
		var stdout = System.Console.Out;
		System.Console.SetOut(log);
		var fitter = new GameObject("Icon").AddComponent<ImageSpriteSizeSetter>();
		EngineLoop.Frame();
		System.Console.SetOut(stdout);
		Assert.Null(fitter.view);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void NamedTweensShowAndHideEveryObjectOfTheirName()
	{
		World.Fresh();
		var a = Tween<UITween>("Cover");
		var b = Tween<UITween>("Cover");
		// b hides by moving 100 units down, while a has no offset and hides by scale.
		b.hideOffset = new Vector3(0, -100, 0);
		int over = 0;
		a.TweenOverEvent.AddListener(() => over++);
		UITween.SetTweenHide("Cover");
		Assert.Equal(Vector3.zero, a.transform.localScale);
		// Both tweens still advance with timeScale at 0, so these tweens run on unscaled time.
		Time.timeScale = 0f;
		UITween.ShowTween("Cover");
		// At 0.15 s b is partway grown and a's finish event has not fired. By 0.35 s both are
		// complete and the listener has fired once.
		EngineLoop.Run(0.15f);
		Assert.InRange(b.transform.localScale.x, 0.1f, 0.99f);
		Assert.Equal(0, over);
		EngineLoop.Run(0.2f);
		Assert.Equal(Vector3.one, a.transform.localScale);
		Assert.Equal(Vector3.zero, b.transform.localPosition);
		Assert.Equal(1, over);
		// With true, HideTween also deactivates a once hidden, and b ends at its offset. a's
		// finish event fires again, making the count 2.
		UITween.HideTween("Cover", true);
		EngineLoop.Run(0.4f);
		Assert.False(a.gameObject.activeSelf);
		Assert.Equal(new Vector3(0, -100, 0), b.transform.localPosition);
		Assert.Equal(2, over);

		Tween<UITween_Old>("Old");
		UITween_Old.SetTweenHide("Old");
		var trigger = Add<UITBtnTrigger>("Trigger");
		// One tap on the trigger shows tweens of both the UITween_Old and UITween kinds by their
		// names.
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
		var unlock = new GameObject("Unlock").AddComponent<UnlockTypePanel>();
		// The yes button calls GoShop on the unlock panel, which pushes ShopPanle and closes the
		// window.
		InfoWindowsCtrl.AddInfo(unlock.gameObject, "Not enough cash!", "GoShop");
		EngineLoop.Frame();
		Assert.Equal("Not enough cash!", Shown("InfoText"));
		Tap("InfoYes");
		Assert.True(WidgetManager.Instance.CheckTopWidget(WidgetName.ShopPanle));
		Assert.Null(GameObject.Find("InfoWindow"));
		WidgetManager.Instance.Pop();
		// The No button closes the window without pushing any panel.
		InfoWindowsCtrl.AddInfo(unlock.gameObject, "Not enough cash!", "GoShop", false);
		Tap("InfoNo");
		Assert.Null(GameObject.Find("InfoWindow"));
		Assert.Equal(0, WidgetManager.Instance.nowStackSize);

		// The no-ad notice shows noAdInfo with a single OK button and no No button.
		var noAd = Add<NoADAvailable>("NoAd");
		noAd.GetComponent<Button>().onClick.AddPersistentListener(noAd, "OnClick");
		Tap("NoAd");
		Assert.Equal(InfoWindowsCtrl.noAdInfo, Shown("InfoText"));
		Assert.Equal("OK", Shown("InfoYesText"));
		Assert.Null(GameObject.Find("InfoNo"));
	}

	[Fact]
	public void RewardedVideoPaysTheButtonThatAskedOnceWhenAnAdIsFilled()
	{
		World.Fresh();
		// The object stays inactive until every field and listener is set, so activation sees a
		// fully wired button.
		var go = new GameObject("SkipLevel");
		go.SetActive(false);
		go.AddComponent<Button>();
		var button = go.AddComponent<RewardWatchAdButton>();
		button.hasAdShow = new GameObject("Video");
		button.noAdShow = new GameObject("NoVideo");
		go.GetComponent<Button>().onClick.AddPersistentListener(button, "OnClickWatchVideo");
		int paid = 0;
		button.availableActionButton = b => SDKManager.Instance().WatchRewardAd(b);
		button.finishWatchAdAction = () => paid++;
		go.SetActive(true);
		EngineLoop.Frame();
		// With no ad filled, the Video object is hidden and a tap shows the no-ad notice.
		Assert.Null(GameObject.Find("Video"));
		Tap("SkipLevel");
		Assert.Equal(InfoWindowsCtrl.noAdInfo, Shown("InfoText"));

		// In these tests the first flag fills a rewarded ad and the second fills an interstitial.
		IronSource.FillForTest(true, false);
		EngineLoop.Frame();
		Assert.Null(GameObject.Find("NoVideo"));
		Tap("SkipLevel");
		EngineLoop.Run(2f);
		// The button is paid exactly once, and the ad is used up.
		Assert.Equal(1, paid);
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
		// Of the three completions, only the one that follows the tap's purchase pays, so the
		// count ends at 1.
		Unibiller.CompletePurchaseForTest("freemode");
		EventSystem.Tap(panel.gameObject);
		Unibiller.CompletePurchaseForTest("freemode");
		Unibiller.CompletePurchaseForTest("freemode");
		EngineLoop.Run(1f);
		Assert.Equal(1, paid);

		bool restored = false;
		System.Action<bool> onRestored = ok => restored = ok;
		// The handler is removed afterwards because the event is static and would outlive this
		// test.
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
		// dir is kept so the later EngineLoop.Reset(dir) restarts with the same saved preferences.
		string dir = World.Fresh();
		var banner = new GameObject("Banner").AddComponent<SDKBannerAdComponent>();
		EngineLoop.Frame();
		Assert.True(IronSourceAdsManagers.IsWantShowShowBanner());
		banner.gameObject.SetActive(false);
		Assert.False(IronSourceAdsManagers.IsWantShowShowBanner());

		var exit = new GameObject("Back").AddComponent<CheckExitGame>();
		exit.exitGamePrefab = new GameObject("ExitDialog");
		IronSource.FillForTest(false, true);
		// Escape with an interstitial filled uses up that ad and brings up ExitGame.
		Input.PressKey(KeyCode.Escape);
		EngineLoop.Frame();
		Assert.False(IronSource.Agent.isInterstitialReady());
		Assert.NotNull(GameObject.Find("ExitGame"));

		// After the restart the interstitial stays switched off, and a request leaves the filled
		// ad unshown.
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
		// Levels 1, 2 and 2 run the callback at once. Level 3 shows the prompt and holds its
		// callback until the prompt is answered.
		foreach (var level in new[] { "1", "2", "2" }) rate.CompleteLevel(level, () => done++);
		Assert.Equal(3, done);
		Assert.Null(GameObject.Find("MessageTitle"));
		rate.CompleteLevel("3", () => done++);
		Assert.StartsWith("Are you enjoying", Shown("MessageTitle"));
		Assert.Equal(3, done);
		// No closes the prompt and runs the held callback. The prompt then skips 3, 4 and 5 and
		// returns at 6.
		Tap("MessageNo");
		Assert.Equal(4, done);
		Assert.Null(GameObject.Find("MessageTitle"));

		foreach (var level in new[] { "3", "4", "5" }) rate.CompleteLevel(level, () => done++);
		Assert.Null(GameObject.Find("MessageTitle"));
		rate.CompleteLevel("6", () => done++);
		// The first Ok turns the button to Rate and runs the callback. The second Ok runs it again
		// and disables the prompt, so later levels only run callbacks.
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
