/*
 * Stores and restores the whole widget stack through one static list shared by every button. The
 * first click pops every widget into the cache, inserting each at the front, so with A on top of B
 * the list becomes B, A. The next click pushes them all back and clears the cache; MainBackButton
 * restores the cache when it is non-empty and the stack is empty.
 */
using System.Collections.Generic;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;

public class WidgetPopAndCacheButton : MonoBehaviour
{
    public Button button;

    public void Reset()
    {
        button = gameObject.GetComponent<Button>();
    }

    void Start()
    {
        button.onClick.AddListener(OnButtonClick);
    }

    static List<WidgetPushData> cacheWidgets = new List<WidgetPushData>();

    public static int cacheWidgetCount
    {
        get { return cacheWidgets.Count; }
    }

    public void OnButtonClick()
    {
        if (cacheWidgetCount == 0)
        {
            CacheWidgets();
        }
        else
        {
            CheckPushCacheWidgets(true);
        }
    }

    public static bool CheckPushCacheWidgets(bool pushCache = false)
    {
        // True only with cached widgets and an empty stack; pushCache pushes the cache whatever
        // the result.
        bool needCheack = cacheWidgets.Count > 0 &&
                          wSingleton<WidgetManager>.Instance.nowStackSize == 0;
        if (pushCache)
            PushCacheWidgets();
        return needCheack;
    }

    public static void PushCacheWidgets()
    {
        wSingleton<WidgetManager>.Instance.PushWidgets(cacheWidgets);
        cacheWidgets.Clear();
    }

    public static void CacheWidgets()
    {
        if (cacheWidgets.Count > 0)
        {
            Debug.LogError("Already Cache widgets before, Please push it before cache widgets again");
        }
        while (wSingleton<WidgetManager>.Instance.nowStackSize >= 1)
        {
            Widget widget = wSingleton<WidgetManager>.Instance.GetTopWidget();
            Widget preWidget = wSingleton<WidgetManager>.Instance.GetWidget(1);
            // Records the widget Id, whether the widget beneath it is interactable, and whether it
            // is its parent's first child.
            WidgetPushData popData = new WidgetPushData(widget.Id, false, true, preWidget != null && preWidget.CanvasGroup.interactable,
                widget.transform.GetSiblingIndex() == 0, true);
            cacheWidgets.Insert(0, popData);
            wSingleton<WidgetManager>.Instance.Pop(false);
        }
    }
}
