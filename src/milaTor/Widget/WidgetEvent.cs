/*
 * Serializable parameterless UnityEvent, so widget events can be set in the Inspector.
 */
using UnityEngine.Events;

namespace milaTor.Widget
{
    [System.Serializable]
    public class WidgetEvent : UnityEvent
    {
    }
}
