/*
 * Runs the garage screen, where the player browses cars and their paint, wheel and skin options,
 * buys or upgrades them and starts a game. Awake loads every car record from the game data store,
 * creates a display model for each under busSpace and finds the index of the saved car. Start then
 * refreshes the page, opens the buy-car tab and wires up notification observers, scroller drag-end
 * events and tab buttons. The index nowCar is the shared state: drag, purchase, upgrade and
 * customisation handlers read or change cars[nowCar] and then call FreashPage, which resyncs the
 * item panels, the visible model, the lock and upgrade tweens and the stat bars. Coin purchases
 * are checked against the user's money here, while real-money and reward-ad results come back
 * through the BuySucceeded and OnRewardAdCompleted overrides.
 */
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using milaTor.Widget;
using DG.Tweening;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using GameDataEditor;

public class Garage : SDKComponent
{
	/// <summary>
	/// Set in Awake to the instance that woke last, so it is null for anything that reads it before
	/// then.
	/// </summary>
	public static Garage garage;
	/// <summary>
	/// Filled once in Awake in the order of the data store's key list; carShows holds the display
	/// models at the same indices.
	/// </summary>
	public List<GDECarData> cars = new List<GDECarData>();
	public List<GameObject> carShows = new List<GameObject> ();
	/// <summary>
	/// Index into both cars and carShows. It stays 0 when no car key matches the saved one, and the
	/// last match wins when several do.
	/// </summary>
	public int nowCar ;
	public Transform busSpace;
	public Transform ccamera;

	
	//  等级缩放属性值上限
	public int fullUpgradeLevelValue = 10;
	//  等级显示控件
	public List<PropertyDisplayer> upgradeLevelPropertys = new List<PropertyDisplayer>();
	//  速度缩放属性值上限
	public float fullSpeedValue = 70;
	//  速度显示控件
	public List<PropertyDisplayer> speedPropertys = new List<PropertyDisplayer>();
	//  调配缩放属性值上限
	public float fullHandleValue = 60;
	//  调配显示控件
	public List<PropertyDisplayer> handlePropertys = new List<PropertyDisplayer>();
	//  解锁面板
	public UnlockTypePanel unlockTypePanel;
	//  升级面板
	public UnlockTypePanel upgradeTypePanel;
	/// <summary>
	/// Mirrors whether the "CarLock" tween is currently shown, so FreashPage plays a show or hide
	/// only when the lock state changes. Because it starts at false, an unlocked first car plays no
	/// hide tween.
	/// </summary>
	bool isnowPageLock;

   //   车辆滚动条
   public EnhancedScroller  buyCarScroller;
   //   涂装滚动条
   public EnhancedScroller  paintScroller;
	//  车轮滚动条
	public EnhancedScroller wheelScroller;
   //   徽章滚动条
     public EnhancedScroller  skinScroller;
	//  涂装按钮
	public ThreeStateButton paintButton;
	//  车轮按钮
	public ThreeStateButton wheelButton;
     //  贴花按钮
 public ThreeStateButton skinButton;
	//  升级按钮
	public ThreeStateButton upgredeButton;
	//  购车按钮
	public ThreeStateButton buyCarButton;
	//  购买车辆控制
	public BuyCarControl CarControl;
	//  涂装控制
	public PaintItemControl paintItemControl;
	//  车轮控制
	public WheelItemControl wheelControl;
	//  贴花控制
	public SkinItemControl skinControl;
	//  觉醒车辆控制
	public Button cashBuyCarButton;
	public Button realMoneyBuyCarButton;
	public Button claimCarButton;
	public GameObject watchadButton;



   void Awake()
	{
		MultiSceneManage.GetSingle ().LoadScene (Main.Sington ().GetUserData ().nowScene, null);
		var cardatas = GDEDataExtensions.GetKeysList <GDECarData>();
		for (int i = 0; i < cardatas.Count; i++)
		{
			GDECarData tempCar ;
			GDEDataManager.DataDictionary.TryGetCustom ( cardatas [i], out tempCar) ;
			cars.Add(tempCar);
		}
		for (int i = 0; i < cars.Count; i++)
		{
			// Each display prefab is loaded from Resources under ShowBus using the car's toshow
			// field. SetParent with worldPositionStays false keeps the prefab's local placement
			// relative to busSpace.
			var temp = (GameObject)Instantiate(Resources.Load("ShowBus/"+cars[i].toshow));
			temp.transform.SetParent(busSpace,false);

			carShows.Add(temp);

			if(cars[i].Key == Main.Sington().GetUserData().nowcar)
			{
				nowCar = i ;
			}
		}
		garage = this  ;
	}

   void Start(){
	   
	   
	   // Awake has already built cars and set nowCar by this point. BuyCarClick refreshes the page
	   // a second time after it switches to the buy-car tab.
	   FreashPage ();
	   BuyCarClick ();

	   // These message names match ChangeColor, ChangeWheel, ChangeSkin and FreashPage below; the
	   // three change handlers cast the notification sender to CarItemsView.
	   NotificationCenter.DefaultCenter.AddObserver (this, "ChangeColor");
	   NotificationCenter.DefaultCenter.AddObserver (this,"ChangeWheel");
	   NotificationCenter.DefaultCenter.AddObserver (this,"ChangeSkin");
	   NotificationCenter.DefaultCenter.AddObserver (this,"ChangeBoard");

	   NotificationCenter.DefaultCenter.AddObserver (this,"FreashPage");
	   //    车辆滚动条
	   buyCarScroller.DragEndEvent += (BuyCarDragEnd);
	   //    涂装滚动条
	   paintScroller.DragEndEvent +=  (PaintDragEnd);
	   // 车轮滚动条
	   wheelScroller.DragEndEvent +=(WheelDragEnd);
	   //  贴图滚动条
	   skinScroller.DragEndEvent +=  (SkinDragEnd);
	   //   涂装按钮
	   paintButton._button.onClick.AddListener (PaintClick);
	   //     车轮按钮
	   wheelButton._button.onClick.AddListener (WheelClick);
	   //    贴花按钮
	   skinButton._button.onClick.AddListener (SkinClick);
	   //     升级按钮
	   upgredeButton._button.onClick.AddListener (UpgradeClick);
	   //   购车按钮
	   buyCarButton._button.onClick.AddListener (BuyCarClick);

	   // Two seconds after entering, the daily spin opens, but only on the first entry of the day.
	   DOVirtual.DelayedCall (2, delegate {
		   if ( DailyBonusControl.TodayIsFirstEnterGame() ) {
			   FindObjectOfType<TopBarW>().OnDailySpinClick();
		   }
	   });

	   // All four conditions must hold: the first-purchase singleton exists, the tip has never
	   // been counted, its button check passes, and this is not the first entry today, which is
	   // the case where the daily spin opens instead.
	   if ((FirstPurchaseSingleton.instance != null) && (PlayerPrefs.GetInt("ShowGarageTip1", 0) < 1) && FirstPurchaseSingleton.instance.CheckButtonState() && !DailyBonusControl.TodayIsFirstEnterGame()) {
		   Invoke("ShowGarageTip1", 1.0f);
	   }

	   // Moves the car scroller to the saved car after a one-second delay rather than at once.
	   DOVirtual.DelayedCall(1, delegate {CarControl.JumpTo(nowCar);}) ;
   }

   [ContextMenu("ShowGarageTip1")]
   public void ShowGarageTip1() {
	   // The tip appears only when no widget is on the stack, and the counter is raised only then.
	   // A skipped tip is tried again on the next Start, while a shown one makes the Start check
	   // (count below 1) fail from then on.
	   if ( WidgetManager.Instance.nowStackSize == 0 ) {
		   GameObject tempGarageTip = (GameObject)GameObject.Instantiate(Resources.Load("Garege_Tip1"));
		   PlayerPrefs.SetInt("ShowGarageTip1", (PlayerPrefs.GetInt("ShowGarageTip1", 0) + 1));
	   }
   }



   /// <summary>
   /// i is the index of the car the scroller settled on. FreashPage has already refreshed the three
   /// item controls with false; each one is then refreshed again with true for the new car.
   /// </summary>
   public void BuyCarDragEnd(int i)
   {
	   nowCar = i;
	   FreashPage();
	   paintItemControl.FreshView(true);
	   wheelControl.FreshView(true);
	   skinControl.FreshView(true);
   }

   public void PaintDragEnd(int i)
   {
	   // Compares against active cells 3 and then 2, the slots that can hold the centred item; an
	   // item near the start (i below 3) has no more cells before it than its own index. If
	   // neither matches, nothing is selected, but the page still refreshes.
	   GDEItemData data = cars[nowCar].paint_list[i];
	   var temp =  (CarItemsView)paintScroller.activeCellViews[Mathf.Min(3, i)];
	   if(temp._data.Key == data.Key)
	   {
		   temp.type = CarItemsView.ItemType.paint;
		   temp.OnClick();
	   }
	   else
	   {
		   temp = (CarItemsView)paintScroller.activeCellViews[Mathf.Min(2, i)];
		   if(temp._data.Key == data.Key)
		   {
			   temp.type = CarItemsView.ItemType.paint;
			   temp.OnClick();
		   }
	   }
	   FreashPage();
   }

   /// <summary>
   /// Uses the same matching as PaintDragEnd, for wheels. For i = 6 it checks active cells 3 and
   /// then 2; for i = 1 both Mathf.Min calls give 1, so the same cell is tested twice.
   /// </summary>
   public void WheelDragEnd(int i)
   {
	   GDEItemData data = cars[nowCar].wheel_list[i];
	   var temp =  (CarItemsView)wheelScroller.activeCellViews[Mathf.Min(3, i)];
	   if(temp._data.Key == data.Key)
	   {
		   temp.type = CarItemsView.ItemType.wheel;
		   temp.OnClick();
	   }
	   else
	   {
		   temp = (CarItemsView)wheelScroller.activeCellViews[Mathf.Min(2, i)];
		   if(temp._data.Key == data.Key)
		   {
			   temp.type = CarItemsView.ItemType.wheel;
			   temp.OnClick();
		   }
	   }
	   FreashPage();
   }
   /// <summary>
   /// Uses the same matching for skins. i must be a valid index into the current car's skin_list,
   /// or the lookup throws.
   /// </summary>
   public void SkinDragEnd(int i)
   {
	   GDEItemData data = cars[nowCar].skin_list[i];
	   var temp =  (CarItemsView)skinScroller.activeCellViews[Mathf.Min(3, i)];
	   if(temp._data.Key == data.Key)
	   {
		   temp.type = CarItemsView.ItemType.skin;
		   temp.OnClick();
	   }
	   else
	   {
		   temp = (CarItemsView)skinScroller.activeCellViews[Mathf.Min(2, i)];
		   if(temp._data.Key == data.Key)
		   {
			   temp.type = CarItemsView.ItemType.skin;
			   temp.OnClick();
		   }
	   }
	   FreashPage();
   }
	//  获取当前涂装在列表中的位置
	public int GetNowPaintNumber()
	{
		// Linear search by Key. If the current paint is missing, it returns 0, which looks the
		// same as the first entry being selected.
		for (int i = 0; i < cars[nowCar].paint_list.Count; i++)
		{
			if(cars[nowCar].paint_list[i].Key == cars[nowCar].nowpaint.Key)
			{
				return i ;
			}
		}
		return 0;
	}
	//  获取当前车轮在列表中的位置
	public int  GetNowWheelNumber()
	{
		Debug.Log ("cars[nowCar].nowwheel.Key:"+cars[nowCar].nowwheel.Key);
		// Same search over wheels; 0 also stands for not found.
		for (int i = 0; i < cars[nowCar].wheel_list.Count; i++)
		{
			Debug.Log ("cars[nowCar].nowwheel.Key:"+cars[nowCar].nowwheel.Key);
			
			if(cars[nowCar].wheel_list[i].Key == cars[nowCar].nowwheel.Key)
			{
				return i ;
			}
		}
		return 0;
	}
	//  获取当前贴花在列表中的位置
	public int  GetNowSkinNumber()
	{
		// Same search over skins, with the same 0 fallback.
		for (int i = 0; i < cars[nowCar].skin_list.Count; i++)
		{
			if(cars[nowCar].skin_list[i].Key == cars[nowCar].nowskin.Key)
			{
				return i ;
			}
		}
		return 0;
	}
	//  使用真钱解锁车辆
	public void OnRealMoneyBuy(){
		// The store result arrives later through BuySucceeded, which tells an unlock from a full
		// upgrade by the car's current lock state.
		SDKManager.Instance().BillItem (this , GetNowCar().unLockItem.purchaseId);
	}

   public override void BuySucceeded ()
   {
	   
	   // A locked car is unlocked. An already unlocked car is set straight to level 10, the value
	   // the stat bars below use as the top level. For example, a car at level 4 jumps to 10, and
	   // FreashPage then hides the upgrade button because 10 >= fullUpgradeLevelValue at its
	   // default of 10.
	   if (!GetNowCar ().isunlock) {
		   UnlockVehicleSuccess ();
		   AnalyticsEvent.LogItemSuccessEvent ("unlock car", "ByDollar");
	   } else {
		   cars [nowCar].nowLevel = 10;
		   FreashPage();
		   MasterAudio.PlaySound("upgrade", 1);
	   }
   }
	//  购车成功
	void UnlockVehicleSuccess(){
		//  解锁
		GetNowCar ().isunlock = true;
		//  刷新界面
		FreashPage();
		// Called from BuySucceeded and also passed to unlockTypePanel as its success callback in
		// FreashPage.
		MasterAudio.PlaySound ("Buy", 1);
		
		
	}

	//  玩游戏
	public void Play()
	{
		//   检查贴图
		CheckCarSurface ();
		// CheckCarSurface runs first, so any locked preview has been reverted before the car key
		// is saved and the mode selection panel is pushed.
		Main.Sington ().GetUserData ().nowcar = GetNowCar ().Key;
		WidgetManager.Instance.Push (WidgetName.ModesSelectPanel, true , false);
	}
	//  保存当前车辆的涂装数据
	public  void CheckCarSurface()
	{
		//  涂装校验
		if (!cars [nowCar].nowpaint.isunlock || !cars [nowCar].nowwheel.isunlock || !cars [nowCar].nowskin.isunlock) {
			// Reached when any of the three current parts is locked. All three revert together to
			// the last unlocked choices cached by the change handlers, so a locked preview never
			// carries into play, even if only one part was locked.
			cars [nowCar].nowpaint = cars [nowCar].temppaint;
			cars [nowCar].nowwheel = cars [nowCar].tempwheel;
			cars [nowCar].nowskin = cars [nowCar].tempskin;
		}
		//  更换车辆涂装
		NotificationCenter.DefaultCenter.PostNotification (this, "FreashPartyBusSurface");
	}
	//  修改涂装
	void ChangeColor(NotificationCenter.Notification note)
	{
		// The sound and surface refresh happen only when the chosen paint differs from the current
		// one. The temp copy is updated only for unlocked items, so it keeps the last owned paint
		// while a locked one is being previewed.
		CarItemsView item = (CarItemsView)note.sender;
		if (GetNowCar().nowpaint != item._data) {
			//  播放音乐
			MasterAudio.PlaySound ("Paint", 1);
			//  更新数据
			GetNowCar ().nowpaint = item._data;
			//  改变贴图
			NotificationCenter.DefaultCenter.PostNotification (this, "FreashPartyBusSurface");
		}
		if (item._data.isunlock) {
			//  缓存当前选择的车辆涂装
			GetNowCar ().temppaint = item._data;
		}
	}
	//  修改车轮
	void ChangeWheel(NotificationCenter.Notification note)
	{
		CarItemsView item = (CarItemsView)note.sender;
		// Same rule as ChangeColor, applied to wheels.
		if (GetNowCar().nowwheel != item._data) {
			//  播放音乐
			MasterAudio.PlaySound ("WheelUpdate", 1);
			//  更新数据
			GetNowCar ().nowwheel = item._data;
			//  改变贴图
			NotificationCenter.DefaultCenter.PostNotification (this, "FreashPartyBusSurface");
		}
		if (item._data.isunlock) {
			//  缓存当前选择的车辆涂装
			GetNowCar ().tempwheel = item._data;
		}
	}
	//  修改贴花
	void ChangeSkin(NotificationCenter.Notification note)
	{
		CarItemsView item = (CarItemsView)note.sender;
		// Same rule as ChangeColor, applied to skins.
		if (GetNowCar().nowskin != item._data) {
			//  播放音乐
			MasterAudio.PlaySound ("SkinUpdate", 1);
			//  更新数据
			GetNowCar ().nowskin = item._data;
			//  改变贴图
			NotificationCenter.DefaultCenter.PostNotification (this, "FreashPartyBusSurface");
		}
		if (item._data.isunlock) {
			//  缓存当前选择的车辆涂装
			GetNowCar ().tempskin = item._data;
		}
	}
	//  获取当前显示的车辆
	public GDECarData GetNowCar ()
	{
		return cars [nowCar];
	}
	//  领取首购车辆
	public void OnGiftCarClaim(){
		FindObjectOfType<TopBarW>().OnFirstPuechaseClick();
	}
	//  刷新界面
	public void FreashPage()
	{
		//  刷新4个数据页面
		CarControl.freshData ();
		paintItemControl.FreshView (false);
		wheelControl.FreshView (false);
		skinControl.FreshView (false);

		//  切换车辆
		for (int i = 0; i < carShows.Count; i++) {
			// Hides every display model, then shows only the one at nowCar.
			carShows [i].gameObject.SetActive (false);
		}
		carShows [nowCar].gameObject.SetActive (true);

		//   解锁界面刷新
		unlockTypePanel.SetUnlockData  (GetNowCar() , UnlockVehicleSuccess);
		// The analytics action embeds the index; for example, it is "unlock vechile3" when nowCar
		// is 3.
		unlockTypePanel.SetUnlockAnalyticsAction("unlock vechile" + nowCar) ;
		//  升级界面刷新
		upgradeTypePanel.SetUnlockType (GetNowCar().upgradeItem, UpgradeSuccess, true);
		upgradeTypePanel.SetUnlockAnalyticsAction("upgrade vehicle" + nowCar) ;

		// Locked cars show the CarLock overlay and unlocked ones hide it, with each tween played
		// only when isnowPageLock changes.
		if (cars [nowCar].isunlock) {
			if (isnowPageLock) {
				//  解锁
				UITween.HideTween ("CarLock", true);
				isnowPageLock = false;
			}
		} else {
			//  锁定
			if (!isnowPageLock) {
				//  锁定
				UITween.ShowTween ("CarLock", true);
				isnowPageLock = true;
			}
		}
		
		// At or above the level cap the upgrade button is hidden; below it, the button is shown.
		if (cars [nowCar].nowLevel >= fullUpgradeLevelValue) {
			UITween.HideTween ("UpgradeButton" , true);
		}else {
			UITween.ShowTween ("UpgradeButton", true);
		}

		//  加载车辆属性
		PropertyDisplayer.SetFullValue (upgradeLevelPropertys, fullUpgradeLevelValue);
		PropertyDisplayer.Fill (upgradeLevelPropertys, GetNowCar().nowLevel, fullUpgradeLevelValue);
		// Each stat bar gets a current value and a level-10 value. For example, speed 40, speedAdd
		// 2 and nowLevel 3 give tempspeedA 46 and tempspeedB 60, against a full bar of 70.
		float tempspeedA = cars [nowCar].speed + cars [nowCar].nowLevel * cars [nowCar].speedAdd;
		float tempspeedB = cars [nowCar].speed + 10 * cars [nowCar].speedAdd;
		float temphandleA = cars [nowCar].handl + cars [nowCar].nowLevel * cars [nowCar].handlAdd;
		float temphandleB = cars [nowCar].handl + 10 * cars [nowCar].handlAdd;
		PropertyDisplayer.SetFullValue (speedPropertys, fullSpeedValue);
		PropertyDisplayer.Fill (speedPropertys, tempspeedA, tempspeedB);
		PropertyDisplayer.SetFullValue (handlePropertys, fullHandleValue);
		PropertyDisplayer.Fill (handlePropertys, temphandleA, temphandleB);
		// An unlock price of 0 coins means the car can be bought only with real money, so the
		// OnlyMoney tween is shown.
		if(cars[nowCar].unLockItem.coin == 0) {
			UITween.ShowTween("OnlyMoney" , true);
		}else {
			UITween.HideTween("OnlyMoney" , true);
		}
	}

	//  使用广告更新车辆
	public void OnFullUpdate(){
		Debug.Log (GetNowCar ().fullUpdatekey);
		//  使用广告播放方法
		SDKManager.Instance().WatchRewardAd (this);
	}

	/// <summary>
	/// Completion of the reward ad started in OnFullUpdate adds one level through UpgradeSuccess.
	/// </summary>
	public override void OnRewardAdCompleted ()
	{
		UpgradeSuccess();
	}

	void UpgradeSuccess(){
           // Also used as the upgrade panel's success callback, set in FreashPage.
           cars [nowCar].nowLevel+= 1;
		   FreashPage();
		   MasterAudio.PlaySound("upgrade", 1);
	}

	//  点击更新确认消息框事件
	public void OnClickUpdate(){
		UpgradeYes ();
    }

	//  升级当前车辆
	void UpgradeYes(){
		// Money is taken before the level rises. If there is too little money, an info window
		// offers the shop; its "GoShop" string matches the GoShop method below.
		if (Main.Sington ().GetUserData ().money >= cars [nowCar].upDateMoney) {
			Main.Sington ().GetUserData ().money -= cars [nowCar].upDateMoney;

			cars [nowCar].nowLevel+= 1;
			FreashPage();
			MasterAudio.PlaySound("upgrade", 1);
		} else {
			InfoWindowsCtrl.AddInfo (gameObject, "Not enough cash!\nDo you wanna buy some?", "GoShop", false);
		}
	}

	//  解锁当前车辆
	public void BuyCar(){
		BuyCarYes ();
	}

	void BuyCarYes(){
		// Same pattern as UpgradeYes, but for unlocking the car with coins.
		if (Main.Sington ().GetUserData ().money >= cars [nowCar].unLockItem.coin) {
			Main.Sington ().GetUserData().money -= cars [nowCar].unLockItem.coin;
			cars [nowCar].isunlock = true;
			FreashPage();
			MasterAudio.PlaySound ("Buy", 1);
			AnalyticsEvent.LogItemSuccessEvent ("unlock car", "ByDollar");

		} else {
			InfoWindowsCtrl.AddInfo (gameObject, "Not enough cash!\nDo you wanna buy some?", "GoShop", false);
		}
	}

	//  使用广告解锁车辆
	public void WatchAdGetCar(){
		// Unlocks the car with no money or ad check inside this method.
		cars [nowCar].isunlock = true;
		FreashPage();
		MasterAudio.PlaySound ("Buy", 1);
	}

	//  打开商店
	void GoShop () {
		WidgetManager.Instance.Push(WidgetName.ShopPanle, true);
	}

	//  刷新显示界面
	public void PaintClick(){
		UITween.ShowTween ("PaintBanner" , true);

		UITween.HideTween ("WheelBanner" , true);
		UITween.HideTween ("SkinBanner" , true);
		UITween.HideTween ("BuyCarBanner" , true);
		UITween.HideTween ("UpgardeBanner" , true);

		paintButton.SetChoosed (true);
		wheelButton.SetChoosed (false);
		skinButton.SetChoosed (false);
		upgredeButton.SetChoosed (false);
		buyCarButton.SetChoosed (false);

		var tempNumber = GetNowPaintNumber ();//  当前滚动条应该显示的模型位置
		paintItemControl.JumpTo (tempNumber);//  改变记录的该车辆的属性
		// RefreshActive comes after JumpTo so that the active cell views match the new scroll
		// position before PaintDragEnd looks up cells in them.
		paintScroller.RefreshActive ();
		PaintDragEnd (tempNumber);//  改变当前界面

        
		
	}
	


	public void WheelClick(){
		UITween.HideTween ("PaintBanner", true);
		UITween.ShowTween ("WheelBanner", true);
		UITween.HideTween ("SkinBanner", true);
		UITween.HideTween ("BuyCarBanner", true);
		UITween.HideTween ("UpgardeBanner", true);

		paintButton.SetChoosed (false);
		wheelButton.SetChoosed (true);
		skinButton.SetChoosed (false);
		upgredeButton.SetChoosed (false);
		buyCarButton.SetChoosed (false);

		var tempNumber = GetNowWheelNumber ();
		wheelControl.JumpTo (tempNumber);
		// Same order as PaintClick: jump, refresh the cells, then match the current selection.
		wheelScroller.RefreshActive ();
		WheelDragEnd (tempNumber);


		
	}

	public void SkinClick(){
		UITween.HideTween ("PaintBanner", true);
		UITween.HideTween ("WheelBanner", true);
		UITween.ShowTween ("SkinBanner", true);
		UITween.HideTween ("BuyCarBanner", true);
		UITween.HideTween ("UpgardeBanner", true);

		paintButton.SetChoosed (false);
		wheelButton.SetChoosed (false);
		skinButton.SetChoosed (true);
		upgredeButton.SetChoosed (false);
		buyCarButton.SetChoosed (false);

		var tempNumber = GetNowSkinNumber ();
		skinControl.JumpTo (tempNumber);
		// Same jump, refresh and match order, applied to skins.
		skinScroller.RefreshActive ();
		SkinDragEnd (tempNumber);

      
		     	  
	}

	/// <summary>
	/// Unlike the other tabs, this one neither refreshes the page nor moves a scroller.
	/// </summary>
	public void UpgradeClick(){
		UITween.HideTween ("PaintBanner", true);
		UITween.HideTween ("WheelBanner", true);
		UITween.HideTween ("SkinBanner", true);
		UITween.HideTween ("BuyCarBanner", true);
		UITween.ShowTween ("UpgardeBanner", true);

		paintButton.SetChoosed (false);
		wheelButton.SetChoosed (false);
		skinButton.SetChoosed (false);
		upgredeButton.SetChoosed (true);
		buyCarButton.SetChoosed (false);
		//  隐藏功能介绍
		WatchAdToUnlockItem.CloseInfo (); 

	}

	/// <summary>
	/// Also called from Start, so this is the tab shown on entry.
	/// </summary>
	public void BuyCarClick(){
		UITween.HideTween ("PaintBanner", true);
		UITween.HideTween ("WheelBanner", true);
		UITween.HideTween ("SkinBanner", true);
		UITween.ShowTween ("BuyCarBanner", true);
		UITween.HideTween ("UpgardeBanner", true);

		paintButton.SetChoosed (false);
		wheelButton.SetChoosed (false);
		skinButton.SetChoosed (false);
		upgredeButton.SetChoosed (false);
		buyCarButton.SetChoosed (true);
		FreashPage ();
		//  隐藏功能介绍
		WatchAdToUnlockItem.CloseInfo (); 
	}

	public void firstPurchaseReward()
	{
		// Unlocks the first car in the list directly, without refreshing the page.
		cars [0].isunlock = true;
	}
}
