/*
 * Lazily created singleton, kept across loads, that tracks the one additively loaded scene through
 * its SceneItem. LoadScene destroys the current item when the requested name differs and starts an
 * async additive load; for the same name it only refreshes that item. SceneItem assigns nowScene
 * in its own Awake, so nowScene updates when the new scene's objects wake, not when LoadScene
 * returns.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MultiSceneManage : MonoBehaviour
{
    public List<GameDataEditor.GDESceneDataData> sceneDataDatas;

    static private MultiSceneManage single;
    /// <summary>
    /// Holds the name last passed to LoadOneScene, or the user's stored scene when the singleton is
    /// first created.
    /// </summary>
    static public string nowSceneName = "scene1";

    SceneItem now_Scene;

    public SceneItem nowScene
    {
        get { return now_Scene; }
        set { now_Scene = value; }
    }

    void Start()
    {
    }

    public AsyncOperation LoadScene(string _sceneName = "scene1", System.Action callback = null)
    {
        AsyncOperation ao = null;
        // ao stays null when the requested scene is already current, since no load starts.
        if (nowScene != null)
        {
            if (now_Scene.sceneName != _sceneName)
            {
                Destroy(now_Scene.gameObject);
                ao = LoadOneScene(_sceneName);
            }
            else
            {
                now_Scene.FillInfo();
            }
        }
        else
        {
            ao = LoadOneScene(_sceneName);
        }

        if (callback != null)
        {
            // The callback runs 0.1 seconds after the call, not when the async load completes.
            DG.Tweening.DOVirtual.DelayedCall(.1f, () =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        return ao;
    }

    /// <summary>
    /// Returns true only when a different current scene existed and was destroyed.
    /// </summary>
    public  bool CheckDestroyScene(string _sceneName = "scene1")
    {
        if (now_Scene != null)
        {
            if (now_Scene.sceneName != _sceneName)
            {
                Destroy(now_Scene.gameObject);
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    AsyncOperation LoadOneScene(string _sceneName = "scene1")
    {
        nowSceneName =_sceneName;
        return Application.LoadLevelAdditiveAsync(_sceneName);
    }

    /// <summary>
    /// The first call creates the manager on a new object kept across loads and reads the scene
    /// data list from GDE.
    /// </summary>
    static public MultiSceneManage GetSingle()
    {
        if (single == null)
        {
            GameObject go = new GameObject();
            go.name = "MultiSceneManage";
            DontDestroyOnLoad(go);
            single = go.AddComponent<MultiSceneManage>();
            single.sceneDataDatas = GDEDataExtensions.GetDataList<GameDataEditor.GDESceneDataData>();
            nowSceneName = Main.Sington().GetUserData().nowScene;
            return single;
        }
        return single;
    }

    public IEnumerator DestroyObj(Transform _target)
    {
        List<GameObject> childen = new List<GameObject>();
        yield return new WaitForFixedUpdate();
        for (int i = 0; i < _target.childCount; i++)
        {
            childen.Add(_target.GetChild(i).gameObject);
        }
    }
}
