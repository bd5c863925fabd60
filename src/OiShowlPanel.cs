/*
 * Shows the fuel level as a percentage, a fill image and property displayers, plus the time until
 * fuel is added, all read from OilAdder each frame. In the game scene, a level at or below 5
 * percent brings up a warning tip, a looping sound and throttled vibration, which stop once the
 * level rises or the buy canvas opens. A forever-fuel purchase replaces the display with a full
 * bar and "∞".
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using Tools;
using UnityEngine;
using UnityEngine.UI;
using milaTor.Widget;

public class OiShowlPanel : MonoBehaviour
{
    public bool autoHideInNoFreeMode;
    public Text pesentText;
    private bool isFree;
    private bool isIngame;
    public Image pesentImage;
    public Text remainText;
    private AudioSource shot;
    private bool isGameing;
    public Image realMoneyBuy_OilFlag;
    private bool useOil;
    private float oilPesentNum;
    public GameObject oilTipObj;
    public GameObject button;
    public List<PropertyDisplayer> oilStates = new List<PropertyDisplayer>();
    private bool tip15;
    private bool tip10;
    private bool tip5;
    private bool oiladdOpen;
    public UITween oilImageUiTween;

    // Use this for initialization
    private void Start()
    {
        PropertyDisplayer.SetFullValue(oilStates, Main.Sington().GetUserData().MaxOil);
        // Every mode except level mode counts as free; a panel that hides outside free mode
        // shrinks to zero scale and returns before registering any notifications.
        isFree = ModeInfo.GetSington().gameMode != NowGameMode.LevelMode;
        if (!isFree && autoHideInNoFreeMode)
        {
            transform.localScale = Vector3.zero;
            return;
        }

        shot = GetComponent<AudioSource>();
        CheckRealMoneyBuyState();
        NotificationCenter.DefaultCenter.AddObserver(this, "CheckRealMoneyBuyState");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnBuyOil");
        NotificationCenter.DefaultCenter.AddObserver(this, "SetOilDestroy");
        if (Application.loadedLevelName == "ingame")
        {
            useOil = true;
            isIngame = true;
            oilImageUiTween.enabled = false;
        }
    }
    //判断是否永久购买 做了一些UI表现
    private void CheckRealMoneyBuyState()
    {
        // Because Update calls this after FreshData, a forever purchase overwrites the percentage
        // written earlier in the same frame. It also sets isFree false, so a panel with
        // autoHideInNoFreeMode stops updating from then on.
        if (OilAddCanvas.isForEverOil()) {
            isFree = false;
            if (button && button.activeSelf) {
                button.SetActive(false);
            }
            if (pesentText) {
                pesentText.text = "∞";
            }
            if (realMoneyBuy_OilFlag) {
                realMoneyBuy_OilFlag.enabled = false;
            }
            pesentImage.fillAmount = 1;
            PropertyDisplayer.Fill(oilStates, Main.Sington().GetUserData().MaxOil);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (!isFree && autoHideInNoFreeMode)
            return;

        FreshData();
        CheckRealMoneyBuyState();
        if (useOil)
        {
            FreashReduce();
        }
    }
    /// <summary>
    /// 计数
    /// </summary>
    private void FreashReduce()
    { 
    }

    /// <summary>
    /// 显示相关信息
    /// </summary>
    public void FreshData()
    {
        float time = OilAdder.GetSington().remainAddoilTime;
        OilAdder.GetSington().SetTime(remainText, time);
        oilPesentNum = OilAdder.GetSington().OilPesent();
        // The percent is on a 0 to 100 scale: 42.6 shows "43%" and a fill of 0.426.
        pesentText.text = string.Format("{0}%", Mathf.RoundToInt(oilPesentNum));
        pesentImage.fillAmount = oilPesentNum / 100;
        PropertyDisplayer.Fill(oilStates, Mathf.RoundToInt(oilPesentNum));
        // While the buy canvas is open, oiladdOpen skips the warning block, so nothing is
        // recreated until SetOilDestroy clears it.
        if (isIngame && !oiladdOpen)
        {
            if (oilPesentNum <= 5)
            {
                if (oilTipObj == null)
                {
                    var resourcePath = "OilTip";
                    if (CarParkGameRule.single != null && CarParkGameRule.single.IsInFirstView) {
                        resourcePath += "_FirstView";
                    }
                    GameObject obj = (GameObject)Resources.Load(resourcePath);
                    oilTipObj = (GameObject)Instantiate(obj);
                    if(button!= null)
                    {
                        oilTipObj.transform.SetParent(button.transform);
                    } else
                    {
                        oilTipObj.transform.SetParent(this.transform);
                    }
                    // Parenting keeps the world pose, so the prefab's local scale, anchored
                    // position and rotation are copied back to place the tip as laid out.
                    oilTipObj.transform.localScale = obj.transform.localScale;
                    (oilTipObj.transform as RectTransform).anchoredPosition3D = (obj.transform as RectTransform).anchoredPosition3D;
                    oilTipObj.transform.localRotation = obj.transform.localRotation;
                }

                oilImageUiTween.Show();
                playShotSound(true);
                // lastVibrateTime starts at -1 so the first warning vibrates at once; with the 2
                // second limit, a vibration at 10 s allows the next only after 12 s.
                if (Time.time - lastVibrateTime > vibrateIntervalTimeLimit) {
                    Handheld.Vibrate();
                    lastVibrateTime = Time.time;
                }
            }
            else
            {
                playShotSound(false);
                destroyOilShowPanel();
                oilImageUiTween.SetShow();
            }
        }

        if (realMoneyBuy_OilFlag)
            realMoneyBuy_OilFlag.enabled = PlayerPrefs.GetInt(OilAdder.GetSington().realMoneyBuy_Oil) == 1;
    }

    private float lastVibrateTime = -1;
    public float vibrateIntervalTimeLimit = 2;

    public void playShotSound(bool isPlay)
    {
        // At zero mixer volume the sound can only be stopped; otherwise it changes only when its
        // playing state differs from the request.
        if (PersistentAudioSettings.MixerVolume != 0)
        {
            if (isPlay)
            {
                if (!shot.isPlaying)
                    shot.Play();
            }
            else
            {
                if (shot.isPlaying)
                    shot.Stop();
            }
        }
        else if (shot.isPlaying)
        {
            shot.Stop();
        }
    }

    public void destroyOilShowPanel()
    {
        if (oilTipObj != null)
        {
            Destroy(oilTipObj);
        }
    }

    //显示购买加油界面
    public void OnBuyOil()
    {
        // In game, opening the canvas resets the warning image, removes the tip, silences the
        // sound and sets oiladdOpen.
        if (OilAddCanvas.isForEverOil()) {
            return;
        }
        GameObject obj = (GameObject)Instantiate(Resources.Load("OilAddCanvas"));
        if (isIngame)
        {
            oilImageUiTween.SetShow();
            if (oilTipObj != null)
            {
                Destroy(oilTipObj);
            }
            oiladdOpen = true;
            playShotSound(false);
        }
    }

    public void SetOilDestroy()
    {
        oiladdOpen = false;
    }
}
