// Stand-in for the Unity engine: Time, driven by the frame loop (game time, 30 frames a second).
namespace UnityEngine
{
	public static class Time
	{
		static float _time, _unscaledTime, _frameDelta;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333333f;
		public static float time { get { return _time; } }
		public static float timeSinceLevelLoad { get { return _time; } }
		public static float deltaTime { get { return EngineLoop.inFixed ? fixedDeltaTime : _frameDelta * timeScale; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedTime { get { return _time; } }
		public static float unscaledTime { get { return _unscaledTime; } }
		public static float unscaledDeltaTime { get { return _frameDelta; } }
		public static float realtimeSinceStartup { get { return _unscaledTime; } }
		public static int frameCount { get { return EngineLoop.FrameCount; } }

		internal static void Advance(float dt) { _frameDelta = dt; _time += dt * timeScale; _unscaledTime += dt; }
		internal static void ResetClock() { _time = _unscaledTime = _frameDelta = 0f; timeScale = 1f; fixedDeltaTime = 0.02f; }
	}
}
