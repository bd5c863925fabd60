/*
 * Loads scenes by build index or name, either directly or asynchronously with a progress display.
 * Start connects each dropdown to the scene list and to LoadScene. Update copies the pending async
 * operation's progress into the fill image and percent label, and shows or hides their root. The
 * async path is taken only when loadingProcessInfoRoot is assigned. An async load holds scene
 * activation for one second through a DOTween delayed call.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

using UnityEngine.UI;
using UnityEngine.Events;

public class SceneLoading : MonoBehaviour
{
    public Transform loadingProcessInfoRoot;

    public Text loadingPercentText;

    public Image loadingSprite;
    private AsyncOperation loadingAsync;
    public SceneLoadingList sceneListPrefa;

    public List<DropDownItem> changeButton = new List<DropDownItem>();
    #region proceduers
    /// <summary>
    /// True when a progress root is assigned. Reload and LoadScene pass this as the isAsync switch.
    /// </summary>
    private bool asyncFlag
    {
        get
        {
            return loadingProcessInfoRoot != null;
        }
    }
    private void Start()
    {
        if (sceneListPrefa != null)
        {
            for (int i = 0; i < changeButton.Count; i++)
            {
                // Each dropdown gets the scene names and the current scene name. Its value change
                // calls LoadScene(DropDownItem), which loads evt.Value.
                changeButton[i].Init(sceneListPrefa.sceneList, Application.loadedLevelName);
                changeButton[i].ValueChangeEvent.AddListener(LoadScene);
            }
        }
        if (loadingSprite != null)
        {
            loadingSprite.fillAmount = 0;
        }
    }

    private void Update()
    {
        if (loadingProcessInfoRoot!=null)
        {
            // With no pending async load, the bar is reset to zero, the label is cleared and the
            // root is hidden.
            if (loadingAsync==null)
            {
                SetFillAmount(loadingSprite,0);
                FillInfo(loadingPercentText, string.Empty);
                SetActive(loadingProcessInfoRoot, false);
            }else
            {
                SetFillAmount(loadingSprite, loadingAsync.progress);
                // For example, progress 0.45 shows as 45.00%. While activation is held, Unity
                // reports progress no higher than 0.9, so the bar stops short of full until
                // activation.
                FillInfo(loadingPercentText, (loadingAsync.progress * 100).ToString("f2") + "%");
                SetActive(loadingProcessInfoRoot, true);
            }
        }
    }

    private static void FillInfo(Text text, string info)
    {
        if (text!=null)
        {
            text.text = info;
        }
    }

    private void SetFillAmount(Image image, float value)
    {
        if (image != null)
        {
            image.fillAmount = value;
        }
    }


    public void Reload()
    {
        ApplicationLoadLevel(Application.loadedLevelName, asyncFlag);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
    public void LoadScene(DropDownItem evt)
    {
        LoadScene(evt.Value);
    }
    /// <summary>
    /// A null or empty name falls back to build index 0.
    /// </summary>
    public void LoadScene(string sceneName = "")
    {
        if (string.IsNullOrEmpty(sceneName))
        {
            ApplicationLoadLevel(0, asyncFlag);
        }
        else
        {
            ApplicationLoadLevel(sceneName, asyncFlag);
        }
    }
    #endregion
    #region functions
    public void ApplicationLoadLevel(int index, bool isAsync)
    {
        Debug.LogError("ApplicationLoadLevel -> index" + index + " -> isAsync" + isAsync + " Time " + Time.realtimeSinceStartup);
        if (isAsync)
        {
            loadingAsync = Application.LoadLevelAsync(index);
            // Activation waits for the one-second delayed call, so the scene does not switch
            // before then, even when loading finishes sooner.
            loadingAsync.allowSceneActivation = false;
            DOVirtual.DelayedCall(1, delegate {
                         loadingAsync.allowSceneActivation = true;
                     });
        }
        else
        {
            // Clearing the handle makes Update hide the progress root during the blocking load.
            loadingAsync = null;
            Application.LoadLevel(index);
        }
    }
    
    public void ApplicationLoadLevel(string name, bool isAsync)
    {
        Debug.LogError("ApplicationLoadLevel -> name" + name + " -> isAsync" + isAsync + " Time " + Time.realtimeSinceStartup);
        if (isAsync)
        {
            loadingAsync = Application.LoadLevelAsync(name);
            loadingAsync.allowSceneActivation = false;
            DOVirtual.DelayedCall(1 , delegate
            {
                loadingAsync.allowSceneActivation = true;
            });
        }
        else
        {
            loadingAsync = null;
            Application.LoadLevel(name);
        }
    }

    public void SetActive<T>(T item, bool flag)
        where T : Component
    {
        // Does nothing for a null item or when the active state already matches.
        if (item != null && item.gameObject.activeSelf != flag)
        {
            item.gameObject.SetActive(flag);
        }
    }

    public void SetActive(GameObject item, bool flag)
    {
        if (item != null && item.activeSelf != flag)
        {
            item.SetActive(flag);
        }
    }
    #endregion
}
