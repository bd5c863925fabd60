/*
 * Toggles one widget from a button: if widgetData's widget is already on top of the WidgetManager
 * stack the click pops it, otherwise it pushes widgetData. Reset, run by the editor, fills button
 * from the same GameObject.
 */
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;

public class WidgetButton : MonoBehaviour
{
    public Button button;
    /// <summary>
    /// Defaults to the daily panel; the id and flags are set per button in the Inspector.
    /// </summary>
    public WidgetPushData widgetData = new WidgetPushData(WidgetName.DailyPanel, true, false, false, false, true);

    void Start()
    {
        button.onClick.AddListener(OnButtonClick);
    }

    void Update()
    {
    }

    public void Reset()
    {
        button = gameObject.GetComponent<Button>();
    }

    public void OnButtonClick()
    {
        if (CheckTopWidget(widgetData.id))
        {
            OnPopClick();
        }
        else
        {
            OnPushClick();
        }
    }

    public static bool CheckTopWidget(WidgetName id)
    {
        return wSingleton<WidgetManager>.Instance.CheckTopWidget(id);
    }

    public void OnPushClick()
    {
        widgetData.Push();
    }

    public void OnPopClick()
    {
        if (wSingleton<WidgetManager>.Instance.nowStackSize >= 1)
            wSingleton<WidgetManager>.Instance.Pop();
    }
}
