/*
 * Adds the TwoCityScene level additively at most once while the static flag stays set, and can
 * keep its own object alive across loads.
 */
using UnityEngine;

public class CityScene : MonoBehaviour {
    public bool dontDestoy = false;
    public static bool hasLoadCity = false;
    public string sceneName = "scene1";

    // Use this for initialization
    void Start ()
    {
        if (dontDestoy)
        {
            DontDestroyOnLoad(gameObject);
        }

        CheckCityScene();
    }
    public static void CheckCityScene()
    {
        // An already present TwoCityScene object only sets the flag, so the level is not added a
        // second time.
        if (!hasLoadCity&&GameObject.Find("TwoCityScene") != null)
        {
            hasLoadCity = true;
        }
        if (!hasLoadCity)
        {
            Application.LoadLevelAdditive("TwoCityScene");
            hasLoadCity = true;
        }
    }

}
