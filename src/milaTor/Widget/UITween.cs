using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace milaTor.Widget
{
    /// <summary>
    /// A named show/hide tween of a UI object, in unscaled time so it plays while the game is
    /// paused. Its target is where the object is placed; the show and hide states are offsets and
    /// scales from there. Show plays from where the object is to the target over showTime, Hide to
    /// the hide state over hideTime; TweenOverEvent runs at the end of either. Tweens register on
    /// Awake, so the static calls by name reach those hidden by deactivation too.
    /// </summary>
    public class UITween : MonoBehaviour
    {
        static readonly List<UITween> all = new List<UITween>();

        public string tweenName;
        public float showTime = 0.3f;
        public float hideTime = 0.3f;
        public Vector3 showOffset, hideOffset;
        public Vector3 showScale = Vector3.zero;
        public Vector3 hideScale = Vector3.zero;
        public WidgetEvent TweenOverEvent = new WidgetEvent();
        Vector3 targetPosition, targetScale;

        void Awake()
        {
            targetPosition = transform.localPosition;
            targetScale = transform.localScale;
            all.Add(this);
        }

        void OnDestroy()
        {
            all.Remove(this);
        }

        /// <summary>
        /// With setActive the objects are activated first.
        /// </summary>
        public static void ShowTween(string name, bool setActive = false)
        {
            foreach (UITween t in Named(name))
            {
                if (setActive)
                    t.gameObject.SetActive(true);
                t.Show();
            }
        }

        /// <summary>
        /// With setActive the objects are deactivated when hidden.
        /// </summary>
        public static void HideTween(string name, bool setActive = false)
        {
            foreach (UITween t in Named(name))
                t.Hide(setActive);
        }

        public static void SetTweenShow(string name)
        {
            foreach (UITween t in Named(name))
                t.SetShow();
        }

        public static void SetTweenTarget(string name)
        {
            foreach (UITween t in Named(name))
                t.Set(t.targetPosition, t.targetScale);
        }

        public static void SetTweenHide(string name)
        {
            foreach (UITween t in Named(name))
                t.Set(t.targetPosition + t.hideOffset, t.hideScale);
        }

        static List<UITween> Named(string name)
        {
            all.RemoveAll(t => t == null);
            return all.FindAll(t => t.tweenName == name);
        }

        public void Show()
        {
            Play(targetPosition, targetScale, showTime, false);
        }

        public void Hide()
        {
            Hide(false);
        }

        void Hide(bool deactivate)
        {
            Play(targetPosition + hideOffset, hideScale, hideTime, deactivate);
        }

        /// <summary>
        /// Puts the object at once where its show starts.
        /// </summary>
        public void SetShow()
        {
            Set(targetPosition + showOffset, showScale);
        }

        public void SetUIHideByName()
        {
            SetTweenHide(tweenName);
        }

        public void ShowAllThisName()
        {
            ShowTween(tweenName);
        }

        public void HideAllThisName()
        {
            HideTween(tweenName);
        }

        void Set(Vector3 position, Vector3 scale)
        {
            DOTween.Kill(this);
            transform.localPosition = position;
            transform.localScale = scale;
        }

        void Play(Vector3 position, Vector3 scale, float time, bool deactivate)
        {
            DOTween.Kill(this);
            transform.DOLocalMove(position, time).SetUpdate(true).SetId(this);
            transform.DOScale(scale, time).SetUpdate(true).SetId(this).OnComplete(() =>
            {
                if (deactivate)
                    gameObject.SetActive(false);
                TweenOverEvent.Invoke();
            });
        }
    }
}
