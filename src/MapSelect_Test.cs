/*
 * Map selection screen that stores the chosen scene name in user data. On play, it swaps the
 * additive scene through MultiSceneManage, then loads the in-game level through Loading.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapSelect_Test : MonoBehaviour
{
    public Text nowMap;

    // Use this for initialization
    void Start()
    {
        nowMap.text = Main.Sington().GetUserData().nowScene;
        // Start loads the stored scene at once, so the current selection is already present before
        // any choice is made.
        MultiSceneManage.GetSingle().LoadScene(Main.Sington().GetUserData().nowScene);
    }

    public void ChoosedScene(string _scene = "scene1")
    {
        Main.Sington().GetUserData().nowScene = _scene;
        nowMap.text = _scene;
    }



    public void CheckDestroyScene()
    {
        MultiSceneManage.GetSingle().CheckDestroyScene(Main.Sington().GetUserData().nowScene);
    }

    public void OnPlay()
    {
        // When a different scene was destroyed, both loads are delayed by 0.1 seconds; otherwise
        // they start at once.
        if (MultiSceneManage.GetSingle().CheckDestroyScene(Main.Sington().GetUserData().nowScene))
        {
            DG.Tweening.DOVirtual.DelayedCall(.1f, () =>
            {
                MultiSceneManage.GetSingle().LoadScene(Main.Sington().GetUserData().nowScene);
                Loading.LoadScene("ingame 3", "Loading");
            });
        }
        else
        {
            MultiSceneManage.GetSingle().LoadScene(Main.Sington().GetUserData().nowScene);
            Loading.LoadScene("ingame 3", "Loading");
        }
    }
}
