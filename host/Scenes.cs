// The scenes the code loads, each built with only the objects its scripts need (Unity's scenes are not here).
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FluffyUnderware.Curvy;
using milaTor.Widget;
using FluffyUnderware.Curvy;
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
		EngineLoop.RegisterScene("LevelSelect", LevelSelect);
		EngineLoop.RegisterScene("Garage", Garage);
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
		MapPicker(root, cover);
		TopBar(root);
		FlyReward(root);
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
		top.outletsButton = State("OutletsButton", "Outlets");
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
		DesignerTools(root);
		MapLooks(root, item);
		SplineTools(root);
		Tunnel(root);
		Roads(root);
	}

	/// <summary>A tunnel over the road ahead of the start (z 12 to 20): the bus inside sees the session's tunnel view and no snow.</summary>
	static void Tunnel(GameObject root)
	{
		var tunnel = Child("Tunnel", root);
		tunnel.transform.position = new Vector3(0, 0, 16);
		var box = tunnel.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(8, 6, 8);
		tunnel.AddComponent<BusEnter>().changecamera = true;
	}

	/// <summary>The menu's flying gift: every interval it flies along one of its paths with the gift music; a tap opens its
	/// dialog, whose Watch button plays a video for the reward (a life) and whose OK, No and close buttons close it.</summary>
	static void FlyReward(GameObject root)
	{
		var control = Child("FlyRewardControl", root).AddComponent<FlyRewardControl>();
		foreach (var y in new[] { 500f, 200f })
		{
			var path = Child("GiftPath" + y, control.gameObject).AddComponent<CurvySpline>();
			foreach (var x in new[] { -100f, 640f, 1380f }) Child("CP" + x, path.gameObject).AddComponent<CurvySplineSegment>().transform.localPosition = new Vector3(x, y + (x == 640f ? 100f : 0f), 0);
			control.pathList.Add(path);
		}
		control.flyingGift = Child("FlyingGift", control.gameObject);
		control.flyingGift.AddComponent<FlyRewards>();
		control.flyingGift.AddComponent<ButtonScaleTween_FlyReward>();
		control.flyingGift.AddComponent<Button>().onClick.AddPersistentListener(control, "OnClickGift");
		var fly = control.flyingGift.AddComponent<FlyFollowSpline>();
		fly.Speed = 300;
		fly.overEvents.AddPersistentListener(control, "ShowOver");
		control.watchAdSucceedEvents.AddPersistentListener(PPAdder.GetSington(), "AddPlayerLife", 1);

		var panel = Child("DialogPanel_FlyReward", root);
		Tween(panel, "DialogPanel");
		var dialog = control.dialogPanel_FlyReward = panel.AddComponent<DialogPanel_FlyReward>();
		dialog.title = Label("GiftTitle", panel);
		dialog.info = Label("GiftInfo", panel);
		dialog.ok = Btn("GiftOKButton", panel, dialog, "OnOK", "OK").gameObject;
		dialog.yes = Child("GiftWatchButton", panel);
		var watch = dialog.yes.AddComponent<RewardWatchAdButton>();
		dialog.yes.AddComponent<Button>().onClick.AddPersistentListener(watch, "OnClickWatchVideo");
		Label("GiftWatchButtonText", dialog.yes, "Watch");
		watch.showNoVailableAdDialog = false;
		watch.availableActionButton = b => SDKManager.Instance().WatchRewardAd(b);
		watch.finishWatchAdAction = dialog.OnWatchAdSucceed;
		watch.noAvailableAction = dialog.OnNoAD;
		dialog.no = Btn("GiftNoButton", panel, dialog, "OnNo", "No").gameObject;
		dialog.closeButton = Btn("GiftCloseButton", panel, dialog, "OnNo").gameObject;
		panel.SetActive(false);
	}

	/// <summary>The designer's spline tools, in a corner of the city map: mesh makers on their splines ("menu NAME UpdateMesh"),
	/// an item and a plane that follow splines, and a road spline the raycast tool drops onto the ground below.</summary>
	static void SplineTools(GameObject root)
	{
		var tools = Child("SplineTools", root);
		tools.transform.localPosition = new Vector3(1000, 0, 1000);
		var ground = Child("ToolGround", tools).AddComponent<BoxCollider>();
		ground.center = new Vector3(0, -0.5f, 0);
		ground.size = new Vector3(300, 1, 300);
		CurvySpline Spline(string name, bool closed, params float[] xyz)
		{
			var s = Child(name, tools).AddComponent<CurvySpline>();
			s.Closed = closed;
			for (int i = 0; i < xyz.Length; i += 3)
				Child("CP" + i / 3, s.gameObject).AddComponent<CurvySplineSegment>().transform.localPosition = new Vector3(xyz[i], xyz[i + 1], xyz[i + 2]);
			return s;
		}
		T Maker<T>(string name, CurvySpline spline) where T : CurvySplineMeshMaker
		{
			var m = Child(name, tools).AddComponent<T>();
			m.targetMeshFilter = m.gameObject.AddComponent<MeshFilter>();
			m.targetCurvySpline = spline;
			return m;
		}
		var road = Spline("ToolRoadSpline", false, 0, 0, 0, 30, 0, 0, 60, 0, 30, 60, 0, 60);
		road.transform.localPosition = new Vector3(0, 5, 0);
		var drop = road.gameObject.AddComponent<SetCuryPosition>();
		drop.laymask = 1;
		drop.add = 0.1f;
		var tunnel = Maker<CurvySplineRectangleMaker>("TunnelMaker", road);
		tunnel.rectangeSize = new Vector2(8, 5);
		tunnel.hollowShapePercent = new Vector2(0.8f, 0.8f);
		tunnel.hollowShapeCapFlag = true;
		tunnel.mirrorDirection = CurvySplineRectangleMaker.MirrorDirection.Vertical;
		Maker<CurvySplineRoadMaker>("RoadMaker", road);
		Maker<CurvySplinePlaneMaker>("PlaneMaker", Spline("ToolParkOutline", true, -20, 0, -20, -40, 0, -20, -40, 0, -40, -20, 0, -40));
		Maker<CurvySplineSectionAssetMaker>("SectionMaker", Spline("ToolCurbSection", false, 0, 0, 0, 0.5f, 0.2f, 0, 1, 0.2f, 0));
		var itemObject = Child("SplineItem", tools);
		itemObject.SetActive(false); // its OnEnable starts it, so the scene's values come first
		var item = itemObject.AddComponent<ItemFollowSpline>();
		item.Spline = Spline("ToolLoopSpline", true, 0, 1, -60, 20, 1, -80, 0, 1, -100, -20, 1, -80);
		item.Clamping = CurvyClamping.Loop;
		item.Speed = 10;
		itemObject.SetActive(true);
		var plane = Child("FlyItem", tools).AddComponent<FlyFollowSpline>();
		plane.Spline = Spline("ToolFlightSpline", false, -100, 30, 0, 0, 40, 50, 100, 30, 0);
		plane.Speed = 20;
		plane.UpdateIn = CurvyUpdateMethod.FixedUpdate;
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

	/// <summary>
	/// The map's road network as the scene kept it: four junctions on a square, each side a two-way road (one Curvy
	/// spline a way, its end points naming their junction) but the last, one way into the first junction, the route items the navigation draws with, and the
	/// designer's network steps run in order.
	/// </summary>
	static void Roads(GameObject map)
	{
		var navigation = Child("TrafficNavigation", map).AddComponent<TrafficNavigation>();
		navigation.roadParent = Child("Roads", navigation.gameObject).transform;
		navigation.crossParent = Child("Crosses", navigation.gameObject).transform;
		var item = Child("RouteItem", navigation.gameObject);
		item.SetActive(false);
		navigation.worldNavigationPathConfigure = new TrafficWorldNavigationItems { itemPrefab = item, itemParent = Child("Route", navigation.gameObject).transform, lengthUnit = 5 };
		var mapItem = Child("MapRouteItem", navigation.gameObject);
		mapItem.AddComponent<Image>();
		mapItem.SetActive(false);
		navigation.mapNavigationPathConfigure = new TrafficMapNavigationItems { itemPrefab = mapItem, lengthUnit = 5 };
		var corners = new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 200), new Vector3(200, 0, 200), new Vector3(200, 0, 0) };
		var crosses = new TrafficCross[corners.Length];
		for (int i = 0; i < corners.Length; i++)
		{
			crosses[i] = Child("Cross" + i, navigation.crossParent.gameObject).AddComponent<TrafficCross>();
			crosses[i].transform.position = corners[i];
		}
		for (int i = 0; i < corners.Length; i++)
		{
			int j = (i + 1) % corners.Length;
			var there = Road(navigation, crosses[i], crosses[j]);
			var atFrom = new TrafficCross.RoadDirection { allPoints = { there[0] } };
			var atTo = new TrafficCross.RoadDirection { allPoints = { there[1] } };
			if (j != 0)
			{
				var back = Road(navigation, crosses[j], crosses[i]);
				atFrom.allPoints.Add(back[1]);
				atTo.allPoints.Add(back[0]);
			}
			crosses[i].directions.Add(atFrom);
			crosses[j].directions.Add(atTo);
		}
		navigation.GetRoadsAndCross();
		navigation.InitTraffic();
		navigation.CaculateCrossPathList();
	}

	/// <summary>A one-way road from one junction to the next on the right-hand lane, bowed out of the square in the middle; returns its start and end point.</summary>
	static TrafficCrossPointInfo[] Road(TrafficNavigation navigation, TrafficCross from, TrafficCross to)
	{
		var road = Child("Road", navigation.roadParent.gameObject).AddComponent<CurvySpline>();
		Vector3 a = from.transform.position, b = to.transform.position, forward = (b - a).normalized;
		Vector3 lane = Vector3.Cross(Vector3.up, forward) * navigation.singleLaneWidth / 2;
		var points = new TrafficCrossPointInfo[2];
		for (int k = 0; k < 3; k++)
		{
			var point = Child("CP" + k, road.gameObject);
			point.transform.position = Vector3.Lerp(a + forward * 15, b - forward * 15, k / 2f) + lane;
			if (k == 1) point.transform.position += ((a + b) / 2 - new Vector3(100, 0, 100)).normalized * 30;
			point.transform.rotation = Quaternion.LookRotation(forward);
			point.AddComponent<CurvySplineSegment>();
			if (k % 2 == 1) continue;
			points[k / 2] = point.AddComponent<TrafficCrossPointInfo>();
			points[k / 2].targetTrafficCross = k == 0 ? from : to;
		}
		return points;
	}

	/// <summary>The driving session (CarParkGameRule) on top of the city map it loads: follow camera, mission arrow,
	/// minimaps, the screen (CarParkUICtrl with its time, lines, panels and buttons) and the on-screen
	/// pedals and wheel under controlRoot. The level and the bus come from Resources when the session starts.</summary>
	static void Ingame()
	{
		// Started on its own rather than from the menu (which leaves the player's map loaded and kept), the session finds
		// the map, with its road network, already there as the menu would have left it.
		if (MultiSceneManage.GetSingle().nowScene == null) Map(Main.Sington().GetUserData().nowScene);
		var ruleObject = new GameObject("GameRule");
		ruleObject.SetActive(false);
		var rule = ruleObject.AddComponent<CarParkGameRule>();
		rule.cameraList = new[] { "CarBack", "FristCamera", "CarTop" };
		rule.MusicList = rule.MusicList_FreeMode = rule.MusicList_LevelMode = new[] { "Track1", "Track2" };
		rule.ingameMission = new GameObject("InGameMission").AddComponent<InGameMission>();
		new GameObject("BusStations").AddComponent<SetBus>();
		Passengers();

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
		MapChanger(ctrl.missionUiControl, rule.minimap);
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
		SkipLevel(ctrl.failPanel);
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
		video.SetActive(false);
		rule.additionRewardButton = video.AddComponent<RewardWatchAdButton>();
		video.AddComponent<Button>().onClick.AddPersistentListener(rule.additionRewardButton, "OnClickWatchVideo");
		rule.additionRewardButton.adStateAvailableText = Label("VideoRewardText", video, "Watch a video: more coins");
		rule.additionRewardButton.adStateNoAvailableText = Label("NoVideoRewardText", video, "No video now");
		video.SetActive(true);
		SessionExits(winButtons, rule, "Win");
		ctrl.resultPanel = Child("ResultPanel", ui);
		ctrl.rewardmoney = Label("ResultMoney", ctrl.resultPanel);
		SessionExits(ctrl.resultPanel, rule, "Result");

		var modeUI = ui.AddComponent<FreeModeUI>();
		modeUI.freeModeUI = new[] { Btn("FreeExitButton", hud, rule, "OnExit", "Finish").gameObject };
		modeUI.nomalModeUI = new GameObject[0];
		rule.blackPanel = Child("BlackPanel", ui).AddComponent<Image>();
		SessionAround(rule, hud, cam);
		ruleObject.SetActive(true);
	}

	/// <summary>The session's passengers: BusContainer hands the stops the people prefab loader (peoplePrefabLoader from
	/// Resources), whose passenger prefabs the stops spawn at their waiting spots.</summary>
	static void Passengers()
	{
		new GameObject("BusContainer").AddComponent<BusContainer>().peoplePrefabLoader = PeoplePrefabLoader.GetSington();
	}

	/// <summary>A panel's way out of the session: again, the menu and level select.</summary>
	static void SessionExits(GameObject panel, CarParkGameRule rule, string prefix)
	{
		Btn(prefix + "ResetButton", panel, rule, "OnReset", "Restart");
		Btn(prefix + "MenuButton", panel, rule, "OnMenu", "Menu");
		Btn(prefix + "LevelSelectButton", panel, rule, "OnLevelSelect", "Levels");
	}

	/// <summary>The minimap's picture of the city being driven (ChangeMiniMap): a thumbnail a city map, the one of UserData.nowScene
	/// shown, its offset handed to the minimap.</summary>
	static void MapChanger(MissionUiControl mission, MiniMap minimap)
	{
		var go = Child("MapChanger", minimap.gameObject);
		go.SetActive(false);
		var changer = mission.mapChanger = go.AddComponent<ChangeMiniMap>();
		changer.miniMap = minimap;
		changer.mapParent = minimap.mapContent;
		changer.map = Img("MapPicture", minimap.mapContent.gameObject);
		changer.maps = new Image[2];
		for (int i = 0; i < changer.maps.Length; i++)
		{
			changer.maps[i] = Img("MapThumb" + (i + 1), go);
			changer.maps[i].sprite = Resources.Load<Sprite>("Map/scene" + (i + 1));
			changer.maps[i].rectTransform.sizeDelta = new Vector2(400, 400);
			changer.maps[i].rectTransform.anchoredPosition = new Vector2(i * 500, i * -300);
		}
		go.SetActive(true);
	}

	/// <summary>Around the session: the rear view while reversing (SmoothFollowCarBack) and the back views' angle, the view
	/// buttons, the snow round the camera, the music buttons, the fuel bar with its buy button and the lives bar.</summary>
	static void SessionAround(CarParkGameRule rule, GameObject hud, GameObject cam)
	{
		cam.tag = "MainCamera";
		var follow = rule.followCamera;
		follow.followDatas = follow.followDatas.Concat(new[] { new SmoothFollowData { name = "CarReverse", angle = 180 } }).ToArray();
		cam.AddComponent<CarBackCameraDeal>();
		var back = cam.AddComponent<SmoothFollowCarBack>();
		back.cameraName = "CarReverse";
		back.useCameraList = rule.cameraList;
		var views = Child("CameraButtons", hud);
		rule.uiCtrl.cameraButtons = new[] { "FristCamera", "CarTop", "WorkView", "CarBack" }.Select(view =>
		{
			var b = Btn(view + "Button", views, rule, "ChangeCameraByName");
			b.onClick.persistentCalls[0].argument = b.gameObject;
			var state = b.gameObject.AddComponent<TwoStateButton>();
			state.buttonName = view;
			return state;
		}).ToArray();
		foreach (string handler in new[] { "ChangeBackCameraFar", "ChangeBackCameraNear", "ChangeBackCameraAngle45", "ChangeBackCameraAngle0" })
			Btn("Back" + handler.Substring(16) + "Button", views, rule, handler);
		new GameObject("Snow").AddComponent<ParticleSystem>().gameObject.AddComponent<SnowCtrl>();

		foreach (var (name, step) in new[] { ("MusicNextButton", 1), ("MusicBackButton", -1) })
			Child(name, hud).AddComponent<Button>().onClick.AddPersistentListener(rule, "PlayNextMuisc", step);

		var oil = Child("OilPanel", hud).AddComponent<OiShowlPanel>();
		oil.gameObject.AddComponent<AudioSource>();
		oil.pesentText = Label("OilPercent", oil.gameObject);
		oil.remainText = Label("OilRefillTime", oil.gameObject);
		oil.pesentImage = Child("OilBar", oil.gameObject).AddComponent<Image>();
		oil.oilImageUiTween = oil.pesentImage.gameObject.AddComponent<UITween>();
		oil.oilImageUiTween.tweenName = "OilBar";
		oil.button = Btn("OilBuyButton", oil.gameObject, oil, "OnBuyOil", "Fuel").gameObject;

		PPAdder.GetSington(); // the lives' keeper, made once as the game starts; it writes the saved lives the bar reads
		var life = Child("LifeBar", hud).AddComponent<LifeSlider>();
		life.cells = Enumerable.Range(1, 5).Select(i => Child("Life" + i, life.gameObject).AddComponent<Image>()).ToArray();
		foreach (var cell in life.cells) cell.enabled = false;
		life.timeText = Label("LifeRefillTime", life.gameObject);
		Btn("LifeBuyButton", life.gameObject, life, "OnBuy", "Lives");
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

	/// <summary>The menu's map picker, opened by its Maps button: SceneSelect with one SceneButton tile a map made by
	/// LevelListMaker, the tiles' buy buttons placed at BuyPosition1/2, MapViewInfo, LockMapButton; and the star bars
	/// (SetStarFill) of the mode unlock panels.</summary>
	static void MapPicker(GameObject root, Cover cover)
	{
		foreach (var (now, dest) in new[] { (cover.nowStar, cover.destStar), (cover.nowStar2, cover.destStar2) })
		{
			var fill = Img("StarFill", now.transform.parent.gameObject).gameObject.AddComponent<SetStarFill>();
			fill.CurValueText = now;
			fill.maxValueText = dest;
		}
		var panel = Child("MapSelectPanel", root);
		panel.SetActive(false);
		var open = Child("MapButton", root).AddComponent<Button>();
		open.onClick.AddPersistentListener(panel, "SetActive", true);
		Label("MapButtonText", open.gameObject, "Maps");
		var select = panel.AddComponent<SceneSelect>();
		select.info = Label("MapInfo", panel);
		Child("BuyPosition1", panel).transform.localPosition = new Vector3(-200, -250, 0);
		Child("BuyPosition2", panel).transform.localPosition = new Vector3(200, -250, 0);
		var view = Child("MapView", panel).AddComponent<MapViewInfo>();
		view.name = Label("MapViewName", view.gameObject);
		view.view = Img("MapViewImage", view.gameObject);
		view.lockImage = Img("MapViewLock", view.gameObject);
		Tween(Btn("LockMapButton", panel, select, "Sake", "Locked").gameObject, "LockMapButton");
		Btn("MapNextButton", panel, select, "OnNext", "Next");
		Btn("MapBackButton", panel, select, "OnBack", "Back");

		var tiles = Child("MapTiles", panel);
		var tile = Child("MapTile", tiles);
		tile.AddComponent<RectTransform>();
		tile.AddComponent<UnlockAnimate>();
		var sb = tile.AddComponent<SceneButton>();
		tile.AddComponent<Button>().onClick.AddPersistentListener(sb, "OnClick");
		sb.sceneName = Label("TileName", tile);
		sb.view = Img("TileView", tile);
		sb.lockImage = Img("TileLock", tile);
		sb.outLine = Img("TileOutline", tile);
		sb.taptoenter = Label("TapToEnter", tile, "Tap to enter").gameObject.AddComponent<UnlockAnimate>();
		sb.buyButton = Btn("MapBuyButton", tile, sb, "OnBuy").gameObject;
		sb.buyButton2 = Child("MapBuyButtons", tile);
		sb.needCoin = Label("MapCoinPrice", Btn("MapCoinBuyButton", sb.buyButton2, sb, "OnBuy").gameObject);
		sb.needMoney = Label("MapMoneyPrice", Btn("MapMoneyBuyButton", sb.buyButton2, sb, "OnBuyByRealMoney").gameObject);
		sb.watchButton = Btn("MapWatchAdButton", tile, sb, "WhyNoAd", "Watch ad").gameObject;
		select.sceneCreator = tiles.AddComponent<LevelListMaker>();
		select.sceneCreator.copyobj = tile;
		select.sceneCreator.offectDistance = new Vector2(300, -300);
	}

	/// <summary>The level selection: LevelSelect's paged grid of LevelIcons (a LevelListMaker in the pages' content),
	/// the arrows, its page dots and a PagePoint1 row of the same pages.</summary>
	static void LevelSelect()
	{
		var root = new GameObject("LevelSelect");
		var select = root.AddComponent<LevelSelect>();
		select.window = GameWindow.LevelSelect;
		select.WindowAnim = root.AddComponent<UITween>();
		select.WindowAnim.tweenName = "LevelSelect";
		var pages = Child("Pages", root).AddComponent<SelectType1>();
		pages.content = Child("Content", pages.gameObject).AddComponent<RectTransform>();
		select.pageSelect = select.Page = pages;
		select.maker = pages.content.gameObject.AddComponent<LevelListMaker>();
		select.maker.columnCount = 3;
		select.maker.rowCount = 1;

		var icon = Child("Level", pages.content.gameObject);
		icon.AddComponent<RectTransform>();
		var li = icon.AddComponent<LevelIcon>();
		icon.AddComponent<Button>().onClick.AddPersistentListener(li, "OnClick");
		li.levelText = Label("LevelNumber", icon);
		li.lockimage = Img("LevelLock", icon);
		li.star = Img("Stars", icon);
		li.stars = new[] { Img("Star1", li.star.gameObject), Img("Star2", li.star.gameObject), Img("Star3", li.star.gameObject) };
		li.levelText1 = Img("Tens", icon);
		li.levelText2 = Img("Ones", icon);
		li.levelIcon = new Sprite[10];
		for (int i = 0; i < 10; i++) li.levelIcon[i] = Resources.Load<Sprite>("Number/" + i);
		select.maker.copyobj = icon;

		select.leftButton = Img("LeftButton", root).gameObject.AddComponent<Button>();
		select.rightButton = Img("RightButton", root).gameObject.AddComponent<Button>();
		select.pageHintImage = Img("PageDot", root);
		select.pageActivateSprite = Resources.Load<Sprite>("UI/PageOn");
		select.pageNoActivateSprite = Resources.Load<Sprite>("UI/PageOff");
		var points = Child("PagePoints", root).AddComponent<PagePoint1>();
		points.selector = pages;
		points.choosePoint = select.pageActivateSprite;
		points.noChoosePoint = select.pageNoActivateSprite;
	}

	/// <summary>The skip-level pieces of the session's end panel: the group NextLevelIsUnlock shows while the next
	/// level is locked, holding SkipLevelButton, and the watch-ad button WatchADsToSkipLevel drives.</summary>
	public static void SkipLevel(GameObject parent)
	{
		var group = Child("NextLevelLocked", parent);
		group.AddComponent<NextLevelIsUnlock>();
		var skip = Child("SkipLevelButton", group).AddComponent<SkipLevelButton>();
		skip.gameObject.AddComponent<Button>().onClick.AddPersistentListener(skip, "OnClick");
		var watch = Child("WatchAdSkipButton", parent).AddComponent<RewardWatchAdButton>();
		watch.gameObject.AddComponent<Button>().onClick.AddPersistentListener(watch, "OnClickWatchVideo");
		parent.AddComponent<WatchADsToSkipLevel>().watchADToSkipLevel = watch;
	}

	static Image Img(string name, GameObject parent)
	{
		var go = Child(name, parent);
		go.AddComponent<RectTransform>();
		return go.AddComponent<Image>();
	}

	/// <summary>The level designer's tools on the city map, away from the roads, run with `menu NAME ITEM`: a level node
	/// rebuilt from its saved list, a road level of tiles and its weather, selectors over some props, placement tools, a
	/// junction's trash variants, the on-screen log and the tester's scene switcher. Built inactive and woken together, as a loaded scene is.</summary>
	static void DesignerTools(GameObject map)
	{
		var tools = Child("DesignerTools", map);
		tools.SetActive(false);
		tools.transform.localPosition = new Vector3(-2000, 0, -2000);
		var stop = Resources.Load<GameObject>("LevelParts/Stop");
		var level = Child("LevelNode", tools).AddComponent<EasyPrefabNode>();
		level.AutoCreat = true;
		var sign = new EasyPrefabPointData(stop.transform, stop.transform.Find("Sign")) { position = new Vector3(0, 3, 0) };
		level.nodeList.Add(new EasyPrefabNodeData { name = "Stop", prefab = stop, position = new Vector3(10, 0, 0), scale = Vector3.one, exData = new List<EasyPrefabsStringData>(), pointDataList = { sign } });
		level.nodeList.Add(new EasyPrefabNodeData { name = "Stop", prefab = stop, depth = 1, position = new Vector3(0, 0, 5), angle = new Vector3(0, 90, 0), scale = Vector3.one, exData = new List<EasyPrefabsStringData>() });

		var road = Child("RoadMap", tools).AddComponent<RoadMapCreator>();
		road.maps = new[] { Resources.Load<GameObject>("RoadMapData/0Road"), Resources.Load<GameObject>("RoadMapData/90Road") };
		road.startMap = road.endMap = road.maps[0];
		road.easyCount = 3;
		road.mediumCount = 2;
		road.mapsName = new List<string> { "0Road", "90Road" };
		road.mapsPosition = new List<Vector3> { new Vector3(0, 0, 130), new Vector3(0, 0, 260) };
		road.mapsAnlge = new List<Vector3> { Vector3.zero, Vector3.zero };
		road.endMapPosition = new Vector3(130, 0, 260);
		road.endMapAngle = new Vector3(0, 270, 0);

		var props = Child("DesignProps", tools);
		Material wood = Resources.Load<Material>("Materials/Wood"), glass = Resources.Load<Material>("Materials/Glass");
		var crate = Child("Crate", props);
		crate.AddComponent<BoxCollider>();
		crate.AddComponent<MeshRenderer>().sharedMaterial = wood;
		Child("Lamp", props).AddComponent<MeshRenderer>().sharedMaterials = new[] { wood, glass };
		Child("ParkSign", props).AddComponent<Image>().sprite = Resources.Load<Sprite>("UI/SignPark");
		Child("NoEntrySign", props).AddComponent<Image>().sprite = Resources.Load<Sprite>("UI/SignNoEntry");
		props.AddComponent<DemoScript1>().targetTypeName = "Collider";
		Selector<SelectorComponentCondition>("ColliderSelector", tools, props, "Transform").expectComponent = true;
		Selector<SelectorImageCondition>("SignSelector", tools, props, "Image").exceptSprites.Add(Resources.Load<Sprite>("UI/SignNoEntry"));
		Selector<SelectorEditorFlagCondition>("FlagSelector", tools, props, "Transform");
		var replace = Selector<SelectorRendererCondition>("MaterialSelector", tools, props, "Renderer").gameObject.AddComponent<MaterialReplace>();
		replace.selector = replace.GetComponent<SelectorRendererCondition>();
		replace.oldMaterials.Add(wood);
		replace.newMaterials.Add(Resources.Load<Material>("Materials/Snow"));

		var terrain = Child("GroundTerrain", tools);
		Child("Ground", terrain).AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
		var step = Child("Step", terrain);
		step.transform.localPosition = Vector3.up;
		step.AddComponent<BoxCollider>().size = new Vector3(4, 2, 4);
		terrain.AddComponent<SetGameObjectLayer>();
		var cone = Child("GroundCone", tools).AddComponent<SetGroundPosition>();
		cone.transform.localPosition = new Vector3(0, 6, 0);
		cone.groundLayer = LayerMask.GetMask("Ground");
		cone.groundDetectOffset = 8;
		var missions = Child("MissionSet", tools).AddComponent<LevelCreator>();
		missions.missionlist = new List<GameObject>();
		missions.finallist = new List<GameObject>();
		for (int i = 1; i <= 6; i++) missions.missionlist.Add(Child("Mission" + i, missions.gameObject));
		for (int i = 1; i <= 3; i++) missions.finallist.Add(Child("Final" + i, missions.gameObject));
		for (int i = 0; i < 6; i++) missions.missionlist[i].transform.localPosition = new Vector3(10 * i, 0, 0);
		missions.startpoint = Child("StartPoint", missions.gameObject).transform;
		Child("StopMarker", tools).AddComponent<Replace>().replaceObj = stop;
		Child("DetachedChild", Child("ParentHolder", tools)).AddComponent<SetParent>();
		var model = Child("CountedModel", tools);
		model.AddComponent<MeshFilter>().sharedMesh = new Mesh { triangles = new int[36] };
		Child("ModelWheel", model).AddComponent<MeshFilter>().sharedMesh = new Mesh { triangles = new int[24] };
		model.AddComponent<TriangleCounter>().includeChildrend = true;
		var trash = Child("CrossTrash", Child("TrashCross", tools)).AddComponent<TrashRandom>();
		trash.transform.parent.gameObject.AddComponent<TrafficCross>();
		trash.trashTypes = new List<GameObject>();
		foreach (string n in new[] { "Can", "Bag", "Box" }) Child(n, trash.gameObject).SetActive(false);

		var log = Child("ScreenLog", tools).AddComponent<ScrollableText>();
		log.textCompoment = Label("ScreenLogText", log.gameObject);
		log.textCompoment.rectTransform.sizeDelta = new Vector2(400, 100);
		log.textCompoment.fontSize = 20;
		log.fontSizeScale = new Vector2(0.5f, 1f);
		log.scrollbar = Child("ScreenLogScrollbar", log.gameObject).AddComponent<Scrollbar>();

		// The tester's scene switcher: a drop-down of the game's scenes; picking one loads it behind the progress panel.
		var switcher = Child("SceneSwitcher", tools).AddComponent<SceneLoading>();
		switcher.sceneListPrefa = Child("SceneList", switcher.gameObject).AddComponent<SceneLoadingList>();
		switcher.sceneListPrefa.sceneList.AddRange(new[] { "Cover", "Garage", "LevelSelect", "Help", "ingame" });
		switcher.changeButton.Add(Child("SceneDropDown", switcher.gameObject).AddComponent<DropDownItem>());
		var progress = Child("SceneLoadingProgress", switcher.gameObject);
		switcher.loadingProcessInfoRoot = progress.transform;
		switcher.loadingPercentText = Label("SceneLoadingPercent", progress);
		switcher.loadingSprite = Img("SceneLoadingBar", progress);
		tools.SetActive(true);
	}

	/// <summary>A selector condition with its GameObjectSelector searching that type under root, as the inspector's Reset sets them.</summary>
	static T Selector<T>(string name, GameObject parent, GameObject root, string type) where T : SelectorCondition
	{
		var condition = Child(name, parent).AddComponent<T>();
		condition.targetSelector = condition.GetComponent<GameObjectSelector>();
		condition.targetSelector.roots.Add(root.transform);
		condition.targetSelector.targetTypeName = type;
		return condition;
	}

	/// <summary>The map's weather, lights, animated materials, the fly-through camera with its screen effects, and small helpers.</summary>
	static void MapLooks(GameObject root, SceneItem item)
	{
		// Weather: the sky and the two snow emitters, off until a preset shows one; the snow effects' debug buttons; a shelter that stops the snow.
		var weather = Child("Weather", root).AddComponent<SceneChanger>();
		weather.sky = new Material { name = "Skybox" };
		weather.snow1 = Child("SmallSnow", weather.gameObject);
		weather.snow2 = Child("BigSnow", weather.gameObject);
		foreach (var s in new[] { weather.snow1, weather.snow2 }) { s.AddComponent<ParticleSystem>(); s.AddComponent<SnowCtrl>(); s.SetActive(false); }
		var snow = Child("SnowEffects", weather.gameObject).AddComponent<Snow>();
		snow.Blizzard = Child("Blizzard", snow.gameObject);
		snow.FastSnow = Child("FastSnow", snow.gameObject);
		snow.FluffySnow = Child("FluffySnow", snow.gameObject);
		var shelter = Child("Shelter", root);
		shelter.transform.position = new Vector3(0, 0, -60);
		shelter.AddComponent<BoxCollider>().isTrigger = true;
		shelter.GetComponent<BoxCollider>().size = new Vector3(10, 5, 10);
		shelter.AddComponent<NoRainTrigger>().sceneChanger = weather;

		// Lights and materials.
		Child("SignLight", root).AddComponent<Light>().gameObject.AddComponent<LightChange>();
		var shadow = Child("ShadowButtons", root).AddComponent<LightShadowState>();
		shadow.targetLight = item.directLight.GetComponent<Light>();
		shadow.shadowbuttons = new[] { "ShadowOff", "ShadowHard", "ShadowSoft" }.Select(n => Btn(n, shadow.gameObject, shadow, "NextState", n).gameObject).ToArray();
		var lamp = Look("StreetLamp", root, new Vector3(0, 5, 30)).AddComponent<LampCull>();
		lamp.light = Child("LampProjector", lamp.gameObject).AddComponent<Projector>();
		Look("Beacon", root, new Vector3(20, 3, 0)).AddComponent<MaterialColorBlink>();
		Look("Pai", root, new Vector3(-20, 3, 0)).AddComponent<Pai>();
		Look("ParkMark", root, new Vector3(0, 0, -60)).AddComponent<ParkTextrues>().speed = 0.5f;

		// The fly-through: the waypoints (the parent is the first) and the camera flying them, its picture through the screen effects.
		var points = Child("Waypoints", root);
		points.transform.position = new Vector3(0, 10, 0);
		var at = new[] { new Vector3(0, 10, 40), new Vector3(40, 10, 40), new Vector3(40, 10, 0) };
		for (int i = 0; i < at.Length; i++) Child("Waypoint" + (i + 1), points).transform.position = at[i];
		points.AddComponent<WaypointCam>();
		var cam = Child("FlyCamera", root);
		cam.transform.position = new Vector3(0, 10, -20);
		cam.AddComponent<Camera>();
		cam.AddComponent<FlyCam>();
		cam.AddComponent<SepiaToneEffect>().shader = Shader.Find("Sepia Tone");
		cam.AddComponent<TwirlEffect>().shader = Shader.Find("Twirl");
		cam.AddComponent<VortexEffect>().shader = Shader.Find("Vortex");

		// Helpers: a parked car's wheel and hub cap, a hanging sign, smoke that clears, the sea's sound, a sound button.
		var car = Child("ParkedCar", root);
		car.transform.position = new Vector3(-10, 0, 10);
		var wheel = Child("WheelCollider", car).AddComponent<WheelCollider>();
		wheel.transform.localPosition = new Vector3(1, 0.5f, 1.5f);
		wheel.transform.localEulerAngles = new Vector3(30, 20, 0);
		var mesh = Child("Wheel", car);
		mesh.AddComponent<WheelFollow>().wheel = wheel;
		Child("HubCap", car).AddComponent<RotateFollow>().target = mesh.transform;
		var post = Child("SignPost", root).AddComponent<Rigidbody>();
		post.isKinematic = true;
		post.transform.eulerAngles = new Vector3(0, 10, 0);
		var joint = Child("SwingSign", post.gameObject).AddComponent<CharacterJoint>();
		joint.connectedBody = post;
		joint.lowTwistLimit.limit = -30;
		joint.highTwistLimit.limit = 50;
		joint.transform.localEulerAngles = new Vector3(0, -10, 0);
		joint.gameObject.AddComponent<TwistLimitAdjust>().targetJoint = joint;
		Child("Smoke", root).AddComponent<DelayDistroy>();
		Child("Sea", root).AddComponent<SceneSoundPlay>();
		var sound = Child("SoundButton", root).AddComponent<MasterAudioPlaySound>();
		sound.audioGroupName = "Horn";
		sound.gameObject.AddComponent<Button>().onClick.AddPersistentListener(sound, "PlaySound");
	}

	/// <summary>An object shown by a renderer with its own blank material, at a world position.</summary>
	static GameObject Look(string name, GameObject parent, Vector3 position)
	{
		var go = Child(name, parent);
		go.transform.position = position;
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = name };
		return go;
	}

	/// <summary>The garage: the car list and the paint, wheel and skin lists under their tabs, the shown bus, the stats
	/// bars, the car's unlock and upgrade panels, Play and Back, and its top bar with the coins. Built inactive, so
	/// each script wakes with its fields set; Garage hides the banners of the tabs not chosen.</summary>
	static void Garage()
	{
		var ui = new GameObject("GarageUI");
		ui.SetActive(false);
		var holder = new GameObject("Garage");
		holder.SetActive(false);
		var g = holder.AddComponent<Garage>();
		g.busSpace = Child("BusSpace", holder).transform;
		var cam = new GameObject("GarageCamera") { tag = "MainCamera" }; // awake before the views that move it
		cam.AddComponent<Camera>();
		cam.transform.localPosition = new Vector3(0, 3, -10);
		g.ccamera = cam.transform;
		new GameObject("FirstPurchaseSingleton").AddComponent<FirstPurchaseSingleton>();

		var bar = Child("TopBar", ui);
		var top = bar.AddComponent<TopBarW>();
		top.cashButton = Btn("CashButton", bar, null, null);
		bar.AddComponent<Coins>().text = Label("CoinsText", top.cashButton.gameObject);
		top.dailyButton = Tab("DailyButton", bar);
		top.dailySpinButton = Tab("DailySpinButton", bar);
		top.firstPuechaseButton = Tab("FirstPurchaseButton", bar);
		var back = Btn("BackButton", ui, null, null, "Back");
		back.gameObject.AddComponent<MainBackButton>().backButton = back;
		Btn("PlayButton", ui, g, "Play", "Play");

		g.buyCarButton = Tab("BuyCarTab", ui);
		g.paintButton = Tab("PaintTab", ui);
		g.wheelButton = Tab("WheelTab", ui);
		g.skinButton = Tab("SkinTab", ui);
		g.upgredeButton = Tab("UpgradeTab", ui);

		var stats = Child("Stats", ui);
		g.upgradeLevelPropertys = Bars("LevelBar", stats);
		g.speedPropertys = Bars("SpeedBar", stats);
		g.handlePropertys = Bars("HandleBar", stats);

		var buyCar = Panel("BuyCarBanner", ui);
		var carList = Child("CarList", buyCar);
		g.CarControl = carList.AddComponent<BuyCarControl>();
		g.CarControl.scroller = g.buyCarScroller = carList.AddComponent<EnhancedUI.EnhancedScroller.EnhancedScroller>();
		g.CarControl.cellViewPrefab = Cell("CarCell", carList, null, null);
		var carLock = Panel("CarLock", buyCar);
		Label("CarLockText", carLock, "LOCKED");
		g.cashBuyCarButton = Btn("CashBuyCarButton", carLock, g, "BuyCar", "Buy with coins");
		g.realMoneyBuyCarButton = Btn("RealMoneyBuyCarButton", carLock, g, "OnRealMoneyBuy", "Buy");
		g.claimCarButton = Btn("ClaimCarButton", carLock, g, "OnGiftCarClaim", "Claim");
		Label("OnlyMoneyText", Panel("OnlyMoney", carLock), "Only with money");
		var unlock = g.unlockTypePanel = Child("UnlockTypePanel", carLock).AddComponent<UnlockTypePanel>();
		unlock.coinUnlockRoot = Btn("CoinUnlock", unlock.gameObject, unlock, "UnLockByCashBuy").gameObject;
		unlock.coinPriceText = Label("CoinUnlockPrice", unlock.coinUnlockRoot);
		g.watchadButton = Btn("WatchAdCarButton", carLock, unlock, "UnLockByWatchAd", "Watch ad").gameObject;

		(g.paintItemControl, g.paintScroller) = Items<PaintItemControl>("Paint", ui, ItemBuyButton.ItemType.paint);
		(g.wheelControl, g.wheelScroller) = Items<WheelItemControl>("Wheel", ui, ItemBuyButton.ItemType.wheel);
		(g.skinControl, g.skinScroller) = Items<SkinItemControl>("Skin", ui, ItemBuyButton.ItemType.wheel);

		var upgrade = Panel("UpgardeBanner", ui);
		Tween(Btn("UpgradeButton", upgrade, g, "OnClickUpdate", "Upgrade").gameObject, "UpgradeButton");
		g.upgradeTypePanel = Child("UpgradeTypePanel", upgrade).AddComponent<UnlockTypePanel>();
		Main.Sington().GetGameDate().TryGetCustom("unlock_upgrade", out g.upgradeTypePanel.unLockItem);
		g.upgradeTypePanel.watchUnlockRoot = Btn("WatchAdUpgradeButton", upgrade, g.upgradeTypePanel, "UnLockByWatchAd", "Upgrade by ad").gameObject;

		// The views move the camera to their spot as they show; the upgrade view's spot is the camera's own, the whole bus.
		foreach (var (view, spot) in new[] { ("PaintBanner", new Vector3(-6, 2, 0)), ("WheelBanner", new Vector3(-4, 0.8f, 2)), ("SkinBanner", new Vector3(6, 2.5f, 0)), ("UpgardeBanner", cam.transform.localPosition) })
			ui.transform.Find(view).gameObject.AddComponent<ShowCarCameraInfo>().targetPosition = spot;
		ui.SetActive(true);
		carLock.SetActive(false);
		holder.SetActive(true);
	}

	static ThreeStateButton Tab(string name, GameObject parent)
	{
		var b = Btn(name, parent, null, null, name.Replace("Button", "").Replace("Tab", ""));
		return b.gameObject.AddComponent<ThreeStateButton>();
	}

	static List<PropertyDisplayer> Bars(string name, GameObject parent)
	{
		var bars = new List<PropertyDisplayer>();
		for (int i = 0; i < 5; i++)
		{
			var p = Child(name + i, parent).AddComponent<PropertyDisplayer>();
			p.nowImage = Child("Now", p.gameObject).AddComponent<Image>();
			p.maxImage = Child("Max", p.gameObject).AddComponent<Image>();
			bars.Add(p);
		}
		return bars;
	}

	/// <summary>An inactive cell template (a scroller's cellViewPrefab): icon, lock and price; with a list it also sells
	/// its item (ItemBuyButton, a tap offering the coin price).</summary>
	static CarItemsView Cell(string name, GameObject parent, ItemListCtrl list, NewUnlockItem offer, ItemBuyButton.ItemType type = ItemBuyButton.ItemType.car)
	{
		var go = Child(name, parent);
		go.SetActive(false);
		var cell = go.AddComponent<CarItemsView>();
		cell.cellIdentifier = name;
		cell.icon = Child("Icon", go).AddComponent<Image>();
		cell.lockIcon = Child("Lock", go);
		cell.price = Label("Price", cell.lockIcon);
		if (list == null) return cell;
		list.copyobj = go;
		var buy = go.AddComponent<ItemBuyButton>();
		buy.datalist = list;
		buy.buyUnlcokButton = offer;
		buy.type = type;
		buy.paintColor = cell.icon;
		buy.button = go.AddComponent<Image>();
		buy.carlock = cell.lockIcon.AddComponent<Image>();
		buy.needmoney = cell.price;
		go.AddComponent<Button>().onClick.AddPersistentListener(buy, "OnClick", true);
		return cell;
	}

	/// <summary>A tab's banner: the item list and the coin offer (hidden until a locked item is tapped).</summary>
	static (T, EnhancedUI.EnhancedScroller.EnhancedScroller) Items<T>(string kind, GameObject parent, ItemBuyButton.ItemType type) where T : PaintItemControl
	{
		var banner = Panel(kind + "Banner", parent);
		var offer = Child("UnlockItemOffer", banner).AddComponent<NewUnlockItem>();
		offer.moneyText = Label("UnlockItemPrice", Btn("BuyItemButton", offer.gameObject, offer, "OnMoneyClick").gameObject);
		offer.watchAdButton = WatchAd("WatchAdItemButton", offer.gameObject);
		offer.gameObject.SetActive(false);
		var go = Child(kind + "List", banner);
		var control = go.AddComponent<T>();
		control.scroller = go.AddComponent<EnhancedUI.EnhancedScroller.EnhancedScroller>();
		control.cellViewPrefab = Cell(kind + "Cell", go, go.AddComponent<ItemListCtrl>(), offer, type);
		return (control, control.scroller);
	}

	static WatchAdToUnlockItem WatchAd(string name, GameObject parent)
	{
		var w = Child(name, parent).AddComponent<WatchAdToUnlockItem>();
		w.info = Label(name + "Info", w.gameObject, "Watch an ad to unlock it").gameObject;
		w.info.SetActive(false);
		w.gameObject.AddComponent<Button>().onClick.AddPersistentListener(w, "OnClick");
		Label(name + "Text", w.gameObject, "Watch ad");
		return w;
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
