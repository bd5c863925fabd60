using UnityEngine;

namespace milaTor.Widget
{
    /// <summary>
    /// Base of the panels of the widget stack. OnShow and OnHide run each time the manager shows
    /// or hides the panel.
    /// </summary>
    public class Widget : MonoBehaviour
    {
        public WidgetName Id;
        public WidgetEvent OnShow = new WidgetEvent();
        public WidgetEvent OnHide = new WidgetEvent();
        internal WidgetPushData pushData;
        internal bool shown;
        CanvasGroup canvasGroup;

        /// <summary>
        /// Added when the panel has none.
        /// </summary>
        public CanvasGroup CanvasGroup
        {
            get
            {
                if (canvasGroup == null)
                {
                    canvasGroup = GetComponent<CanvasGroup>();
                    if (canvasGroup == null)
                        canvasGroup = gameObject.AddComponent<CanvasGroup>();
                }
                return canvasGroup;
            }
        }

        protected virtual void Awake()
        {
        }

        /// <summary>
        /// Called from the panels' OnDestroy: the manager forgets the panel.
        /// </summary>
        public void DestroyWidget()
        {
            WidgetManager.Release(this);
        }
    }
}
