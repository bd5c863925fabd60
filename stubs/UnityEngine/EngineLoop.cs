// Stand-in for the Unity engine: the one frame loop (lifecycle messages, Invoke, coroutines, Destroy, scene loads).
// The host and the tests drive it: Reset, RegisterScene, LoadScene, Frame, Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>
		/// Game time always advances by this fixed step per frame, whatever real time passes; Unity
		/// uses the measured frame time.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeItem> invokes = new List<InvokeItem>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static float fixedAccumulator;
		internal static bool inFixed;
		internal static AsyncOperation pendingLoad;
		public static bool QuitRequested { get; internal set; }
		public static int FrameCount { get; private set; }

		class InvokeItem { public MonoBehaviour target; public string method; public float time, repeat; }

		public static void RegisterScene(string name, Action builder) { builders[name] = builder; }
		public static bool HasScene(string name) { return builders.ContainsKey(name); }

		/// <summary>Destroys every object, sets time to zero and points PlayerPrefs at the given folder.</summary>
		public static void Reset(string persistentDataPath)
		{
			foreach (var go in objects) MarkDestroyed(go);
			objects.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
			pendingLoad = null; fixedAccumulator = 0f; QuitRequested = false; FrameCount = 0;
			Time.ResetClock();
			Input.ResetInput();
			Application.persistentDataPath = persistentDataPath;
			PlayerPrefs.Load();
			SceneManagement.SceneManager.activeName = "";
			Physics.ResetPhysics();
			Resources.ClearCache();
			Resetting?.Invoke();
		}

		static void MarkDestroyed(GameObject go) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }

		internal static void Register(GameObject go)
		{
			if (!objects.Contains(go)) objects.Add(go);
			foreach (Transform c in go.transform) Register(c.gameObject);
		}
		public static IEnumerable<GameObject> SceneObjects() { return objects.Where(o => !o.destroyed && !o.isAsset).ToArray(); }

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour b && c.gameObject.activeInHierarchy) { CallAwake(b); if (b.enabled) CallEnable(b); }
		}
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			var list = new List<Behaviour>();
			CollectBehaviours(go, list);
			// Every behaviour in the tree gets Awake before any of them gets OnEnable. Unity calls
			// OnEnable on each script right after that script's Awake.
			foreach (var b in list) if (!b.awoken && !b.destroyed) CallAwake(b);
			foreach (var b in list) if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy && !b.enabledCalled) CallEnable(b);
		}
		static void CollectBehaviours(GameObject go, List<Behaviour> list)
		{
			if (!go.activeSelf) return;
			list.AddRange(go.components.OfType<MonoBehaviour>());
			foreach (Transform c in go.transform) CollectBehaviours(c.gameObject, list);
		}
		internal static void Deactivate(GameObject go)
		{
			var list = new List<Behaviour>();
			foreach (var g in Tree(go)) list.AddRange(g.components.OfType<MonoBehaviour>());
			foreach (var b in list)
			{
				if (b.enabledCalled) CallDisable(b);
				coroutines.RemoveAll(c => c.owner == b);
			}
		}
		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform) foreach (var g in Tree(c.gameObject)) yield return g;
		}
		static void CallAwake(Behaviour b) { b.awoken = true; Messages.Call(b, "Awake", null); }
		internal static void CallEnable(Behaviour b) { if (b.enabledCalled) return; b.enabledCalled = true; Messages.Call(b, "OnEnable", null); }
		internal static void CallDisable(Behaviour b) { if (!b.enabledCalled) return; b.enabledCalled = false; Messages.Call(b, "OnDisable", null); }

		static List<MonoBehaviour> Live()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (var c in go.components.ToArray()) if (c is MonoBehaviour b && !b.destroyed && b.enabled && b.awoken) list.Add(b);
			return list;
		}
		static void Each(string message)
		{
			foreach (var b in Live()) if (!b.destroyed && b.isActiveAndEnabled) Messages.Call(b, message, null);
		}

		/// <summary>Runs one frame of 1/30 s of game time.</summary>
		public static void Frame()
		{
			FrameCount++;
			Time.Advance(FrameTime);
			foreach (var b in Live())
				if (!b.started && !b.destroyed && b.isActiveAndEnabled)
				{
					b.started = true;
					if (Messages.Call(b, "Start", null) is IEnumerator e) StartCoroutine((MonoBehaviour)b, e, "Start");
				}
			fixedAccumulator += FrameTime * Time.timeScale;
			while (fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				inFixed = true;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				inFixed = false;
				Resume(y => y is WaitForFixedUpdate);
			}
			Input.BeginFrame();
			Each("Update");
			RunInvokes();
			Resume(y => !(y is WaitForFixedUpdate || y is WaitForEndOfFrame));
			Updating?.Invoke();
			Each("LateUpdate");
			Graphics.Render();
			// OnGUI runs once per frame here. Unity calls it several times per frame, once for
			// each GUI event such as layout, repaint and input.
			Each("OnGUI"); GUILayout.EndPass();
			Resume(y => y is WaitForEndOfFrame);
			Input.EndFrame();
			FlushDestroy();
			if (pendingLoad != null && pendingLoad.allowSceneActivation) { var op = pendingLoad; pendingLoad = null; DoLoad(op); }
		}
		/// <summary>Hook for per-frame updaters of other stand-ins (tweens, ad and store answers).</summary>
		public static Action Updating;
		/// <summary>Hook for other stand-ins to drop the state of the old world on Reset.</summary>
		public static Action Resetting;

		public static void Run(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		// --- Invoke ---
		internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat) { invokes.Add(new InvokeItem { target = b, method = method, time = Time.time + time, repeat = repeat }); }
		internal static void CancelInvoke(MonoBehaviour b, string method) { invokes.RemoveAll(i => i.target == (object)b && (method == null || i.method == method)); }
		internal static bool IsInvoking(MonoBehaviour b, string method) { return invokes.Any(i => i.target == (object)b && (method == null || i.method == method)); }
		static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (i.target.destroyed) { invokes.Remove(i); continue; }
				if (i.time > Time.time + 1e-5f || !invokes.Contains(i)) continue;
				if (i.repeat > 0f) i.time += i.repeat; else invokes.Remove(i);
				if (i.target.gameObject.activeInHierarchy || i.repeat <= 0f) Messages.Call(i.target, i.method, null);
			}
		}

		// --- Coroutines ---
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			c.stack.Push(routine);
			if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			Step(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in coroutines.Where(c => c.owner == owner && which(c)).ToArray()) { c.done = true; coroutines.Remove(c); }
		}
		static bool Ready(object y)
		{
			switch (y)
			{
				case WaitForSeconds w: return Time.time >= w.until - 1e-5f;
				case Coroutine co: return co.done;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}
		static void Resume(Func<object, bool> kind)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done || c.owner.destroyed) { coroutines.Remove(c); continue; }
				if (c.startedFrame == FrameCount && !(c.current is WaitForEndOfFrame || c.current is WaitForFixedUpdate)) continue;
				if (!kind(c.current) || !Ready(c.current)) continue;
				Step(c);
			}
		}
		static void Step(Coroutine c)
		{
			c.startedFrame = FrameCount;
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; c.stack.Clear(); break; }
				if (!more) { c.stack.Pop(); c.current = null; if (c.stack.Count == 0) break; continue; }
				object y = top.Current;
				if (y is WaitForSeconds w) w.until = Time.time + w.seconds;
				if (y is WaitForSecondsRealtime r) r.until = Time.realtimeSinceStartup + r.seconds;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.current = y;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}

		// --- Destroy ---
		internal static void ScheduleDestroy(Object obj, float t) { toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		static void FlushDestroy()
		{
			foreach (var p in toDestroy.ToArray())
				if (p.Value <= Time.time + 1e-5f) { toDestroy.Remove(p); if (!p.Key.destroyed) DestroyNow(p.Key); }
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour b)
					{
						if (active && b.enabledCalled) CallDisable(b);
						if (b.awoken) Messages.Call(b, "OnDestroy", null);
					}
				foreach (var c in go.components) c.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
				coroutines.RemoveAll(c => c.owner.gameObject == go);
				invokes.RemoveAll(i => i.target.gameObject == go);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform is silently ignored here, while Unity logs an error that
				// a Transform cannot be destroyed.
				if (c is Transform) return;
				if (c is MonoBehaviour b)
				{
					if (b.enabledCalled) CallDisable(b);
					if (b.awoken) Messages.Call(b, "OnDestroy", null);
					coroutines.RemoveAll(x => x.owner == b);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		// --- Scenes ---
		internal static AsyncOperation RequestLoad(string name, bool additive)
		{
			var op = new AsyncOperation { sceneName = name, additive = additive };
			// A new request replaces any load still pending, so only the last one is ever
			// performed. Unity queues asynchronous scene loads.
			pendingLoad = op;
			return op;
		}
		/// <summary>Loads a scene at once, as Unity does when it starts with that scene.</summary>
		public static void LoadScene(string name) { DoLoad(new AsyncOperation { sceneName = name }); }
		static void DoLoad(AsyncOperation op)
		{
			if (!op.additive)
			{
				foreach (var go in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray()) DestroyNow(go);
				SceneManagement.SceneManager.activeName = op.sceneName;
			}
			Debug.Log("Loaded scene " + op.sceneName);
			if (builders.TryGetValue(op.sceneName, out var build)) build();
			op.progress = 1f;
			op.isDone = true;
			SceneManagement.SceneManager.RaiseLoaded(op.sceneName, op.additive);
		}
	}
}
