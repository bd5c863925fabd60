// The scenes the code loads, each built with only the objects its scripts need (Unity's scenes are not here).
using System.Text;
using FluffyUnderware.Curvy;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register()
	{
		EngineLoop.RegisterScene("Cover", Cover);
		EngineLoop.RegisterScene("Loading", Loading);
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
		FlyReward(root);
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
		SplineTools(root);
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
