// Stand-in for DOTween (DG.Tweening): the shortcut tweens on engine objects that the scripts call.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) { return DOTween.To(t, () => t.position, v => t.position = v, endValue, duration, Vector3.LerpUnclamped); }
		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) { return DOTween.To(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, Vector3.LerpUnclamped); }
		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) { return DOTween.To(t, () => t.localScale, v => t.localScale = v, endValue, duration, Vector3.LerpUnclamped); }
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) { return DOTween.To(t, () => t.rotation, v => t.rotation = v, Quaternion.Euler(endValue), duration, Quaternion.SlerpUnclamped); }
		public static Tweener DOColor(this Image t, Color endValue, float duration) { return DOTween.To(t, () => t.color, v => t.color = v, endValue, duration, Color.LerpUnclamped); }
		public static Tweener DOColor(this Light t, Color endValue, float duration) { return DOTween.To(t, () => t.color, v => t.color = v, endValue, duration, Color.LerpUnclamped); }
		public static Tweener DOColor(this Material t, Color endValue, float duration) { return t.DOColor(endValue, "_Color", duration); }
		public static Tweener DOColor(this Material t, Color endValue, string property, float duration) { return DOTween.To(t, () => t.GetColor(property), v => t.SetColor(property, v), endValue, duration, Color.LerpUnclamped); }
		public static Tweener DOFade(this Image t, float endValue, float duration) { return DOTween.To(t, () => t.color.a, a => { Color c = t.color; c.a = a; t.color = c; }, endValue, duration, Mathf.LerpUnclamped); }
	}
}
