/*
 * Runs the cover menu: on start it plays intro tweens, shows which game modes are locked, reflects
 * saved audio volumes in the two toggles and loads the user's saved scene. Mode buttons set
 * ModeInfo's game mode and load the garage, or open an unlock panel when the mode is locked. Free
 * mode can be unlocked with in-game money or a store purchase, and the cash path ends in
 * BuySucceeded. After a short delay, Update keeps the rewarded-ad button's tween in step with ad
 * availability.
 */
using System;
using DG.Tweening;
using DarkTonic.MasterAudio;
using milaTor.Widget;
using UniLocationReplacer;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Cover : SDKComponent
{
    public string freeModePrice = "$3.99";
    public string freeModeKey = "FreeModeKey_6"; //解锁freemode的IAP的Key

    public GameObject freeTipsPrefabs;
    public int moneyCount = 3000;

    public Text UnlockMoney;

    public Toggle music;
    public Toggle sound;

    private bool isSettingOpen;

    public Text destStar;
    public Text nowStar;
    public Text destStar2;
    public Text nowStar2;
    public Text destStar3;
    public Text freeModeFriceText;

    public GameObject LockFreemodeImage;
    public GameObject nomalFreemodeImage;
    public GameObject LockLevelmodeImage;
    public GameObject nomallevelmodeImage;

    private bool canUpdate;

    public bool flag;

    private void Awake()
    {
    }

    /// <summary>
    /// Exactly one of the locked and normal images is active, chosen from ModeInfo's unlock flag;
    /// the unlock and purchase paths call this again to swap them.
    /// </summary>
    public void CheckFreeModeIsUnlock()
    {
        if (ModeInfo.GetSington().IsFreeModeUnlock)
        {
            LockFreemodeImage.SetActive(false);
            nomalFreemodeImage.SetActive(true);
        }
        else
        {
            LockFreemodeImage.SetActive(true);
            nomalFreemodeImage.SetActive(false);
        }
    }

    public void CheckLevelModeIsUnlock()
    {
        if (ModeInfo.GetSington().IsLevelModeUnlock)
        {
            LockLevelmodeImage.SetActive(false);
            nomallevelmodeImage.SetActive(true);
        }
        else
        {
            LockLevelmodeImage.SetActive(true);
            nomallevelmodeImage.SetActive(false);
        }
    }

    // Use this for initialization
    private void Start()
    {
        UnlockMoney.text = moneyCount.ToString();
        UITween.ShowTween("Cover");
        UITween.SetTweenHide("ShowModeButton");
        // The starting ad readiness is cached so ManageThreeButton reacts only to later changes.
        flag = SDKManager.Instance().IsRewardAdReady();
        // The mode buttons were hidden one line earlier and come back after a 0.1 second delay.
        DOVirtual.DelayedCall(0.1f, () => { UITween.ShowTween("ShowModeButton"); }); //检查模块解锁状态
        CheckFreeModeIsUnlock();
        CheckLevelModeIsUnlock();
        #region music

        // Only a zero volume turns a toggle off; any other saved value leaves the toggle as set in
        // the scene.
        if (PersistentAudioSettings.MixerVolume == 0)
        {
            sound.isOn = false;
        }
        if (PersistentAudioSettings.MusicVolume == 0)
        {
            music.isOn = false;
        }

        #endregion

        Main.Sington();
        MultiSceneManage.GetSingle().LoadScene(Main.Sington().GetUserData().nowScene); 
        // A value of 1 shows the tips prefab once; writing 2 keeps it from showing on later visits
        // to this menu.
        if (PlayerPrefs.GetInt("canunlock") == 1)
        {
            Instantiate(freeTipsPrefabs);
            PlayerPrefs.SetInt("canunlock", 2);
        }
        // ManageThreeButton stays idle for the first 1.5 seconds, leaving the ad button's tween
        // alone while the opening tweens play.
        DOVirtual.DelayedCall(1.5f, () => { canUpdate = true; });
    }

    public void OnSound(bool ison)
    {
        if (ison)
        {
            PersistentAudioSettings.MixerVolume = 1;
        }
        else
        {
            PersistentAudioSettings.MixerVolume = 0;
        }
    }

    public void OnMusic(bool ison)
    {
        if (ison)
        {
            PersistentAudioSettings.MusicVolume = 1;
        }
        else
        {
            PersistentAudioSettings.MusicVolume = 0;
        }
    }

    /// <summary>
    /// isSettingOpen must follow every show and hide of the panel, which is why OnCloseSetting
    /// clears it as well.
    /// </summary>
    public void OnSetting()
    {
        if (!isSettingOpen)
        {
            isSettingOpen = true;
            UITween.ShowTween("Setting", true);
        }
        else
        {
            isSettingOpen = false;
            UITween.HideTween("Setting", true);
        }
    }

    public void OnCloseSetting()
    {
        isSettingOpen = false;
        UITween.HideTween("Setting", true);
    }

    public void OnHelp()
    {
        ChangeScene.StartChange("Help", 2f);
    }


    #region Button

    public void OnProMode()
    {
        PlayerPrefs.SetInt("freeMode", 0);
        ModeInfo.GetSington().gameMode = NowGameMode.SandMode;
        // The first press ever goes straight into the game at level 1; every later press opens the
        // garage.
        if (PlayerPrefs.GetInt("FristTime", 0) == 0)
        {
            PlayerPrefs.SetInt("FristTime", 1);
            Main.Sington().GetUserData().nowlevel = 1;
            Loading.LoadScene("ingame", "Loading");
        }
        else
        {
            Loading.LoadScene("Garage", "Loading");
        }
    }

    public void OnFreeModePlay() //Free run Mode  开始游戏
    {
        ModeInfo.GetSington().gameMode = NowGameMode.FreeMode;
        Loading.LoadScene("Garage", "Loading");
    }

    public void OnLevelModePlay()//Level Mode  开始游戏
    {
        ModeInfo.GetSington().gameMode = NowGameMode.LevelMode;
        Loading.LoadScene("Garage", "Loading");
    }

    /// <summary>
    /// When free mode is locked, its unlock panel opens and the view is logged instead of a scene
    /// loading.
    /// </summary>
    public void OnFreeMode()
    {
        if (ModeInfo.GetSington().IsFreeModeUnlock)
        {
            PlayerPrefs.SetInt("freeMode", 1);
            ModeInfo.GetSington().gameMode = NowGameMode.FreeMode;
             Loading.LoadScene("Garage", "Loading");
        }
        else
        {
            UITween.ShowTween("FreeModePanel", true);
            AnalyticsEvent.LogItemShowMenuEvent(" Free run Mode");
        }
    }

    public void OnlevelMode()
    {
        if (ModeInfo.GetSington().IsLevelModeUnlock)
        {
            PlayerPrefs.SetInt("freeMode", 1);
            ModeInfo.GetSington().gameMode = NowGameMode.LevelMode;
            Loading.LoadScene("Garage", "Loading");
        }
        else
        {
            UITween.ShowTween("LevelModePanel", true);
            AnalyticsEvent.LogItemShowMenuEvent(" Level Mode");
        }
    }

    public void HideFreePanel()
    {
        UITween.HideTween("FreeModePanel", true);
    }

    public void HideLevelPanel()
    {
        UITween.HideTween("LevelModePanel", true);
    }

    public void FreshStarNumber()
    {
        // Both star counters share one "/"-prefixed target; destStar3 shows it without the slash,
        // and the price label takes freeModePrice.
        destStar.text = "/" + GameConfiguration.NeedUnlockStar;
        nowStar.text = GameConfiguration.GetNowUnLockStar() + "";
        destStar2.text = "/" + GameConfiguration.NeedUnlockStar;
        nowStar2.text = nowStar.text;
        destStar3.text = GameConfiguration.NeedUnlockStar + ""; 
        freeModeFriceText.text = freeModePrice;
    }

    // 金币解锁 内购解锁 分享解锁
    public void OnCashBuy() //unlock
    {
        // Example: with moneyCount 3000 and 4500 money, the balance drops to 1500 and free mode
        // unlocks; with 2500, an info window offers the shop and nothing is deducted.
        if (Main.Sington().GetUserData().money >= moneyCount)
        {
            MasterAudio.PlaySound("Buy");
            Main.Sington().GetUserData().money -= moneyCount;
            BuySucceeded();
        }
        else
        {
            InfoWindowsCtrl.AddInfo(gameObject, "Not enough cash!\nDo you wanna buy some?", "GoShop");
        }
    }

    public void OnRealMoneyBuy()
    {
        SDKManager.Instance().BillItem(this, GetFreeModePurchaseKey());
    }

    public string GetFreeModePurchaseKey()
    {
        return freeModeKey;
    }

    /// <summary>
    /// Sets the unlock flag directly, hides the panel and refreshes the images; UnlockFreeMode does
    /// the same for free mode.
    /// </summary>
    public void UnlockLevelMode()
    {
        ModeInfo.GetSington().IsLevelModeUnlock = true;
        UITween.HideTween("LevelModePanel", true);
        CheckLevelModeIsUnlock();
        UITween.SetTweenTarget("ShowModeButton");
    }

    public void UnlockFreeMode()
    {
        ModeInfo.GetSington().IsFreeModeUnlock = true;
        UITween.HideTween("FreeModePanel", true);
        CheckFreeModeIsUnlock();
        UITween.SetTweenTarget("ShowModeButton");
    }

    /// <summary>
    /// Unlocks free mode through ModeInfo, closes its panel and swaps the images.
    /// </summary>
    public override void BuySucceeded()
    {
        ModeInfo.GetSington().UnlockFreeMode();
        HideFreePanel();
        CheckFreeModeIsUnlock();
    }

    /// <summary>
    /// Opens the shop widget, plays its move tween and closes the free-mode panel behind it.
    /// </summary>
    private void GoShop()
    {
        WidgetManager.Instance.Push(WidgetName.ShopPanle, true, true,
            false, false);

        UITween.ShowTween("Shopmove");

        HideFreePanel();
    }

    #endregion


    public void OpenInfo()
    {
        GameObject obj = (GameObject)Instantiate(Resources.Load("InfoContact"));
    }
    public void ManageThreeButton()
    {
        // The "hasad" tween is set once per change in readiness, not every frame.
        if (SDKManager.Instance().IsRewardAdReady() != flag)
        {
            flag = SDKManager.Instance().IsRewardAdReady();
            if (flag == true)
            {
                UITween.SetTweenShow("hasad");
            }             
            else
            { 
                UITween.SetTweenTarget("hasad");
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (canUpdate)
        {
            ManageThreeButton();
        }
    }
}
