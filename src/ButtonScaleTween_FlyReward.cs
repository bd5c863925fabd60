/*
 * Scales a button up while it is pressed and back down on release or when the pointer leaves,
 * using a DOTween scale tween on animRoot or, if none is set, on this object. Each pointer handler
 * first runs CheckScaleValue, so relative mode rebases both scales before the first tween plays.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ButtonScaleTween_FlyReward : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public Transform animRoot;
    public Vector3 scaleTarget = new Vector3(1.1f, 1.1f, 1.1f);
    public float tweenTime = 0.3f;
    public Ease ease = Ease.OutExpo;
    public Vector3 oldScale = Vector3.one;

    public bool isRelative = false;
    /// <summary>
    /// Set on the first rebase so relative mode multiplies the scales only once and later presses
    /// reuse the rebased values.
    /// </summary>
    bool hasCaculateScaleValue = false;

	// Use this for initialization
	void Start ()
    {
	}
    void CheckScaleValue()
    {
        // In relative mode both scales are rebased once on the animated object's real scale: at localScale
        // 2 with target 1.1 and old scale 1, the target becomes 2.2 and the old scale 2.
        if (isRelative && (!hasCaculateScaleValue))
        {
            hasCaculateScaleValue = true;
            // Scale is read from animRoot when it is set, which is the same object that DOScale
            // animates.
            Vector3 rawOldScale = (animRoot != null ? animRoot : transform).localScale;
            Vector3 rawNewScale = new Vector3(
                rawOldScale.x * scaleTarget.x / oldScale.x,
                rawOldScale.y * scaleTarget.y / oldScale.y,
                rawOldScale.z * scaleTarget.z / oldScale.z);
            oldScale = rawOldScale;
            scaleTarget = rawNewScale;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        CheckScaleValue();
        DOScale(scaleTarget);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        CheckScaleValue();
        DOScale(oldScale);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        CheckScaleValue();
        DOScale(oldScale);
    }
    public void DOScale(Vector3 value)
    {
        Transform target = animRoot != null ? animRoot : transform;
        // SetUpdate(true) runs the tween on unscaled time, so the button still animates while the
        // game's time scale is zero.
        target.DOScale(value,tweenTime).SetEase(ease).SetUpdate(true);
    }
}
