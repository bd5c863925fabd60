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
