namespace UITween_OldVersion
{
    /// <summary>
    /// The named UI tween under its old name; its static calls reach the tweens of both names.
    /// </summary>
    public class UITween_Old : milaTor.Widget.UITween
    {
    }
}
