// The scenes the code loads, each built with only the objects its scripts need (Unity's scenes are not here).
using System.Collections.Generic;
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
		DesignerTools(root);
	}

	/// <summary>The level designer's tools on the city map, away from the roads, run with `menu NAME ITEM`: a level node
	/// rebuilt from its saved list, a road level of tiles and its weather, selectors over some props, placement tools, a
	/// junction's trash variants, the on-screen log. Built inactive and woken together, as a loaded scene is.</summary>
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
		var weather = Child("RoadWeather", tools).AddComponent<SceneChanger>();
		weather.sky = Resources.Load<Material>("Sky");
		weather.snow1 = Child("SmallSnow", weather.gameObject);
		weather.snow2 = Child("BigSnow", weather.gameObject);
		weather.snow1.SetActive(false);
		weather.snow2.SetActive(false);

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
		Child("Wheel", model).AddComponent<MeshFilter>().sharedMesh = new Mesh { triangles = new int[24] };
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
