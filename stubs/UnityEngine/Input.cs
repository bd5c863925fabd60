// Stand-in for the Unity engine: Input. The host sets keys (for one frame) and axes; there is no touch screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		Mouse0 = 323, Mouse1, Mouse2
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch { public int fingerId; public Vector2 position, deltaPosition; public TouchPhase phase; }

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), queued = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static bool multiTouchEnabled = true;
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { return default(Touch); }
		public static Touch[] touches { get { return new Touch[0]; } }

		/// <summary>Presses a key for the next frame, as the host's "key NAME" does.</summary>
		public static void PressKey(KeyCode key) { queued.Add(key); }
		public static void SetAxis(string name, float value) { axes[name] = value; }

		internal static void ResetInput() { held.Clear(); down.Clear(); up.Clear(); queued.Clear(); axes.Clear(); }
		internal static void BeginFrame() { foreach (var k in queued) { down.Add(k); held.Add(k); } queued.Clear(); }
		internal static void EndFrame() { up.Clear(); foreach (var k in down) { held.Remove(k); up.Add(k); } down.Clear(); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKeyDown(string name) { return System.Enum.TryParse(name, true, out KeyCode k) && GetKeyDown(k); }
		public static bool GetKey(string name) { return System.Enum.TryParse(name, true, out KeyCode k) && GetKey(k); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static bool GetButton(string name) { return GetAxis(name) != 0f; }
		/// <summary>
		/// Stays true on every frame while the axis is nonzero, while Unity's GetButtonDown is true
		/// only in the frame the button goes down.
		/// </summary>
		public static bool GetButtonDown(string name) { return GetButton(name); }
		/// <summary>
		/// Always false in this stub; Unity returns true in the frame the button is released.
		/// </summary>
		public static bool GetButtonUp(string name) { return false; }
	}
}
