/*
 * Root component of a loaded city scene. In Awake it registers itself as MultiSceneManage's
 * current scene, then in Start it hands its traffic system to the running CarParkGameRule and
 * enables traffic two seconds later. Mission progress and people count live in PlayerPrefs under
 * keys prefixed with sceneName. Car position and angle are stored under keys that join the game
 * mode, an axis label and sceneName, so each scene and mode keep separate values.
 */
using UnityEngine;
 

public class SceneItem : MonoBehaviour {
    public EasyTrafficSystem traffic;
    public Transform directLight;
    public bool dontDestoy = true;
    public string sceneName = "scene1";

    string carPosition_X = "carPosition_X";
    string carPosition_Y = "carPosition_Y";
    string carPosition_Z = "carPosition_Z";

    string carAngle_X = "carAngle_X";
    string carAngle_Y = "carAngle_Y";
    string carAngle_Z = "carAngle_Z";
     

    public int preMissionIndex
    {
        // Defaults to -1 when nothing is stored, while the other counters default to 0.
        get { return PlayerPrefs.GetInt(sceneName + "_PreMission", -1); }
        set { PlayerPrefs.SetInt(sceneName + "_PreMission",value); }
    }
    public int nowMissionIndex
    {
        get { return PlayerPrefs.GetInt(sceneName + "_NowMission", 0); }
        set { PlayerPrefs.SetInt(sceneName + "_NowMission", value); }
    }
    public int nextMissionIndex
    {
        get { return PlayerPrefs.GetInt(sceneName + "_NextMission", 0); }
        set { PlayerPrefs.SetInt(sceneName + "_NextMission", value); }
    }
    public int nowPeopleNumber
    {
        get { return PlayerPrefs.GetInt(sceneName + "_nowPeopleNumber", 0); }
        set { PlayerPrefs.SetInt(sceneName + "_nowPeopleNumber", value); }
    }

    void Awake()
    {
         // Registering in Awake lets later LoadScene calls compare this scene's name before any
         // Start runs.
         MultiSceneManage.GetSingle().nowScene=this;
    }

    void Start()
    {
        FillInfo();
        if (dontDestoy)
            DontDestroyOnLoad(gameObject);
        // Traffic stays off for a fixed two seconds after Start, with no link to any load event.
        DG.Tweening.DOVirtual.DelayedCall(2f,  () =>
        {
            traffic.enabled = true;
            traffic.canUse = true;
        });
    }

    public void hideDirectLight()
    {
        directLight.gameObject.SetActive(false);
    }
    public void showDirectLight()
    {
        directLight.gameObject.SetActive(true);
    }

    public void FillInfo()
    {
        if (CarParkGameRule.single != null)
        {
            // Acts only when a CarParkGameRule exists; otherwise neither the traffic system nor
            // the light changes.
            CarParkGameRule.single.trafficSystem = GetComponentInChildren<EasyTrafficSystem>();
            showDirectLight();
        }
    }

    public static string GetModeKey()
    {
        string key = ModeInfo.GetSington().gameMode.ToString() + "_";
        return key;
    }

    public void StoreCarPosition(Vector3 position, Vector3 angle)
    {
        // Example: with the game mode printing as M and sceneName scene1, x is stored under
        // M_carPosition_Xscene1.
        PlayerPrefs.SetFloat(GetModeKey() + carPosition_X + sceneName, position.x);
        PlayerPrefs.SetFloat(GetModeKey() + carPosition_Y + sceneName, position.y);
        PlayerPrefs.SetFloat(GetModeKey() + carPosition_Z + sceneName, position.z);
        PlayerPrefs.SetFloat(GetModeKey() + carAngle_X + sceneName, angle.x);
        PlayerPrefs.SetFloat(GetModeKey() + carAngle_Y + sceneName, angle.y);
        PlayerPrefs.SetFloat(GetModeKey() + carAngle_Z + sceneName, angle.z);
    }

    public Vector3 oldCarPosition()
    {
        // Missing keys read as 0, so with nothing stored this returns Vector3.zero.
        Vector3 position = new Vector3(PlayerPrefs.GetFloat(GetModeKey() + carPosition_X + sceneName), PlayerPrefs.GetFloat(GetModeKey() + carPosition_Y + sceneName), PlayerPrefs.GetFloat(GetModeKey() + carPosition_Z + sceneName));
        return position;
    }
    public Vector3 oldCarAngle()
    {
        Vector3 angle = new Vector3(PlayerPrefs.GetFloat(GetModeKey() + carAngle_X + sceneName), PlayerPrefs.GetFloat(GetModeKey() + carAngle_Y + sceneName), PlayerPrefs.GetFloat(GetModeKey() + carAngle_Z + sceneName));
        return angle;
    }

}
