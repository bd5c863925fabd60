// The scenes the code loads, each built with only the objects its scripts need (Unity's scenes are not here).
using System.Text;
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
	}

	/// <summary>The loading screen: its progress text and bar while it loads the scene named in Loading.loadName.</summary>
	static void Loading()
	{
		var loading = new GameObject("Loading").AddComponent<Loading>();
		loading.LoadingText = Label("LoadingText", loading.gameObject);
		loading.LoadingImage = Child("LoadingBar", loading.gameObject).AddComponent<Image>();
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
		Roads(root);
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
		var corners = new[] { new Vector3(0, 0, 0), new Vector3(200, 0, 0), new Vector3(200, 0, 200), new Vector3(0, 0, 200) };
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
		var ruleObject = new GameObject("GameRule");
		ruleObject.SetActive(false);
		var rule = ruleObject.AddComponent<CarParkGameRule>();
		rule.cameraList = new[] { "CarBack", "FristCamera", "CarTop" };
		rule.MusicList = rule.MusicList_FreeMode = rule.MusicList_LevelMode = new[] { "Track1", "Track2" };
		rule.ingameMission = new GameObject("InGameMission").AddComponent<InGameMission>();
		new GameObject("BusStations").AddComponent<SetBus>();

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

	/// <summary>The loaded scene's name and every active Text as "name: text".</summary>
	public static string Screen()
	{
		var sb = new StringBuilder();
		string name = Application.loadedLevelName;
		sb.AppendLine("scene: " + name + (EngineLoop.HasScene(name) ? "" : " (empty: no builder for this scene)"));
		foreach (var t in Object.FindObjectsOfType<UnityEngine.UI.Text>())
			sb.AppendLine(t.name + ": " + t.text);
		return sb.ToString();
	}
}
