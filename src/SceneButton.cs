/*
 * Represents one scene entry in the scene-select list. LoadData reads a GDESceneDataData record by
 * key and sets the icon, price texts, lock tint and buy/watch buttons. Every entry listens for
 * FreashSceneChoose. The entry whose key matches the user's nowScene shows its outline, posts
 * FreashInfo, moves its watch and second buy buttons to the BuyPosition markers and updates
 * MapViewInfo, while the other entries move theirs off-screen. Unlocking by coins, ad reward or
 * purchase all mark the scene unlocked, select it, reload the visuals and broadcast
 * FreashSceneChoose again.
 */
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;
using DarkTonic.MasterAudio;
using DG.Tweening;

public class SceneButton : SDKComponent {

	public Text sceneName;
	public Text needCoin;
	public Text needMoney;
	public Image view;
	public Image lockImage;
	public Image outLine;
	public GameObject buyButton;
	public GameObject buyButton2;
	public GameObject watchButton;
	public GDESceneDataData data;
	public bool WatchAD=false;
	public bool select;
	public UnlockAnimate taptoenter;
	public string preData;

	void Awake(){
		NotificationCenter.DefaultCenter.AddObserver (this,"FreashSceneChoose");
		NotificationCenter.DefaultCenter.AddObserver (this,"shake");
	}

	public void shake(){
		GetComponent<UnlockAnimate> ().shake ();
	}

	public void LoadData(string key){
		Main.Sington().GetGameDate().TryGetCustom<string,object,GDESceneDataData>(key, out data);
		view.sprite = Resources.Load<Sprite>("Icon/"+data.viewImage);
		needCoin.text=string.Empty+data.unLockItem.coin;
		// The usd value WatchAD marks an ad-unlocked scene, and needMoney then keeps its current
		// text.
		if(data.unLockItem.usd=="WatchAD"){
			WatchAD = true;
		}
		if(!WatchAD){
			needMoney.text = string.Empty+data.unLockItem.usd;
		}
		sceneName.text=data.sceneShowName.ToUpper();
		if(data.isunlock){
			view.color=Color.white;
			lockImage.gameObject.SetActive(false);
			buyButton.SetActive(false);
			watchButton.SetActive(false);
			buyButton2.SetActive(false);
		}else{
			// Multiplying white by 0.5 halves alpha as well, giving (0.5,0.5,0.5,0.5).
			view.color=Color.white*0.5f;
			lockImage.gameObject.SetActive(true);
			buyButton.SetActive(false);
			buyButton2.SetActive(true);
			watchButton.SetActive(true);
		}
		// Reparents the buttons to the list container so FreashSceneChoose can place them apart
		// from the entry.
		buyButton.transform.parent = transform.parent;
		watchButton.transform.parent = transform.parent;
		buyButton2.transform.parent = transform.parent;
	}

	void FreashSceneChoose(){
		taptoenter.gameObject.SetActive(false);
		// An entry whose LoadData has not run yet only hides its tap prompt.
		if(data==null){
			return;
		}
		if(Main.Sington().GetUserData().nowScene==data.Key){
			outLine.gameObject.SetActive(true);
			NotificationCenter.DefaultCenter.PostNotification (this,"FreashInfo");
			if(data.isunlock){
				taptoenter.gameObject.SetActive(true);
			}
			watchButton.transform.position=GameObject.Find("BuyPosition1").transform.position;
			buyButton2.transform.position=GameObject.Find("BuyPosition2").transform.position;
		}else{
			outLine.gameObject.SetActive(false);
			// The buttons are moved far off-screen instead of being deactivated, so the active
			// state set by LoadData is kept.
			watchButton.transform.position=new Vector3(0,-100000,0);
			buyButton2.transform.position=new Vector3(0,-100000,0);
		}

		if(Main.Sington().GetUserData().nowScene==data.Key){
			FindObjectOfType<MapViewInfo>().Show(view.sprite,data.sceneShowName.ToUpper(),!data.isunlock);
			if(data.isunlock){
				milaTor.Widget.UITween.HideTween("LockMapButton",true);
			}else{
				milaTor.Widget.UITween.ShowTween("LockMapButton",true);
			}
		}
	}

	public void OnClick(){
		Main.Sington().GetUserData().nowScene=data.Key;
		// The outline is still showing only if this entry was selected before this click, because
		// the refresh is posted below. The first click selects an unlocked scene and the second
		// click loads it.
		if(data.isunlock&&outLine.isActiveAndEnabled){
			// When CheckDestroyScene returns true, loading waits 0.1 seconds in a DOVirtual
			// delayed call.
			if(MultiSceneManage.GetSingle().CheckDestroyScene(Main.Sington ().GetUserData().nowScene)){
				DOVirtual.DelayedCall(0.1f,delegate {
					MultiSceneManage.GetSingle().LoadScene (Main.Sington().GetUserData().nowScene,null);	
					Loading.LoadScene ("ingame","Loading");
				});
			}else{
				MultiSceneManage.GetSingle().LoadScene (Main.Sington().GetUserData().nowScene,null);	
				Loading.LoadScene ("ingame","Loading");
			}
		}
		NotificationCenter.DefaultCenter.PostNotification (this,"FreashSceneChoose");
		if(data.isunlock){
			taptoenter.gameObject.SetActive(true);
			taptoenter.shake1 ();
		}else{
			taptoenter.gameObject.SetActive(false);
		}
	}

	public void OnBuy(){
		BuyYes ();
	}
	public void WhyNoAd(){
		InfoWindowsCtrl.AddNoADInfo ();
	}
	public void OnBuyByRealMoney(){
		// The purchase result comes back through the BuySucceeded override.
		Debug.Log (data.unLockItem.purchaseId);
		SDKManager.Instance ().BillItem (this,data.unLockItem.purchaseId);
	}

	public void watchADComplete(){
		data.isunlock = true;
		Main.Sington().GetUserData().nowScene=data.Key;
		LoadData(data.Key);
		MasterAudio.PlaySound("Buy");
		NotificationCenter.DefaultCenter.PostNotification (this,"FreashSceneChoose");
	}
	override public void OnRewardAdCompleted(){
		data.isunlock = true;
		Main.Sington().GetUserData().nowScene=data.Key;
		LoadData(data.Key);
		MasterAudio.PlaySound("Buy");
		NotificationCenter.DefaultCenter.PostNotification (this,"FreashSceneChoose");
	}
	override public void  BuySucceeded(){
		data.isunlock = true;
		Main.Sington().GetUserData().nowScene=data.Key;
		LoadData(data.Key);
		MasterAudio.PlaySound("Buy");
		NotificationCenter.DefaultCenter.PostNotification (this,"FreashSceneChoose");
	}

	void BuyYes(){
		// Spends coins only if money covers the coin price. Otherwise it offers the shop, passing
		// GoShop by name.
		if(Main.Sington().GetUserData().money>=data.unLockItem.coin){
		Main.Sington().GetUserData().money-=data.unLockItem.coin;
		data.isunlock = true;
		Main.Sington().GetUserData().nowScene=data.Key;
			LoadData(data.Key);
			MasterAudio.PlaySound ("Buy");
			NotificationCenter.DefaultCenter.PostNotification (this,"FreashSceneChoose");
	}else{
			InfoWindowsCtrl.AddInfo(gameObject,"Not enough cash!\nDo you wanna buy some?","GoShop");
		}
	}

	/// <summary>
	/// Opens the shop panel through the widget manager.
	/// </summary>
	void GoShop(){
		wSingleton<milaTor.Widget.WidgetManager>.Instance.Push(milaTor.Widget.WidgetName.ShopPanle);
	}

}
