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
		g.ccamera = Child("GarageCamera", holder).AddComponent<Camera>().transform;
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
