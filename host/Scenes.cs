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
