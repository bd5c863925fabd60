// The scenes the code loads, each built with only the objects its scripts need (Unity's scenes are not here).
using System.Linq;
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
		MapLooks(root, item);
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
