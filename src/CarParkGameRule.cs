using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CnControls;
using DG.Tweening;
using FluffyUnderware.Curvy;
using milaTor.Widget;

public class CarParkGameRule : MonoBehaviour
{
    public int peopleRewardOnePeople = 100;
    public int getNum;
    public TruckUi truckUI;
    public float time = 100;
    public float hp = 3;
    public bool enableCloseByRadioButton = true;
    public string firstCameraViewName = "FristCamera";
    public SmoothFollow followCamera;

    public InGameMission ingameMission;
    public MissionArrow arrow;
    public bool arrowLookOther = false;


    public GameObject player;
    public RCCCarControllerV2 userCar;
    [SerializeField]
    CarMachineCtrl _userCarMachineCtrl;
    [SerializeField]
    Rigidbody _userCarRigidbody;
    public bool IsInFirstView
    {
        get
        {
            if (followCamera != null && firstCameraViewName == followCamera.nowFollowData.name)
            {
                return true;
            }
            return false;
        }
    }
    public CarMachineCtrl userCarMachineCtrl
    {
        get
        {
            return GetUserCarComponent<CarMachineCtrl>(ref _userCarMachineCtrl, userCar);
        }
    }

    public Rigidbody userCarRigidbody
    {
        get
        {
            return GetUserCarComponent<Rigidbody>(ref _userCarRigidbody, userCar);
        }
    }

    /// <summary>
    /// The cached component is refreshed whenever the bus object changes and is set to null when
    /// there is no bus, so a respawned bus is never served a stale component.
    /// </summary>
    public static T GetUserCarComponent<T>(ref T target, RCCCarControllerV2 userCar) where T : Component
    {
        if (userCar == null)
        {
            target = null;
        }
        else if (target == null || target.gameObject != userCar.gameObject)
        {
            target = userCar.GetComponent<T>();
        }
        return target;
    }

    public BusRoadInfo busRoadInfo;
    public string nowCameraName;
    public CarParkUICtrl uiCtrl;
    public int nowCameraIndex;
    public bool decreaseTime = true;
    public bool loadExcelData = false;
    public GameDataEditor.GDELevelDataData nowLevelData;
    public bool isFail = false;
    public bool isWin = false;
    public int missionCount = 0;
    public GameObject finalPoint;
    public bool EditorLevel = false;

    public int level
    {
        get { return Main.Sington().GetUserData().nowlevel; }
    }
    public float carInitUpOffset = 3f;

    public string[] MusicList;
    public string[] MusicList_FreeMode;
    public string[] MusicList_LevelMode;
    public int nowMuiscIndex = 0;

    private int nowGoods = 0;
    public Image blackPanel;
    [ContextMenu("SetScene")]
    public void SetScene()
    {
        Main.Sington().GetUserData().nowScene = "scene1";
    }

    void Awake()
    {
        // single is set before the scene is loaded, so a map already loaded hands its traffic
        // system to this session; Start relies on MultiSceneManage.nowScene.
        single = this;
        MultiSceneManage.GetSingle().LoadScene(Main.Sington().GetUserData().nowScene);

        // show advertising in free mode and level mode
        if (ModeInfo.GetSington().gameMode == NowGameMode.FreeMode
            || ModeInfo.GetSington().gameMode == NowGameMode.LevelMode)
        {
            SDKManager.Instance()
                .ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
        }

        blackPanel.gameObject.SetActive(true);
        // The black panel fades to clear over 3 seconds and is then deactivated, so it no longer
        // covers the UI.
        blackPanel.DOColor(new Color(0, 0, 0, 0), 3f).OnComplete(BlackPanelChangeOver);
    }


    private float s1Time;
    private float s2Time;
    private float s3Time;

    /// <summary>
    /// 关闭背景画面
    /// </summary>
    public void BlackPanelChangeOver()
    {
        blackPanel.gameObject.SetActive(false);
    }

    public void ShowAD()
    {
        SDKManager.Instance()
            .ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
    }

    public string[] cameraList = new string[] { };
    public static CarParkGameRule single;

    public GameObject freeModeShow;
    public GameObject proModeShow;
    public bool isFreeMode = false;
    public EasyTrafficSystem trafficSystem;

    public GameObject freeModeUnLockTip;

    public EasyPrefabNode levelCreator;

    public GameObject controlRoot;


    public SetCarPositionNode carStartPosition;
    /// <summary>
    /// Startup order matters: the level prefab must exist before the start node is read, the bus
    /// must be spawned before the cameras, minimap nodes and UI are bound to it, and ShowEnginStart
    /// needs userCar to set CarControl.
    /// </summary>
    void Start()
    {
        ClearExtraPoint();
 
        followCamera.OnChangeCamera = CameraViewChangeEvent;
        ToggleSkipButton(false);

        NotificationCenter.DefaultCenter.AddObserver(this, "MissionComplete");

        // A time of 1 keeps Update from failing on the first frame in modes that never load a
        // level time; level mode overwrites it with the level's own time.
        time = 1;

        // The bus prefab's own transform is the last fallback spawn pose, used when no start node
        // or stored position applies.
        GameObject temp_car = (GameObject)Resources.Load("Bus/" + Main.Sington().GetUserData().nowcar);

        Vector3 carposition = temp_car.transform.position + Vector3.up * carInitUpOffset;
        Quaternion carrotation = temp_car.transform.rotation;

        uiCtrl.missionUiControl.InitMapSelectCreater();
        if (ModeInfo.GetSington().gameMode == NowGameMode.SandMode)
        {
            levelCreator = ((GameObject)Instantiate(Resources.Load("Level/Level_SandBoxMode_" + Main.Sington().GetUserData().nowScene))).GetComponent<EasyPrefabNode>();

            if (BusMissionManage.single == null)
            {
                BusMissionManage.single = levelCreator.GetComponent<BusMissionManage>();
            }
            BusMissionManage.single.Init();
            levelCreator.LoadAssetWithtAsync(null);
            BusMissionManage.single.InitMissionItemId();

            CreateSandModeMapNode();
            decreaseTime = false;
        }

        if (ModeInfo.GetSington().gameMode == NowGameMode.FreeMode)
        {
            levelCreator = ((GameObject)Instantiate(Resources.Load("Level/Level_SandBoxMode_" + Main.Sington().GetUserData().nowScene + "s"))).GetComponent<EasyPrefabNode>();
            levelCreator.LoadAssetWithtAsync(null);

            decreaseTime = false;
        }

        SetCarPositionNode temp_carstartP;
        if (ModeInfo.GetSington().gameMode == NowGameMode.LevelMode)
        {
            levelCreator = ((GameObject)Instantiate(Resources.Load("Level/level" + level))).GetComponent<EasyPrefabNode>();
            decreaseTime = true;

            nowLevelData = Main.Sington().GetNowLevelData(level);
            time = nowLevelData.Time;


            levelCreator.LoadAssetWithtAsync(null);
            temp_carstartP = levelCreator.GetComponentInChildren<SetCarPositionNode>();
            carposition = temp_carstartP.transform.position + Vector3.up * carInitUpOffset;
            carrotation = temp_carstartP.transform.rotation;
        }

        if (ModeInfo.GetSington().gameMode == NowGameMode.SandMode)
        {
            SetBus.instance.ToggleStation(false);
        }
        else
        {
            SetBus.instance.ToggleStation(true);
        }

        // For sandbox and free modes the first entry of a scene, or a stored zero position, uses
        // the level start node and saves that pose; every later entry resumes from the stored
        // pose.
        if (ModeInfo.GetSington().gameMode != NowGameMode.LevelMode)
        {
            if (levelCreator != null)
            {
                carStartPosition = levelCreator.GetComponentInChildren<SetCarPositionNode>();
            }
            Debug.Log(MultiSceneManage.GetSingle().nowScene.name);
            if (PlayerPrefs.GetInt(SceneItem.GetModeKey() + "FristTimeFreeModeEnterGame" + MultiSceneManage.GetSingle().nowScene.sceneName, 0) == 0
                || MultiSceneManage.GetSingle().nowScene.oldCarPosition() == Vector3.zero)
            {
                PlayerPrefs.SetInt(SceneItem.GetModeKey() + "FristTimeFreeModeEnterGame" + MultiSceneManage.GetSingle().nowScene.sceneName, 1);
                if (carStartPosition != null)
                {
                    carposition = carStartPosition.transform.position + Vector3.up * carInitUpOffset;
                    carrotation = carStartPosition.transform.rotation;
                    MultiSceneManage.GetSingle().nowScene.StoreCarPosition(carposition, carrotation.eulerAngles);
                }
            }
            else
            {
                carposition = MultiSceneManage.GetSingle().nowScene.oldCarPosition();
                carrotation = Quaternion.Euler(MultiSceneManage.GetSingle().nowScene.oldCarAngle());
            }
        }

        // Sandbox mode always spawns from the stored pose and overrides the choice made above; the
        // up offset is added here because the stored pose is kept without it.
        if (ModeInfo.GetSington().gameMode == NowGameMode.SandMode)
        {
            carposition = MultiSceneManage.GetSingle().nowScene.oldCarPosition() + Vector3.up * carInitUpOffset;
            carrotation = Quaternion.Euler(MultiSceneManage.GetSingle().nowScene.oldCarAngle());
        }

        GameObject temp_userCar = ((GameObject)Instantiate(temp_car,
                                                          carposition,
                                                          carrotation));

        userCar = temp_userCar.GetComponent<RCCCarControllerV2>();
        busRoadInfo = userCar.GetComponentInChildren<BusRoadInfo>();

        // The bus's motion is cleared on spawn, and the controller is enabled half a second later
        // so physics can settle after the drop from carInitUpOffset.
        temp_userCar.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        temp_userCar.GetComponent<Rigidbody>().velocity = Vector3.zero;

        ToggleUserCarEnable(true, 0.5f);

        if (ModeInfo.GetSington().gameMode == NowGameMode.FreeMode)
        {
            Invoke("ShowFreeModeTip", 2f);
        }

        userCarMachineCtrl.InitUI();

        if (ModeInfo.GetSington().gameMode != NowGameMode.SandMode)
        {
            NotificationCenter.DefaultCenter.PostNotification(this, "createMissionMapNode");
            ShowEnginStart();
        }
        else
        {
            MiniMapPoint temp_mappoint = userCar.GetComponent<MiniMapPoint>();
            if (temp_mappoint != null && temp_mappoint.IsMissionmapNode())
            {
                temp_mappoint.createMissionMapNode();
            }
        }

        followCamera.target = userCar.transform;

        OverrideLanvozaCamera[] listcam = userCar.GetComponents<OverrideLanvozaCamera>();
        foreach (OverrideLanvozaCamera ocam in listcam)
        {
            ocam.OverrideTargetData(followCamera);
        }

        ChangeToLookMain();

        nowCameraIndex = 0;
        PlayerPrefs.SetInt("NowCamera", nowCameraIndex);
        // The camera index resets to 0 on every start and is saved, so ResetCamera always reads a
        // valid index for this session.
        followCamera.ChangeCameraByName(cameraList[nowCameraIndex], true);

        Invoke("PlayMusic", 0.5f);
        StartCoroutine("DetactTime");

        InvokeRepeating("FreashLookTarget", 0.1f, 1f);

        if (ModeInfo.GetSington().gameMode == NowGameMode.LevelMode)
        {
            uiCtrl.additionGameTimeText.AddRange(userCarMachineCtrl.additionGameTimeText);
            uiCtrl.additionCurrentTimeProperty.AddRange(userCarMachineCtrl.additionCurrentTimeProperty);
            uiCtrl.additionBestTimeProperty.AddRange(userCarMachineCtrl.additionBestTimeProperty);

            uiCtrl.SetLevelTimeInfo(time, nowLevelData.g1st, nowLevelData.g2st, nowLevelData.g3st);
        }
        uiCtrl.Init();
        // The win panel's video button plays the reward ad and pays the extra when it completes.
        if (additionRewardButton != null)
        {
            additionRewardButton.availableActionButton = button => SDKManager.Instance().WatchRewardAd(button);
            additionRewardButton.finishWatchAdActionButton = button => SuccessGetAdditionRewoard(button.gameObject);
        }
        // This is posted a little later so listeners created during this frame's Start calls can
        // receive it.
        DOVirtual.DelayedCall(0.1f, () => { NotificationCenter.DefaultCenter.PostNotification(this, "AddToAnotherMap"); });
    }

    void CreateSandModeMapNode()
    {
        MiniMapPoint[] list = levelCreator.GetComponentsInChildren<MiniMapPoint>();
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i].IsMissionmapNode())
            {
                list[i].createMissionMapNode();
            }
        }
    }

    public void ShowFreeModeTip()
    {
        UITween.ShowTween("FreeModeTip");
        Invoke("HideFreeModeTip", 4f);
    }

    public void HideFreeModeTip()
    {
        UITween.HideTween("FreeModeTip");
    }

    public void StartTime()
    {
    }


    public void ToggleUserCarEnable(bool flag, float delayTime = 0f)
    {
        if (delayTime > 0)
        {
            DOVirtual.DelayedCall(delayTime, () => { userCar.enabled = flag; });
        }
        else
        {
            userCar.enabled = flag;
        }
    }

    /// <summary>
    /// 从上个场景切换到本场景会需要清除附加的导航路径（剩下的）
    /// </summary>
    void OnDestroy()
    {
        ClearExtraPoint();
    }


    private Transform temp_StoreCarPosition;
    public GameObject oldTarget;
    // 存储玩家位置
    public void StorePosition()
    {
        if (ModeInfo.GetSington().gameMode == NowGameMode.FreeMode)
        {
            if (temp_StoreCarPosition == null)
            {
                temp_StoreCarPosition = new GameObject("temp_StoreCarPosition").transform;
            }

            temp_StoreCarPosition.position = userCar.transform.position;
            // The free-mode stored pose keeps only the position; the rotation of the new object is
            // the identity rotation.
            trafficNavitation.SetToNavigationPosition(temp_StoreCarPosition.position, temp_StoreCarPosition, true);

            MultiSceneManage.GetSingle().nowScene.StoreCarPosition(temp_StoreCarPosition.position, temp_StoreCarPosition.rotation.eulerAngles);
        }
    }

    /// <summary>
    /// 将车辆退回到最近点中
    /// </summary>
    public void OnResetPosition()
    {
        // The bus is reset 3 units above the last traffic point and given zero speed, so it drops
        // back onto the road.
        Vector3 temp_oldc = new Vector3(trafficSystem.oldCarPosition.x, trafficSystem.oldCarPosition.y + 3f, trafficSystem.oldCarPosition.z);

        userCar.transform.position = temp_oldc;
        userCar.transform.eulerAngles = trafficSystem.oldCarAngle;
        userCar.speed = 0;
        userCar.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
    }

    /// <summary>
    /// When no other target remains, the arrow falls back to the main target.
    /// </summary>
    void FreashLookTarget()
    {
        arrow.lookTarget = ingameMission.GetNearestTarget(userCar.transform, arrowLookOther);
        if (arrowLookOther && arrow.lookTarget == null)
        {
            ChangeToLookMain();
        }
    }

    public void ChangeToLookOther()
    {
        arrow.ChangeColor(Color.red);
        arrowLookOther = true;
    }
    public void ChangeToLookMain()
    {
        arrow.ChangeColor(Color.green);
        arrowLookOther = false;
    }
        
    public void CarDead()
    {
        Invoke("DeadAndSetCameraFix", 1f);
    }

    void DeadAndSetCameraFix()
    {
        // The camera follows a fixed copy of the crash pose so it stops moving with the bus.
        GameObject temp = new GameObject();
        temp.transform.position = userCar.transform.position;
        temp.transform.eulerAngles = userCar.transform.eulerAngles;

        followCamera.target = temp.transform;

        followCamera.ChangeCameraByName("CarBack", true);
        followCamera.nowFollowData.useShake = false;
        ShowOutSideOver();
    }

    /// <summary>
    /// Steps the best-time display down through the star limits as time runs out, hiding one star
    /// each time a limit passes. It assumes g3st &gt;= g2st &gt;= g1st; in sandbox and free modes
    /// nowLevelData is not loaded here.
    /// </summary>
    IEnumerator DetactTime()
    {
        s1Time = nowLevelData.g1st;
        s2Time = nowLevelData.g2st;
        s3Time = nowLevelData.g3st;

        uiCtrl.bestTime.text = uiCtrl.GetTimeString(s3Time);
        while (time > s3Time)
        {
            yield return null;
        }
        UITween.HideTween("BestStar3");

        uiCtrl.bestTime.text = uiCtrl.GetTimeString(s2Time);
        while (time > s2Time)
        {
            yield return null;
        }
        UITween.HideTween("BestStar2");

        uiCtrl.bestTime.text = uiCtrl.GetTimeString(s1Time);
        while (time > s1Time)
        {
            yield return null;
        }
        UITween.HideTween("BestStar1");
        uiCtrl.bestTime.text = uiCtrl.GetTimeString(s1Time);
    }

    public string PlayNextMuisc(int step = 1)
    {
        if (ModeInfo.GetSington().gameMode == NowGameMode.FreeMode)
        {
            nowMuiscIndex = nowMuiscIndex + step;

            if (!enableCloseByRadioButton)
            {
                // With closing off, the index wraps both ways: a step of -1 from 0 gives Length-1,
                // and Length gives 0. With closing on, stepping past the end stops the playlist
                // and sets the index to -1, so the next step of 1 starts again at 0.
                nowMuiscIndex = (nowMuiscIndex + MusicList_FreeMode.Length) % MusicList_FreeMode.Length;
            }

            if (nowMuiscIndex < MusicList_FreeMode.Length)
            {
                // Index 0 restarts the mode's playlist before the clip is triggered, so music
                // comes back after it has been stopped.
                if (nowMuiscIndex == 0)
                {
                    DarkTonic.MasterAudio.MasterAudio.StartPlaylist("PlaylistController", "Freemode");
                }
                DarkTonic.MasterAudio.MasterAudio.TriggerPlaylistClip("PlaylistController", MusicList_FreeMode[nowMuiscIndex]);

                return MusicList_FreeMode[nowMuiscIndex];
            }
            else
            {
                DarkTonic.MasterAudio.MasterAudio.StopPlaylist("PlaylistController");
                nowMuiscIndex = -1;

                return string.Empty;
            }
        }
        else if (ModeInfo.GetSington().gameMode == NowGameMode.LevelMode)
        {
            nowMuiscIndex = nowMuiscIndex + step;

            if (!enableCloseByRadioButton)
            {
                nowMuiscIndex = (nowMuiscIndex + MusicList_LevelMode.Length) % MusicList_LevelMode.Length;
            }

            if (nowMuiscIndex < MusicList_LevelMode.Length)
            {
                if (nowMuiscIndex == 0)
                {
                    DarkTonic.MasterAudio.MasterAudio.StartPlaylist("PlaylistController", "LevelMode");
                }
                DarkTonic.MasterAudio.MasterAudio.TriggerPlaylistClip("PlaylistController", MusicList_LevelMode[nowMuiscIndex]);

                return MusicList_LevelMode[nowMuiscIndex];
            }
            else
            {
                DarkTonic.MasterAudio.MasterAudio.StopPlaylist("PlaylistController");
                nowMuiscIndex = -1;

                return string.Empty;
            }
        }
        else
        {
            nowMuiscIndex = nowMuiscIndex + step;

            if (!enableCloseByRadioButton)
            {
                nowMuiscIndex = (nowMuiscIndex + MusicList.Length) % MusicList.Length;
            }

            if (nowMuiscIndex < MusicList.Length)
            {
                if (nowMuiscIndex == 0)
                {
                    DarkTonic.MasterAudio.MasterAudio.StartPlaylist("PlaylistController", "InGame");
                }
                DarkTonic.MasterAudio.MasterAudio.TriggerPlaylistClip("PlaylistController", MusicList[nowMuiscIndex]);


                return MusicList[nowMuiscIndex];
            }
            else
            {
                DarkTonic.MasterAudio.MasterAudio.StopPlaylist("PlaylistController");
                nowMuiscIndex = -1;

                return string.Empty;
            }

        }
    }

    void PlayMusic()
    {
        if (ModeInfo.GetSington().gameMode == NowGameMode.FreeMode)
        {
            DarkTonic.MasterAudio.MasterAudio.StartPlaylist("PlaylistController", "Freemode");
        }
        else if (ModeInfo.GetSington().gameMode == NowGameMode.LevelMode)
        {
            DarkTonic.MasterAudio.MasterAudio.StartPlaylist("PlaylistController", "LevelMode");
        }
        else
        {
            DarkTonic.MasterAudio.MasterAudio.StartPlaylist("PlaylistController", "InGame");

        }
    }

    public bool isPasue = false;
    public bool isAtOnce;
    private bool isInSuidao = false;
    int bonue = 0;
    int getnewstart = 0;
    public Text RewordText;
    public UnityEngine.Events.UnityAction openDoorAction;
    public UnityEngine.Events.UnityAction closeDoorAction;
    private bool enginIsStart = false;
    public UITween engineTween;

    public void StopTime()
    {
        isPasue = true;
    }

    public void ResetTime()
    {
        isPasue = false;
    }

    /// <summary>
    /// The timeout check runs even when the countdown is off; isFail keeps the fail screen from
    /// being scheduled more than once.
    /// </summary>
    void Update()
    {
        if (isPasue)
        {
            return;
        }

        if (decreaseTime)
        {
            time -= Time.deltaTime;
        }

        if (time <= 0)
        {
            if (!isFail)
            {
                isFail = true;

                uiCtrl.ShowInfo("Time Out!");
                DOVirtual.DelayedCall(1, ShowFail);
                DarkTonic.MasterAudio.MasterAudio.PlaySound("TimeOut");
            }
        }

        // Counts how long the first-person camera is used; this accumulates only while not paused.
        if (followCamera.nowFollowData.name == firstCameraViewName)
        {
            ingameMission.firstCameraKeepTime += Time.deltaTime;
        }
    }

    void ShowFail()
    {
        isFail = true;

        ShowAD();
        TimeManager.scale = 0f;
        uiCtrl.OpenFail();
        StorePosition();
    }

    void ShowOutSideOver()
    {
        // Time is slowed to half while the accident message shows, then frozen by ShowFail.
        TimeManager.scale = 0.5f;
        uiCtrl.ShowInfo("Accident!");
        DOVirtual.DelayedCall(2, ShowFail);
        DarkTonic.MasterAudio.MasterAudio.PlaySound("TimeOut");
    }

    void MissionComplete(NotificationCenter.Notification note)
    {
        isWin = true;

        TimeManager.scale = 0.5f;

        DarkTonic.MasterAudio.MasterAudio.StopAllPlaylists();
        DarkTonic.MasterAudio.MasterAudio.PlaySound("LevelComplete");
        DOVirtual.DelayedCall(2, ShowWinUI);
    }

    public void ResetCamera()
    {
        followCamera.ChangeCameraByName(cameraList[PlayerPrefs.GetInt("NowCamera")], true);
    }

    public void ChangeGetOnBusCamera()
    {
        if (cameraList[nowCameraIndex] == firstCameraViewName)
        {
            followCamera.ChangeCameraByNameWithFade("GetOnBus", 0.5f, 0f);
        }
        else
        {
            followCamera.ChangeCameraByName("GetOnBus", true);
        }
    }

    public void ChangeWorkPlaceCamera()
    {
        if (cameraList[nowCameraIndex] == firstCameraViewName)
        {
            followCamera.ChangeCameraByNameWithFade("WorkView", 0.5f, 0f);
        }
        else
        {
            followCamera.ChangeCameraByName("WorkView", true);
        }
    }

    public void CameraNextChange()
    {
        if (!userCar.canControl || isInSuidao)
        {
            return;
        }
        nowCameraIndex = nowCameraIndex + 1;

        if (nowCameraIndex == cameraList.Length)
        {
            nowCameraIndex = 0;
        }
        PlayerPrefs.SetInt("NowCamera", nowCameraIndex);

        // A switch into or out of the first-person view fades; any other change cuts straight.
        if (cameraList[(nowCameraIndex - 1 + cameraList.Length) % cameraList.Length] == firstCameraViewName
           || cameraList[nowCameraIndex] == firstCameraViewName)
        {
            followCamera.ChangeCameraByNameWithFade(cameraList[nowCameraIndex], 0.5f, 0f);
        }
        else
        {
            followCamera.ChangeCameraByName(cameraList[nowCameraIndex], true);
        }
    }

    public void CameraViewChangeEvent(Transform starget, SmoothFollowData nowsfdata)
    {
        CheckUIBusInfo();
        ChangeNavigationMap();
    }
    /// <summary>
    /// 检测UIBusInfo
    /// </summary>
    void CheckUIBusInfo()
    {
        // The bus info panel is hidden in the first-person view.
        bool isInFirstCameraState = cameraList[nowCameraIndex] == firstCameraViewName;
        if (isInFirstCameraState)
        {
            UITween.SetTweenHide("UIBusInfo");
        }
        else
        {
            UITween.SetTweenTarget("UIBusInfo");
        }
    }

    /// <summary>
    /// 检测地图显示和给地图上的图标排序。
    /// 锁定地图显示
    /// </summary>
    public void ChangeNavigationMap()
    {
        // Reading currentNavitaionMinimap also sets MiniMap.currentShowingmap, so every path below
        // is moved onto the same map.
        var temp_selectMap = currentNavitaionMinimap;

        for (int i = 0; i < trafficNavitation.targetNavigationList.Count; i++)
        {
            trafficNavitation.ChangeNavigationMapParent(trafficNavitation.targetNavigationList[i], temp_selectMap);
            trafficNavitation.targetNavigationList[i].FreshPathNavigation_Map();
        }
        minimap.CheckShowingMap();
        MiniMap.drivingViewMaps.CheckShowingMap();
        minimap.FreashPoints();
        MiniMap.drivingViewMaps.FreashPoints();
    }

    public void CameraChangeToSui()
    {
        Debug.Log("enter");
        isInSuidao = true;
        if (cameraList[nowCameraIndex] == firstCameraViewName)
        {
            Debug.Log("enter");
            return;
        }
        // The index steps back one so that ExitSuiChangeCamera's CameraNextChange returns to the
        // view used before the tunnel.
        nowCameraIndex = nowCameraIndex - 1;
        if (nowCameraIndex < 0)
        {
            nowCameraIndex += cameraList.Length;
        }

        if (isAtOnce)
        {
            followCamera.ChangeCameraByNameWithFade(cameraSuiName, 0.5f, 0f);
        }
        else
        {
            followCamera.ChangeCameraByName(cameraSuiName, true);
        }
    }

    public string cameraSuiName = "CameraSui";

    public void ExitSuiChangeCamera()
    {
        isInSuidao = false;
        if (cameraList[nowCameraIndex] == firstCameraViewName)
        {
            Debug.Log("enter");
            return;
        }
        CameraNextChange();
    }

    public void ChangeCameraByName(GameObject buttontarget)
    {
        for (int i = 0; i < uiCtrl.cameraButtons.Length; i++)
        {
            uiCtrl.cameraButtons[i].ChangeToNormal();
        }
        nowCameraName = buttontarget.GetComponent<TwoStateButton>().buttonName;
        buttontarget.GetComponent<TwoStateButton>().ChangeToSelect();


        followCamera.ChangeCameraByName(nowCameraName, true);
    }

    public void ChangeBackCameraFar()
    {
        uiCtrl.cameraButtons[3].GetComponent<TwoStateButton>().buttonName = "CarBack2";

        if (followCamera.nowFollowData.name == "CarBack")
        {
            ChangeCameraByName(uiCtrl.cameraButtons[3].gameObject);
        }
    }

    public void ChangeBackCameraNear()
    {
        uiCtrl.cameraButtons[3].GetComponent<TwoStateButton>().buttonName = "CarBack";

        if (followCamera.nowFollowData.name == "CarBack2")
        {
            ChangeCameraByName(uiCtrl.cameraButtons[3].gameObject);
        }
    }

    public void ChangeBackCameraAngle45()
    {
        followCamera.GetComponent<CarBackCameraDeal>().useAngel = true;
    }

    public void ChangeBackCameraAngle0()
    {
        if (followCamera != null)
        {
            followCamera.GetComponent<CarBackCameraDeal>().useAngel = false;
        }
    }


    private int bonusReward = 1000;

    void ShowWinUI()
    {
        TimeManager.scale = 0f;

        ShowWinUIRatemeCallBack();
    }

    [ContextMenu("playwin")]
    void ShowWinUIRatemeCallBack()
    {
        ShowAD();
        uiCtrl.OpenWin();

        UITween.SetTweenHide("winOver");
        UITween.SetTweenHide("winOverButton");
        UITween.SetTweenHide("Star1");
        UITween.SetTweenHide("Star2");
        UITween.SetTweenHide("Star3");

        // Star one needs any time left, star two more than g2st and star three more than g3st.
        // Only stars above the best recorded earn money: with 1 star recorded and 3 earned, at 50
        // money per star, the bonus is 2 × 50 = 100.
        int gets = 0;
        float starWaitTime = 1f;
        if (time > 0)
        {
            starWaitTime = starWaitTime + 0.3f;
            UITween.ShowTween("Star1");
            gets = gets + 1;
            nowLevelData.mission1Completed = true;
        }
        if (time > nowLevelData.g2st)
        {
            UITween.ShowTween("Star2");
            starWaitTime = starWaitTime + 0.3f;
            gets = gets + 1;
            nowLevelData.mission2Completed = true;
        }
        if (time > nowLevelData.g3st)
        {
            UITween.ShowTween("Star3");
            starWaitTime = starWaitTime + 0.3f;
            gets = gets + 1;
            nowLevelData.mission3Completed = true;
        }
        if (gets > nowLevelData.nowStars)
        {
            getnewstart = gets - nowLevelData.nowStars;
            bonue = (gets - nowLevelData.nowStars) * nowLevelData.money;
            nowLevelData.nowStars = gets;
        }
        // Finishing the level always unlocks the next level, whatever the star count.
        Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1).isunlock = true;

        uiCtrl.SetWinInfo(bonue, (int)time * nowLevelData.exmoney, "x" + getnewstart + ",x" + nowLevelData.money,
                                "x" + (int)time + ",x" + nowLevelData.exmoney
                                , busRoadInfo.totalMissionPeopleCount * peopleRewardOnePeople);

        // The payout is the new-star bonus plus whole seconds left times exmoney plus passengers
        // times the per-person reward. For example, 100 + 12 × 10 + 5 × 100 = 720.
        Main.Sington().GetUserData().money += bonue + (int)(time) * nowLevelData.exmoney + busRoadInfo.totalMissionPeopleCount * peopleRewardOnePeople;

        DOVirtual.DelayedCall(starWaitTime, () => { ShowWinInfoMenu(); });
        uiCtrl.SetGoodInfo(busRoadInfo.totalMissionPeopleCount * peopleRewardOnePeople,
                            "x" + busRoadInfo.totalMissionPeopleCount.ToString() + ",x" + (peopleRewardOnePeople));


        // The video reward pays the time and passenger parts again; the star bonus is not doubled.
        bonusReward = (int)time * nowLevelData.exmoney + busRoadInfo.totalMissionPeopleCount * peopleRewardOnePeople;
    }

    [ContextMenu("ShowWinInfoMenu")]
    public void ShowWinInfoMenu()
    {
        Debug.Log("ShowWinInfoMenu");
        UITween.ShowTween("winOver");
        DOVirtual.DelayedCall(0.5f, () =>
        {
            RatemeLevelHandler.GetInstance().CompleteLevel(level.ToString(), ShowWinInfoMenuButton);
        });
    }

    public void ShowWinInfoMenuButton()
    {
        UITween.ShowTween("winOverButton");
    }

    public RewardWatchAdButton additionRewardButton;

    public void SuccessGetAdditionRewoard(GameObject rewardButton)
    {
        if (rewardButton != null)
        {
            rewardButton.gameObject.SetActive(false);
        }

        GetVideoRew(bonusReward);
        uiCtrl.SetWinInfo(bonue, (int)time * nowLevelData.exmoney * 1, "x" + getnewstart + ",x" + nowLevelData.money,
                                "x" + (int)time + ",x" + nowLevelData.exmoney * 1
                                , busRoadInfo.totalMissionPeopleCount * peopleRewardOnePeople * 2);

        uiCtrl.SetGoodInfo(busRoadInfo.totalMissionPeopleCount * peopleRewardOnePeople,
                            "x" + busRoadInfo.totalMissionPeopleCount.ToString() + ",x" + (peopleRewardOnePeople * 2));
        RewordText.text = (busRoadInfo.totalMissionPeopleCount * peopleRewardOnePeople).ToString();
        RewordText.gameObject.SetActive(true);
        UITween.SetTweenShow("RewardTextAnimation");
        UITween.ShowTween("RewardTextAnimation");

        DarkTonic.MasterAudio.MasterAudio.PlaySound("Buy");
    }

    public void GetVideoRew(int count)
    {
        Main.Sington().GetUserData().money += count;
        DarkTonic.MasterAudio.MasterAudio.PlaySound("Buy");
    }

    private List<DpadInputHelper> controlInputHelper = new List<DpadInputHelper>();
    private List<DpadAxis> dpadAxis = new List<DpadAxis>();

    public void CheckControlInputHelpers(bool flag)
    {
        // Dpad helpers are found once, on first use, and reused afterwards.
        if (controlInputHelper.Count == 0)
        {
            controlInputHelper.AddRange(FindObjectsOfType<DpadInputHelper>());
        }

        for (int i = 0; i < controlInputHelper.Count; i++)
        {
            controlInputHelper[i].enabled = flag;
        }
    }

    /// <summary>
    /// Pausing is ignored while the player has no control, so it cannot overlap the engine start or
    /// the result screens.
    /// </summary>
    public void ShowPause()
    {
        if (!userCar.canControl)
        {
            return;
        }
        TimeManager.scale = 0f;
        uiCtrl.OpenPause();
        CheckControlInputHelpers(false);
    }

    public void HidePause()
    {
        TimeManager.scale = 1f;
        uiCtrl.ClosePause();
        CheckControlInputHelpers(true);
    }

    public void CompleteInGameMission(int index)
    {
        ingameMission.OpenStar(index);
        uiCtrl.ShowMissionInfo(ingameMission.SucceedInfo(index));
        ingameMission.FreashStars();
    }

    public void FailInGameMission(int index)
    {
        ingameMission.CloseStar(index);
        uiCtrl.ShowMissionInfo(ingameMission.FailInfo(index));
        ingameMission.FreashStars();
    }

    public void FreeModeComplete()
    {
        StorePosition();
        HidePause();
        isWin = true;

        TimeManager.scale = 0.5f;

        DarkTonic.MasterAudio.MasterAudio.StopAllPlaylists();
        DarkTonic.MasterAudio.MasterAudio.PlaySound("LevelComplete");

        DOVirtual.DelayedCall(2, ShowResult);
    }

    public void ShowResult()
    {
        userCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
        userCar.canControl = false;
        // The free-mode reward shown is 200 per checkpoint reached.
        uiCtrl.rewardmoney.text = getNum * 200 + "";
        SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
        uiCtrl.OpenResult();
    }

    public void OnExit()
    {
        FreeModeComplete();
    }

    /// <summary>
    /// CarControl is used as a once-only latch: after the first exit it is false, and it cannot be
    /// set true again because isWin is now set.
    /// </summary>
    public void OnExit2()
    {
        if (!CarControl)
        {
            return;
        }
        isWin = true;
        CarControl = false;

        TimeManager.scale = 0.5f;

        DarkTonic.MasterAudio.MasterAudio.StopAllPlaylists();
        DarkTonic.MasterAudio.MasterAudio.PlaySound("LevelComplete");

        DOVirtual.DelayedCall(2, ShowResult);
    }

    /// <summary>
    /// Leaving saves the free-mode position and resets the time scale before the scene load;
    /// otherwise a paused scale of 0 would carry into the next scene.
    /// </summary>
    public void OnMenu()// 离开游戏请使用该方式
    {
        StorePosition();
        TimeManager.scale = 1f;
        ClearExtraPoint();

        Loading.LoadScene("Cover");
    }

    public void OnLevelSelect()
    {
        StorePosition();
        TimeManager.scale = 1f;
        ClearExtraPoint();

        Loading.LoadScene("Garage");
    }

    public void OnReset()
    {
        StorePosition();
        TimeManager.scale = 1f;
        ClearExtraPoint();

        Loading.LoadScene(Application.loadedLevelName);
    }

    public void OnNextLevel()
    {
        Loading.LoadScene("Garage");
    }

    /// <summary>
    /// Only one delayed toggle is pending at a time; a new call kills the earlier one through the
    /// shared tween id.
    /// </summary>
    public void ToggleSkipButton(bool flag, float delayTime)
    {
        if (delayTime > 0)
        {
            DOTween.Kill("ToggleSkipButton", false);
            DOVirtual.DelayedCall(delayTime, () => { ToggleSkipButton(flag); }).SetId("ToggleSkipButton");
        }
        else
        {
            ToggleSkipButton(flag);
        }
    }

    public void ToggleSkipButton(bool flag)
    {
        DOTween.Kill("ToggleSkipButton", false);
        if (uiCtrl.skipWalkingAnimationButton != null)
        {
            if (!flag)
            {
                uiCtrl.skipWalkingAnimationButton.gameObject.SetActive(flag);
            }
            else
            {
                uiCtrl.skipWalkingAnimationButton.gameObject.SetActive(flag);

            }
        }
    }

    public void SkipWalk()
    {
        ToggleSkipButton(false);
        if (busRoadInfo != null)
        {
            LPHintInfo.HintInfoManage.PlayBlackEffect(busRoadInfo.SkipWalk);
        }
    }

    public bool freeCarPosition = true;
    public List<Camera> cameraListShoot = new List<Camera>();

    /// <summary>
    /// Setting true is ignored once the session is won or failed, so no late callback can hand
    /// control back after the result screen; setting false always goes through.
    /// </summary>
    public bool CarControl
    {
        get
        {
            return userCar.canControl;
        }
        set
        {
            if (isFail || isWin)
            {
                if (value)
                    return;
            }
            userCar.canControl = value;
            // Without control the bus keeps only vertical movement: X and Z are frozen so it
            // cannot roll away while the engine is off or a result is showing.
            if (freeCarPosition)
            {
                if (value)
                {
                    userCarRigidbody.constraints = RigidbodyConstraints.None;
                }
                else
                {
                    userCarRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                }
            }
            // The controls are shown before held dpad fingers are released and hidden only after,
            // so the release always runs while the controls are active and no axis stays stuck at
            // its last value.
            if (controlRoot != null)
            {
                // The dpad axes are collected once, including inactive ones, and reused on later
                // toggles.
                if (dpadAxis.Count == 0)
                {
                    dpadAxis.AddRange(controlRoot.GetComponentsInChildren<DpadAxis>(true));
                }
                if (value)
                {
                    controlRoot.gameObject.SetActive(value);
                }
                for (int i = 0; i < dpadAxis.Count; i++)
                {
                    if (dpadAxis[i].LastFingerId != -1)
                    {
                        dpadAxis[i].TryRelease(dpadAxis[i].LastFingerId);
                    }
                }
                if (!value)
                {
                    controlRoot.gameObject.SetActive(value);
                }
            }

            // In level mode the countdown runs only while the player can drive, so the
            // engine-start wait and door stops do not use up level time.
            if (ModeInfo.GetSington().gameMode == NowGameMode.LevelMode)
            {
                decreaseTime = value;
            }
        }
    }

    public bool forceToZeroSpeedWithEmptyOil = true;
    public int freeModeMissionReward = 1000;
    public int checkPointReward = 1000;
    public bool isUsenavigation = true;
    public void OnFreeModeCheckPointEnter()
    {
        uiCtrl.ShowReward(checkPointReward);
        if (ModeInfo.GetSington().gameMode == NowGameMode.FreeMode)
        {
            getNum = getNum + 1;
        }
    }

    public void OpenDoor()
    {
        if (openDoorAction != null)
        {
            Debug.Log("Open Door" + Time.time);
            openDoorAction();
            uiCtrl.ToggleButton(uiCtrl.openDoorButton, false);
        }
    }
    public void CloseDoor()
    {
        if (closeDoorAction != null)
        {
            Debug.Log("close Door" + Time.time);
            closeDoorAction();
            uiCtrl.ToggleButton(uiCtrl.closeDoorButton, false);
            UnlockTypePanel.ToggleOjectActive(uiCtrl.engineStarHideItem, true);
        }
    }
    /// <summary>
    /// Runs once per session; enginIsStart guards it, so later calls do not take control away
    /// again.
    /// </summary>
    public void ShowEnginStart()
    {
        if (!enginIsStart)
        {
            Debug.Log("set engin start--->");
            uiCtrl.ToggleButton(uiCtrl.enginStarButton, true);
            UnlockTypePanel.ToggleOjectActive(uiCtrl.engineStarHideItem, false);
            CarControl = false;
            enginIsStart = true;
        }
    }

    public void EngineClicked()
    {
        uiCtrl.enginStarButton.GetComponent<Button>().interactable = false;
        UITween.ShowTween("EnginStart");

        DarkTonic.MasterAudio.MasterAudio.PlaySound("EnginStart");

        // Control returns only after the engine tween has finished playing; the button is made
        // non-interactable first so a second tap cannot queue a second delayed call.
        DOVirtual.DelayedCall(engineTween.showTime, () =>
        {
            uiCtrl.ToggleButton(uiCtrl.enginStarButton, false);
            CarControl = true;
            UnlockTypePanel.ToggleOjectActive(uiCtrl.engineStarHideItem, true);
        });
    }


    public TrafficNavigation trafficNavitation;
    public MiniMap minimap;
    /// <summary>
    /// The driving-view map is used only in the first-person view and only when it exists.
    /// </summary>
    public MiniMap currentNavitaionMinimap
    {
        get
        {
            MiniMap temp_result = minimap;
            if (IsInFirstView && MiniMap.drivingViewMaps != null)
            {
                temp_result = MiniMap.drivingViewMaps;
            }
            MiniMap.currentShowingmap = temp_result;

            return temp_result;
        }
    }

    /// <summary>
    /// Any existing navigation is cleared first, so only one route is shown at a time.
    /// </summary>
    [ContextMenu("gototarget")]
    /// <summary>
    /// 移动到目标点上
    /// </summary>
    /// <param name="target"></param>
    public void GoTarget(GameObject target)
    {
        ClearExtraPoint();
        trafficNavitation.mapNavigationPathConfigure.map = currentNavitaionMinimap;
        trafficNavitation.AddNavigation(userCar.gameObject.transform, target.transform, NavigationOption.Map);
    }

    public Button screenShootButton;
    public void GetScreenshotWithCameraList()
    {
        MobileScreenshot.MobileScreenshotManager.Instance().GetScreenshot(cameraListShoot, screenShootButton);
    }

    [ContextMenu("getnearstpoint")]
    public void GetNearstPoint()
    {
        Vector3 worldnearstPosition = Vector3.zero;
        float tf = 0;
        GetNearstPoint(userCar.transform.position,
                       out worldnearstPosition,
                       out tf);

        // The bus is lifted half a unit above the nearest road point so it does not spawn inside
        // the road mesh.
        userCar.transform.position = new Vector3(worldnearstPosition.x,
                                                 worldnearstPosition.y + 0.5f,
                                                 worldnearstPosition.z);
        userCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    static CurvySplineSegment GetNearstPoint(Vector3 sourceposition,
                                             out Vector3 worldnearstPosition,
                                             out float tf)
    {
        worldnearstPosition = Vector3.zero;
        tf = 0;
        CurvySpline nearstRoad = TrafficNavigation.GetNearstRoad(TrafficNavigation.GetInstance().crossList,
                                                         sourceposition,
                                                         ref worldnearstPosition,
                                                         ref tf);

        // The nearest road is found first among the crossings, and the exact point on that spline
        // is then found on it.
        return CurvySplineAdapter.GetNearestPoint(nearstRoad, sourceposition, out worldnearstPosition, out tf);
    }

    /// <summary>
    /// This also runs in Start and OnDestroy, because leftover navigation from the previous scene
    /// would stay in the shared list.
    /// </summary>
    public void ClearExtraPoint()
    {
        if (trafficNavitation == null)
        {
            trafficNavitation = TrafficNavigation.GetInstance();
        }
        if (trafficNavitation.targetNavigationList.Count == 0)
        {
            return;
        }

        for (int i = 0; i < trafficNavitation.targetNavigationList.Count; i++)
        {
            // Every path's drawing is cleared; the whole list is then emptied.
            trafficNavitation.targetNavigationList[i].ClearNavigationPath();
        }
        trafficNavitation.targetNavigationList.Clear();
    }
}
