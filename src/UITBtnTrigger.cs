/*
 * Turns pointer events into UI tween calls: the chosen event type, whether click, press or
 * release, runs Trigger, which shows or hides every listed tween id depending on useShow.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UITween_OldVersion;

public class UITBtnTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public enum UITweenButtonEventType
    {
        OnClick,
        OnUp,
        OnDown,
    }

    /// <summary>
    /// Only the handler matching this type acts; the other two pointer callbacks do nothing.
    /// </summary>
    public UITweenButtonEventType type = UITweenButtonEventType.OnClick;
    public bool useShow = true;
    public string[] ids = { string.Empty };

    public void OnPointerDown(PointerEventData eventData)
    {
        if (type == UITweenButtonEventType.OnDown)
        {
            Trigger();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (type == UITweenButtonEventType.OnUp)
        {
            Trigger();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (type == UITweenButtonEventType.OnClick)
        {
            Trigger();
        }
    }

    void Trigger()
    {
        // Each id, in array order, gets the same show or hide call.
        for (int i = 0; i < ids.Length; i++)
        {
            if (useShow)
            {
                UITween_Old.ShowTween(ids[i]);
            }
            else
            {
                UITween_Old.HideTween(ids[i]);
            }
        }
    }
}
