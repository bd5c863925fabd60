/*
 * Handles the shared back action: one click closes the topmost thing that is open, in a fixed
 * priority order, and falls back to loading backSceneName. NeedBackButton walks the same order
 * without acting on it. Update uses that to hide this button and show conflitItems when nothing
 * could go back. OnBackAction is static so other code can trigger the same step.
 */
using System.Collections.Generic;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainBackButton : MonoBehaviour
{
    public Button backButton;
    public bool checkifNeedItem;
    public string backSceneName = "Cover";

    public float clickMinInterval = 1f;
    public float lastClickTime = -1f;

    public List<GameObject> conflitItems = new List<GameObject>();

    void Start()
    {
        backButton.onClick.AddListener(OnBackClick);
    }

    void Update()
    {
        if (checkifNeedItem)
        {
            bool needBack = NeedBackButton(backSceneName);
            // Scaled to zero rather than deactivated, so Update on this object keeps running and
            // can bring the button back.
            gameObject.transform.localScale = !needBack ? Vector3.zero : Vector3.one;
            UnlockTypePanel.ToggleOjectActive(conflitItems, !needBack);
        }
    }

    void Reset()
    {
        backButton = GetComponent<Button>();
    }

    void OnDestroy()
    {
        backButton.onClick.RemoveListener(OnBackClick);
    }

    public void OnBackClick()
    {
        // lastClickTime starts at -1, so the first click always passes: at realtime 0.3 the gap is
        // 1.3, above the default 1 second; a second click 0.4 seconds later is dropped.
        if (Time.realtimeSinceStartup - lastClickTime < clickMinInterval)
        {
            Debug.LogError("Ignore Double Click");
            return;
        }
        lastClickTime = Time.realtimeSinceStartup;
        OnBackAction(this, backSceneName);
    }

    public static bool NeedBackButton(string backSceneName)
    {
        bool push = false;
        wSingleton<WidgetManager>.Instance.ClearNullItems();
        if (WidgetPopAndCacheButton.CheckPushCacheWidgets())
            push = true;
        else if (wSingleton<WidgetManager>.Instance.nowStackSize >= 1)
        {
            push = true;
        }
        else if (LevelAndScenePanelControl.instance != null && LevelAndScenePanelControl.instance.isShow)
        {
            push = true;
        }
        else if (SpecialOffserScroll.Instance != null && SpecialOffserScroll.Instance.inShowingItems)
        {
            push = true;
        }
        else if (!string.IsNullOrEmpty(backSceneName))
        {
            push = true;
        }
        return push;
    }

    /// <summary>
    /// Returns true only when it pushed cached widgets, popped a widget or started a scene load;
    /// closing the level panel or the special offers returns false. The SetAllUnchoosed
    /// notification is posted in every case, including when nothing matched.
    /// </summary>
    public static bool OnBackAction(Component aSender, string backSceneName = "")
    {
        bool push = false;
        if (WidgetPopAndCacheButton.CheckPushCacheWidgets())
        {
            WidgetPopAndCacheButton.PushCacheWidgets();
            push = true;
        }
        else if (wSingleton<WidgetManager>.Instance.nowStackSize >= 1)
        {
            wSingleton<WidgetManager>.Instance.Pop();
            push = true;
        }
        else if (LevelAndScenePanelControl.instance != null && LevelAndScenePanelControl.instance.isShow)
        {
            LevelAndScenePanelControl.instance.Hide();
        }
        else if (SpecialOffserScroll.Instance != null && SpecialOffserScroll.Instance.inShowingItems)
        {
            SpecialOffserScroll.Instance.hideSpecialOfferItems();
            if (SpecialOffserScroll.Instance.inShowingTimer)
                SpecialOffserScroll.Instance.ToggleSpecialOfferTimer(true);
        }
        else if (!string.IsNullOrEmpty(backSceneName))
        {
            if (FindObjectOfType<Garage>() != null)
                FindObjectOfType<Garage>().CheckCarSurface();
            Loading.LoadScene(backSceneName);
            push = true;
        }
        NotificationCenter.DefaultCenter.PostNotification(aSender, "SetAllUnchoosed");
        return push;
    }
}
