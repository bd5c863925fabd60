using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace milaTor.Widget
{
    /// <summary>
    /// The stack of panels, the top last. A panel is made from Resources/Widget/NAME under this
    /// object, or taken from the ones kept after their pop; one id is on the stack at most once, so
    /// pushing a lower panel again moves it to the top. Tweens scale the panel in and out in
    /// unscaled time; a hidden panel is inactive.
    /// </summary>
    public class WidgetManager : wSingleton<WidgetManager>
    {
        public const string prefabFolder = "Widget/";
        public float tweenTime = 0.3f;
        public float hiddenScale = 0.8f;
        public List<Widget> stack = new List<Widget>();
        Dictionary<WidgetName, Widget> cached = new Dictionary<WidgetName, Widget>();

        public int nowStackSize
        {
            get { return stack.Count; }
        }

        public Widget Push(WidgetName id, bool useTween = true, bool keepPreShow = false,
            bool preInteractable = false, bool asFirstSibling = false)
        {
            return Push(new WidgetPushData(id, useTween, keepPreShow, preInteractable, asFirstSibling));
        }

        /// <summary>
        /// Pushes the list in order, the first at the bottom.
        /// </summary>
        public void PushWidgets(List<WidgetPushData> list)
        {
            for (int i = 0; i < list.Count; i++)
                Push(list[i]);
        }

        public Widget Push(WidgetPushData data)
        {
            ClearNullItems();
            Widget pre = GetTopWidget();
            Widget widget = GetWidget(data.id);
            if (widget == null && cached.TryGetValue(data.id, out widget))
                cached.Remove(data.id);
            if (widget == null)
                widget = Create(data.id);
            if (widget == null)
                return null;
            stack.Remove(widget);
            if (pre != null && pre != widget)
            {
                pre.CanvasGroup.interactable = data.preInteractable;
                if (!data.keepPreShow)
                    Hide(pre, data.useTween);
            }
            widget.pushData = data;
            stack.Add(widget);
            if (data.asFirstSibling)
                widget.transform.SetAsFirstSibling();
            else
                widget.transform.SetAsLastSibling();
            Show(widget, data.useTween);
            return widget;
        }

        Widget Create(WidgetName id)
        {
            GameObject prefab = Resources.Load<GameObject>(prefabFolder + id);
            if (prefab == null)
            {
                Debug.LogError("No widget prefab " + prefabFolder + id);
                return null;
            }
            GameObject go = Instantiate(prefab, transform);
            go.name = id.ToString();
            Widget widget = go.GetComponent<Widget>();
            widget.Id = id;
            return widget;
        }

        public void Pop(bool useTween = true)
        {
            ClearNullItems();
            Widget top = GetTopWidget();
            if (top != null)
                Pop(top, useTween);
        }

        public void Pop(WidgetName id, bool useTween = true)
        {
            Widget widget = GetWidget(id);
            if (widget != null)
                Pop(widget, useTween);
        }

        /// <summary>
        /// For a top panel that hid itself: it leaves the stack as if popped, without a tween.
        /// </summary>
        public void SetPopOver(WidgetName id)
        {
            Pop(id, false);
        }

        void Pop(Widget widget, bool useTween)
        {
            bool wasTop = widget == GetTopWidget();
            stack.Remove(widget);
            if (widget.pushData == null || widget.pushData.cache)
                cached[widget.Id] = widget;
            Hide(widget, useTween);
            Widget top = GetTopWidget();
            if (wasTop && top != null)
                Show(top, useTween);
        }

        void Show(Widget widget, bool useTween)
        {
            DOTween.Kill(widget.transform);
            widget.gameObject.SetActive(true);
            widget.transform.localScale = Vector3.one;
            widget.CanvasGroup.interactable = true;
            if (widget.shown)
                return;
            widget.shown = true;
            if (useTween)
            {
                widget.transform.localScale = Vector3.one * hiddenScale;
                widget.transform.DOScale(Vector3.one, tweenTime).SetUpdate(true);
            }
            widget.OnShow.Invoke();
        }

        /// <summary>
        /// A panel that is off the stack and not kept is destroyed once hidden.
        /// </summary>
        void Hide(Widget widget, bool useTween)
        {
            DOTween.Kill(widget.transform);
            if (widget.shown)
            {
                widget.shown = false;
                widget.CanvasGroup.interactable = false;
                widget.OnHide.Invoke();
            }
            if (useTween && widget.gameObject.activeSelf)
                widget.transform.DOScale(Vector3.one * hiddenScale, tweenTime).SetUpdate(true)
                    .OnComplete(() => Close(widget));
            else
                Close(widget);
        }

        void Close(Widget widget)
        {
            widget.gameObject.SetActive(false);
            widget.transform.localScale = Vector3.one;
            if (!stack.Contains(widget) && !cached.ContainsValue(widget))
                Destroy(widget.gameObject);
        }

        /// <summary>
        /// Index 0 is the top.
        /// </summary>
        public Widget GetWidget(int index)
        {
            int i = stack.Count - 1 - index;
            return i >= 0 && i < stack.Count ? stack[i] : null;
        }

        public Widget GetWidget(WidgetName id)
        {
            for (int i = stack.Count - 1; i >= 0; i--)
                if (stack[i] != null && stack[i].Id == id)
                    return stack[i];
            return null;
        }

        public Widget GetTopWidget()
        {
            return GetWidget(0);
        }

        public bool CheckTopWidget(WidgetName id)
        {
            Widget top = GetTopWidget();
            return top != null && top.Id == id;
        }

        public void ClearNullItems()
        {
            stack.RemoveAll(w => w == null);
        }

        /// <summary>
        /// Forgets a destroyed panel; never makes a manager.
        /// </summary>
        public static void Release(Widget widget)
        {
            if (instance == null)
                return;
            instance.stack.Remove(widget);
            Widget kept;
            if (instance.cached.TryGetValue(widget.Id, out kept) && kept == widget)
                instance.cached.Remove(widget.Id);
        }
    }
}
