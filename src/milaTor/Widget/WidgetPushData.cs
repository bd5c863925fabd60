namespace milaTor.Widget
{
    /// <summary>
    /// How a panel is pushed: with its show tween or at once; whether the panel under it stays
    /// shown, and then whether it still takes input; whether it goes behind its siblings; whether
    /// it is kept hidden after its pop for the next push instead of destroyed.
    /// </summary>
    [System.Serializable]
    public class WidgetPushData
    {
        public WidgetName id;
        public bool useTween, keepPreShow, preInteractable, asFirstSibling, cache;

        public WidgetPushData(WidgetName id, bool useTween = true, bool keepPreShow = false,
            bool preInteractable = false, bool asFirstSibling = false, bool cache = true)
        {
            this.id = id;
            this.useTween = useTween;
            this.keepPreShow = keepPreShow;
            this.preInteractable = preInteractable;
            this.asFirstSibling = asFirstSibling;
            this.cache = cache;
        }

        public void Push()
        {
            wSingleton<WidgetManager>.Instance.Push(this);
        }
    }
}
