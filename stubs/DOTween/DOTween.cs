// Stand-in for DOTween (DG.Tweening): tweens, sequences and delayed calls that run on the engine's frames.
// A tween starts moving on the frame after the one that made it; a tween whose target was destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum Ease { Unset, Linear, InOutSine, OutQuad, OutExpo }
	public enum LoopType { Restart, Yoyo }

	public abstract class Tween
	{
		internal float duration, delay, time;
		internal bool active = true, playing = true, started, unscaled;
		internal int loops = 1, frame;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal object id, target;
		internal TweenCallback onComplete;

		internal float Full { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
		internal virtual bool Gone() { return target is UnityEngine.Object o && !o; }
		internal virtual void OnStart() { }
		internal virtual void Render(float p) { }

		public void Kill(bool complete = false)
		{
			if (!active) return;
			if (complete && loops >= 0) { Goto(Full); Complete(); }
			active = false;
		}
		internal void Update(float dt)
		{
			if (!playing) return;
			if (Gone()) { active = false; return; }
			if (delay > 0f) { delay -= dt; if (delay > 0f) return; dt = -delay; delay = 0f; }
			time += dt;
			if (Goto(time)) Complete();
		}
		void Complete()
		{
			active = false;
			try { onComplete?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
		}
		// Puts the tween at time t (loops included); true once t is past its end.
		internal bool Goto(float t)
		{
			bool done = t >= Full - 1e-4f;
			int loop = done ? loops - 1 : duration > 0f ? (int)(t / duration) : 0;
			float p = done || duration <= 0f ? 1f : Mathf.Clamp01((t - loop * duration) / duration);
			if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
			if (!started) { started = true; OnStart(); }
			Render(p);
			return done;
		}
		internal float Eased(float p)
		{
			switch (ease)
			{
				case Ease.Linear: return p;
				case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * p) - 1f) / 2f;
				case Ease.OutExpo: return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
				default: return 1f - (1f - p) * (1f - p);
			}
		}
	}

	public sealed class Tweener : Tween
	{
		internal Action start;
		internal Action<float> apply;
		internal override void OnStart() { start?.Invoke(); }
		internal override void Render(float p) { apply?.Invoke(Eased(p)); }
	}

	public sealed class Sequence : Tween
	{
		readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
		float last;
		internal Sequence() { ease = Ease.Linear; }
		public Sequence Append(Tween t) { return Insert(duration, t); }
		public Sequence Insert(float atPosition, Tween t)
		{
			DOTween.Remove(t);
			items.Add(new KeyValuePair<float, Tween>(atPosition, t));
			duration = Mathf.Max(duration, atPosition + t.Full);
			return this;
		}
		internal override bool Gone() { return items.Exists(i => i.Value.Gone()); }
		internal override void Render(float p)
		{
			float t = p * duration, from = last;
			bool back = t < last;
			last = t;
			// Only the tweens whose span the time passed through move, so going back leaves the current one last.
			for (int k = 0; k < items.Count; k++)
			{
				var it = items[back ? items.Count - 1 - k : k];
				if (it.Key > Mathf.Max(t, from) || it.Key + it.Value.Full < Mathf.Min(t, from)) continue;
				if (t >= it.Key || it.Value.started) it.Value.Goto(Mathf.Clamp(t - it.Key, 0f, it.Value.Full));
			}
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTween() { EngineLoop.Updating += Update; EngineLoop.Resetting += tweens.Clear; }

		internal static T Add<T>(T t) where T : Tween { t.frame = EngineLoop.FrameCount; tweens.Add(t); return t; }
		internal static void Remove(Tween t) { tweens.Remove(t); }
		internal static Tweener To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float d, Func<T, T, float, T> lerp)
		{
			T from = default(T);
			return Add(new Tweener { target = target, duration = d, start = () => from = get(), apply = e => set(lerp(from, end, e)) });
		}
		static void Update()
		{
			foreach (var t in tweens.ToArray())
				if (t.active && t.frame != EngineLoop.FrameCount) t.Update(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
			tweens.RemoveAll(t => !t.active);
		}

		public static Sequence Sequence() { return Add(new Sequence()); }
		public static int Kill(object targetOrId, bool complete = false)
		{
			var list = tweens.FindAll(t => t.active && (Equals(t.id, targetOrId) || Equals(t.target, targetOrId)));
			foreach (var t in list) t.Kill(complete);
			return list.Count;
		}
		/// <summary>
		/// The destroy argument is ignored, so only the tween list is emptied. In DOTween,
		/// Clear(true) also destroys the DOTween manager and resets its settings.
		/// </summary>
		public static void Clear(bool destroy = false)
		{
			foreach (var t in tweens) t.active = false;
			tweens.Clear();
		}
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			// The callback's target object becomes the tween's target, so the delayed call is
			// dropped without running once that object is destroyed. In DOTween, a delayed call is
			// not tied to its callback's owner.
			return DOTween.Add(new Tweener { duration = delay, ease = Ease.Linear, unscaled = ignoreTimeScale, onComplete = callback, target = callback?.Target as UnityEngine.Object });
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
	}
}
