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
		EngineLoop.RegisterScene("LevelSelect", LevelSelect);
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
		MapPicker(root, cover);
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
