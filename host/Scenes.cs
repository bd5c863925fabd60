// The scenes the code loads, each built with only the objects its scripts need (Unity's scenes are not here).
using System.Text;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register()
	{
		EngineLoop.RegisterScene("Cover", Cover);
		EngineLoop.RegisterScene("Loading", Loading);
		EngineLoop.RegisterScene("Help", Help);
		EngineLoop.RegisterScene("TwoCityScene", TwoCityScene);
		EngineLoop.RegisterScene("ingame", Ingame);
		foreach (string map in new[] { "scene1", "scene2" }) EngineLoop.RegisterScene(map, () => Map(map));
	}

	/// <summary>The main menu: mode buttons, settings with music and sound, the unlock panels of the locked modes.</summary>
	static void Cover()
	{
		var root = new GameObject("Cover");
		var cover = root.AddComponent<Cover>();
		Tween(root, "Cover");
		var modes = Child("ModeButtons", root);
		Tween(modes, "ShowModeButton");
		Btn("ProModeButton", modes, cover, "OnProMode", "Pro Mode");
		var free = Btn("FreeModeButton", modes, cover, "FreshStarNumber", "Free Run Mode");
		free.onClick.AddPersistentListener(cover, "OnFreeMode");
		cover.LockFreemodeImage = Child("FreeModeLock", free.gameObject);
		cover.nomalFreemodeImage = Child("FreeModeNormal", free.gameObject);
		var level = Btn("LevelModeButton", modes, cover, "FreshStarNumber", "Level Mode");
		level.onClick.AddPersistentListener(cover, "OnlevelMode");
		cover.LockLevelmodeImage = Child("LevelModeLock", level.gameObject);
		cover.nomallevelmodeImage = Child("LevelModeNormal", level.gameObject);
		Btn("SettingButton", root, cover, "OnSetting", "Settings");
		Btn("HelpButton", root, cover, "OnHelp", "Help");
		Btn("InfoButton", root, cover, "OpenInfo", "Info");

		var setting = Panel("Setting", root);
		cover.music = Tog("MusicToggle", setting, cover, "OnMusic");
		cover.sound = Tog("SoundToggle", setting, cover, "OnSound");
		Btn("CloseSettingButton", setting, cover, "OnCloseSetting", "Close");

		var freePanel = Panel("FreeModePanel", root);
		cover.nowStar = Label("NowStar", freePanel);
		cover.destStar = Label("DestStar", freePanel);
		cover.UnlockMoney = Label("UnlockMoney", Btn("CashBuyButton", freePanel, cover, "OnCashBuy").gameObject);
		cover.freeModeFriceText = Label("FreeModePrice", Btn("RealMoneyBuyButton", freePanel, cover, "OnRealMoneyBuy").gameObject);
		Btn("CloseFreePanelButton", freePanel, cover, "HideFreePanel", "Close");

		var levelPanel = Panel("LevelModePanel", root);
		cover.nowStar2 = Label("NowStar2", levelPanel);
		cover.destStar2 = Label("DestStar2", levelPanel);
		cover.destStar3 = Label("DestStar3", levelPanel);
		Btn("CloseLevelPanelButton", levelPanel, cover, "HideLevelPanel", "Close");
		foreach (var p in new[] { setting, freePanel, levelPanel }) p.SetActive(false);
		CoverFlow(root, cover);
		TopBar(root);
	}

	/// <summary>The menu's top bar (dialog, shop, news and remove-ads buttons), the special offer with its unlock panel, the
	/// level mode's unlock for money and the first-purchase keeper.</summary>
	static void TopBar(GameObject root)
	{
		new GameObject("FirstPurchaseSingleton").AddComponent<FirstPurchaseSingleton>();
		var bar = Child("TopBar", root);
		bar.SetActive(false); // TopBarW wires its buttons in Awake, so they are set first
		var top = bar.AddComponent<TopBarW>();
		Button Plain(string name, GameObject parent, string label)
		{
			var b = Child(name, parent).AddComponent<Button>();
			Label(name + "Text", b.gameObject, label);
			return b;
		}
		ThreeStateButton State(string name, string label) { return Plain(name, bar, label).gameObject.AddComponent<ThreeStateButton>(); }
		top.dailyButton = State("DailyButton", "Daily");
		top.photosButton = State("PhotoButton", "Photos");
		top.firstPuechaseButton = State("FirstPurchaseButton", "First Purchase");
		top.newsButton = State("NewsButton", "News");
		top.cashButton = Plain("CashButton", bar, "Coins");
		Tween(Child("CoinAdder", top.cashButton.gameObject), "CoinAdder");
		top.golaButton = Plain("GoldButton", bar, "Gold");
		Tween(Child("GoldAdder", top.golaButton.gameObject), "GoldAdder");
		Btn("TopBackButton", bar, top, "OnBack", "Back");
		bar.AddComponent<FirstPurchaseCheckButton>().target = top.firstPuechaseButton.gameObject;
		var removeAd = Child("RemoveAdButton", bar);
		removeAd.AddComponent<Image>();
		removeAd.AddComponent<ButtonScaleTween_FlyReward>(); // the press, so the release reaches RemoveAdButton
		removeAd.AddComponent<RemoveAdButton>();
		Label("RemoveAdButtonText", removeAd, "Remove Ads");
		bar.SetActive(true);

		var offer = Child("SpecialOffer", root);
		var scroll = offer.AddComponent<SpecialOffserScroll>();
		var entry = Child("SpecialOfferEntry", offer);
		var detect = offer.AddComponent<WidgetConflictDetect>();
		detect.setActiveItems.Add(entry);
		detect.conflictWidgets.AddRange(new[] { WidgetName.ShopPanle, WidgetName.GoldShopPanel, WidgetName.DailyPanel, WidgetName.PhotoPanel, WidgetName.FirstPurchasePanel });
		scroll.specialTimerRoot = Btn("SpecialOfferButton", entry, scroll, "showSpecialOfferItems").gameObject;
		scroll.showingTimeRemains.Add(Label("SpecialOfferShowTime", scroll.specialTimerRoot));
		scroll.waitingTimeRemain = Label("SpecialOfferWaitTime", offer);
		var items = Panel("SpecialOfferItems", offer);
		scroll.specialItemsPanelRoot = items;
		for (int n = 1; n <= 2; n++)
		{
			var layout = new SpecialOffserScroll.ItemsLayout { layoutRoot = Child("OfferLayout" + n, items) };
			layout.oldPriceText = Label("OfferOldPrice" + n, layout.layoutRoot);
			for (int i = 1; i <= n; i++)
			{
				var icon = Child("OfferIcon" + n + i, layout.layoutRoot);
				icon.AddComponent<Image>();
				layout.iconImages.Add(icon.AddComponent<ImageSpriteSizeSetter>());
				layout.itemInfoTexts.Add(Label("OfferText" + n + i, layout.layoutRoot));
			}
			if (n == 2) layout.itemConnectors.Add(Child("OfferPlus", layout.layoutRoot));
			scroll.layouts.Add(layout);
		}
		scroll.unlockPanel = Object.Instantiate(Resources.Load<GameObject>("UIPrefab/UnlockTypePanel"), items.transform).GetComponent<UnlockTypePanel>();
		scroll.unlockPanel.name = "UnlockTypePanel";
		Btn("CloseSpecialOfferButton", items, scroll, "hideSpecialOfferItems", "Close");

		var mode = Child("LevelModeUnlock", root.transform.Find("LevelModePanel").gameObject).AddComponent<UnlockModePanel>();
		mode.key = "LevelModeKey";
		mode.moenyNum = "1.99";
		mode.analyticsKey = "Level Mode";
		mode.useAnalytics = true;
		mode.moneyText = Label("LevelModePrice", Btn("LevelModeBuyButton", mode.gameObject, mode, "OnrealMoneyBuy").gameObject);
		mode.rewardEvent = new UnityEngine.Events.UnityEvent();
		mode.rewardEvent.AddPersistentListener(root.GetComponent<Cover>(), "UnlockLevelMode");
	}

	/// <summary>The loading screen: its progress text and bar while it loads the scene named in Loading.loadName.</summary>
	static void Loading()
	{
		var loading = new GameObject("Loading").AddComponent<Loading>();
		loading.LoadingText = Label("LoadingText", loading.gameObject);
		loading.LoadingImage = Child("LoadingBar", loading.gameObject).AddComponent<Image>();
		LoadingFlow(loading);
	}

	/// <summary>A city map, loaded additively under the menu and the game: its root SceneItem, traffic (off until the map starts it) and light.</summary>
	static void Map(string name)
	{
		var root = new GameObject(name);
		var item = root.AddComponent<SceneItem>();
		item.sceneName = name;
		item.traffic = Child("Traffic", root).AddComponent<EasyTrafficSystem>();
		item.traffic.enabled = false;
		item.directLight = Child("Directional Light", root).AddComponent<Light>().transform;
		root.AddComponent<CityScene>().sceneName = name;
	}

	/// <summary>Cover's scene flow: menu music, the exit dialog on Escape, the back button that closes the menu's
	/// panels (hidden while none is open), the free-mode tip and the lock labels.</summary>
	static void CoverFlow(GameObject root, Cover cover)
	{
		root.AddComponent<BGMStayCtrl>();
		ExitCheck(root);
		cover.freeTipsPrefabs = Resources.Load<GameObject>("freetips");
		Label("FreeModeLockText", cover.LockFreemodeImage, "Locked");
		Label("LevelModeLockText", cover.LockLevelmodeImage, "Locked");
		var back = Child("BackButton", root).AddComponent<Button>();
		var mainBack = back.gameObject.AddComponent<MainBackButton>();
		mainBack.backButton = back;
		mainBack.backSceneName = "";
		mainBack.checkifNeedItem = true;
	}

	/// <summary>The loading screen counts its progress over two seconds, then fades into the scene (FadeEffect).</summary>
	static void LoadingFlow(Loading loading)
	{
		loading.isAsync = false;
		loading.keepTime = 2f;
		var animate = loading.gameObject.AddComponent<LoadingAnimate>();
		animate.loading = loading;
		animate.car = Child("LoadingCar", loading.gameObject).AddComponent<RectTransform>();
		ExitCheck(loading.gameObject);
	}

	/// <summary>The help page: its tween plays in as it opens; Back to the menu, Play on to level selection.</summary>
	static void Help()
	{
		var root = new GameObject("Help");
		root.AddComponent<BGMStayCtrl>();
		ExitCheck(root);
		var page = Child("HelpPage", root);
		Tween(page, "Help");
		page.transform.localScale = Vector3.zero;
		Label("HelpText", page, "How to play");
		var help = root.AddComponent<HelpCtrl>();
		Btn("BackButton", page, help, "OnBack", "Back");
		Btn("PlayButton", page, help, "OnPlay", "Play");
	}

	/// <summary>The second city map, added once a run beside the player's map by CityScene; it stays across loads.</summary>
	static void TwoCityScene()
	{
		var city = new GameObject("TwoCityScene").AddComponent<CityScene>();
		city.sceneName = "TwoCityScene";
		city.dontDestoy = true;
	}

	/// <summary>Escape shows the exit dialog (Resources/ExitGame) in this scene.</summary>
	static void ExitCheck(GameObject go)
	{
		go.AddComponent<CheckExitGame>().exitGamePrefab = Resources.Load<GameObject>("ExitGame");
	}

	/// <summary>The driving session (CarParkGameRule) on top of the city map it loads: follow camera, mission arrow,
	/// minimaps, route guidance, the screen (CarParkUICtrl with its time, lines, panels and buttons) and the on-screen
	/// pedals and wheel under controlRoot. The level and the bus come from Resources when the session starts.</summary>
	static void Ingame()
	{
		var ruleObject = new GameObject("GameRule");
		ruleObject.SetActive(false);
		var rule = ruleObject.AddComponent<CarParkGameRule>();
		rule.cameraList = new[] { "CarBack", "FristCamera", "CarTop" };
		rule.MusicList = rule.MusicList_FreeMode = rule.MusicList_LevelMode = new[] { "Track1", "Track2" };
		rule.ingameMission = new GameObject("InGameMission").AddComponent<InGameMission>();
		new GameObject("BusStations").AddComponent<SetBus>();
		var navigation = new GameObject("TrafficNavigation").AddComponent<TrafficNavigation>();
		navigation.worldNavigationPathConfigure = new TrafficWorldNavigationItems();
		navigation.mapNavigationPathConfigure = new TrafficMapNavigationItems();

		var cam = new GameObject("FollowCamera");
		cam.AddComponent<Camera>();
		rule.followCamera = cam.AddComponent<SmoothFollow>();
		var views = new System.Collections.Generic.List<SmoothFollowData>();
		foreach (string view in new[] { "CarBack", "FristCamera", "CarTop", "CarBack2", "GetOnBus", "WorkView", "CameraSui" })
			views.Add(new SmoothFollowData { name = view });
		rule.followCamera.followDatas = views.ToArray();
		rule.followCamera.nowFollowData = views[0];
		rule.arrow = new GameObject("MissionArrow").AddComponent<MissionArrow>();
		rule.arrow.arrowMat = new Material((Shader)null);
		rule.arrow.target = Child("ArrowAnchor", cam).transform;

		var ui = new GameObject("UI");
		ui.AddComponent<Canvas>();
		var ctrl = rule.uiCtrl = ui.AddComponent<CarParkUICtrl>();
		ctrl.missionUiControl = Child("MissionPanel", ui).AddComponent<MissionUiControl>();
		rule.minimap = MiniMapOf("MiniMap", ui, false);
		MiniMapOf("DrivingViewMap", ui, true);
		ctrl.timeRoot = Child("TimeRoot", ui);
		ctrl.gameTime = Label("GameTime", ctrl.timeRoot);
		ctrl.bestTime = Label("BestTime", ctrl.timeRoot);
		for (int i = 1; i <= 3; i++) Tween(Child("BestStar" + i, ctrl.timeRoot), "BestStar" + i);
		ctrl.infoText = Label("InfoText", ui);
		ctrl.missionInfoText = Label("MissionInfoText", ui);
		ctrl.rewardText = Label("RewardText", ui);
		Tween(Child("UIBusInfo", ui), "UIBusInfo");

		var hud = Child("HUD", ui);
		ctrl.engineStarHideItem.Add(hud);
		Btn("PauseButton", hud, rule, "ShowPause", "Pause");
		Btn("CameraButton", hud, rule, "CameraNextChange", "Camera");
		Btn("ResetPositionButton", hud, rule, "OnResetPosition", "Reset Position");
		ctrl.enginStarButton = Btn("EngineStartButton", ui, rule, "EngineClicked", "Start Engine").gameObject;
		ctrl.enginStarButton.SetActive(false);
		rule.engineTween = Child("EnginStart", ui).AddComponent<UITween>();
		rule.engineTween.tweenName = "EnginStart";
		rule.engineTween.showTime = 1f;
		ctrl.openDoorButton = Btn("OpenDoorButton", ui, rule, "OpenDoor", "Open Door").gameObject;
		ctrl.closeDoorButton = Btn("CloseDoorButton", ui, rule, "CloseDoor", "Close Door").gameObject;
		ctrl.skipWalkingAnimationButton = Btn("SkipWalkButton", ui, rule, "SkipWalk", "Skip");

		rule.controlRoot = Child("Controls", ui);
		rule.controlRoot.AddComponent<CnControls.DpadInputHelper>();
		foreach (var (name, axis, value) in new[] { ("Gas", "Vertical", 1f), ("Brake", "Vertical", -1f), ("Left", "Horizontal", -1f), ("Right", "Horizontal", 1f) })
		{
			var pedal = Child(name, rule.controlRoot).AddComponent<CnControls.DpadAxis>();
			pedal.AxisName = axis;
			pedal.AxisMultiplier = value;
		}

		ctrl.pausePanel = Child("PausePanel", ui);
		Btn("ResumeButton", ctrl.pausePanel, rule, "HidePause", "Resume");
		SessionExits(ctrl.pausePanel, rule, "Pause");
		ctrl.failPanel = Child("FailPanel", ui);
		Label("FailTitle", ctrl.failPanel, "Level Failed");
		SessionExits(ctrl.failPanel, rule, "Fail");
		ctrl.winPanel = Child("WinPanel", ui);
		Label("WinTitle", ctrl.winPanel, "Level Complete");
		for (int i = 1; i <= 3; i++) Tween(Child("Star" + i, ctrl.winPanel), "Star" + i);
		var winInfo = Child("WinInfo", ctrl.winPanel);
		Tween(winInfo, "winOver");
		ctrl.starMoney = Label("StarMoney", winInfo);
		ctrl.starInfo = Label("StarInfo", winInfo);
		ctrl.timeMoney = Label("TimeMoney", winInfo);
		ctrl.timeInfo = Label("TimeInfo", winInfo);
		ctrl.peopleMoney = Label("PeopleMoney", winInfo);
		ctrl.goodMoney = Label("GoodMoney", winInfo);
		ctrl.goodInfo = Label("GoodInfo", winInfo);
		ctrl.totalMoney = Label("TotalMoney", winInfo);
		rule.RewordText = Label("RewardTextAnimation", winInfo);
		Tween(rule.RewordText.gameObject, "RewardTextAnimation");
		rule.RewordText.gameObject.SetActive(false);
		var winButtons = Child("WinButtons", ctrl.winPanel);
		Tween(winButtons, "winOverButton");
		Btn("NextLevelButton", winButtons, rule, "OnNextLevel", "Next");
		var video = Child("VideoRewardButton", winButtons);
		rule.additionRewardButton = video.AddComponent<RewardWatchAdButton>();
		video.AddComponent<Button>().onClick.AddPersistentListener(rule.additionRewardButton, "OnClickWatchVideo");
		rule.additionRewardButton.adStateAvailableText = Label("VideoRewardText", video, "Watch a video: more coins");
		rule.additionRewardButton.adStateNoAvailableText = Label("NoVideoRewardText", video, "No video now");
		SessionExits(winButtons, rule, "Win");
		ctrl.resultPanel = Child("ResultPanel", ui);
		ctrl.rewardmoney = Label("ResultMoney", ctrl.resultPanel);
		SessionExits(ctrl.resultPanel, rule, "Result");

		rule.blackPanel = Child("BlackPanel", ui).AddComponent<Image>();
		ruleObject.SetActive(true);
	}

	/// <summary>A panel's way out of the session: again, the menu and level select.</summary>
	static void SessionExits(GameObject panel, CarParkGameRule rule, string prefix)
	{
		Btn(prefix + "ResetButton", panel, rule, "OnReset", "Restart");
		Btn(prefix + "MenuButton", panel, rule, "OnMenu", "Menu");
		Btn(prefix + "LevelSelectButton", panel, rule, "OnLevelSelect", "Levels");
	}

	static MiniMap MiniMapOf(string name, GameObject parent, bool drivingView)
	{
		var go = Child(name, parent);
		go.SetActive(false);
		var map = go.AddComponent<MiniMap>();
		map.isDrivingViewMap = drivingView;
		map.mapContent = Child("MapContent", go).AddComponent<RectTransform>();
		go.SetActive(true);
		return map;
	}

	static GameObject Child(string name, GameObject parent)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static void Tween(GameObject go, string name) { go.AddComponent<UITween>().tweenName = name; }

	/// <summary>A panel shown by its UITween of the same name; the caller hides it once built, as the scene starts it.</summary>
	static GameObject Panel(string name, GameObject parent)
	{
		var go = Child(name, parent);
		Tween(go, name);
		return go;
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		var t = Child(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static Button Btn(string name, GameObject parent, Object target, string method, string label = null)
	{
		var b = Child(name, parent).AddComponent<Button>();
		b.onClick.AddPersistentListener(target, method);
		if (label != null) Label(name + "Text", b.gameObject, label);
		return b;
	}

	static Toggle Tog(string name, GameObject parent, Object target, string method)
	{
		var t = Child(name, parent).AddComponent<Toggle>();
		t.onValueChanged.AddPersistentListener(target, method);
		return t;
	}

	/// <summary>The loaded scene's name, every active Text as "name: text" and every active Toggle as "name: on" or "off".</summary>
	public static string Screen()
	{
		var sb = new StringBuilder();
		string name = Application.loadedLevelName;
		sb.AppendLine("scene: " + name + (EngineLoop.HasScene(name) ? "" : " (empty: no builder for this scene)"));
		foreach (var t in Object.FindObjectsOfType<UnityEngine.UI.Text>())
			sb.AppendLine(t.name + ": " + t.text);
		foreach (var t in Object.FindObjectsOfType<Toggle>())
			sb.AppendLine(t.name + ": " + (t.isOn ? "on" : "off"));
		return sb.ToString();
	}
}
