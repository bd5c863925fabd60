/*
 * Component holding a single reference to a UITween_Old.
 */
using UnityEngine;
using UITween_OldVersion;

public class TweenSaver : MonoBehaviour
{
    public UITween_Old tween;
}
