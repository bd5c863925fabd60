namespace milaTor.Console
{
	/// <summary>
	/// The game's logger, used in place of Debug; it writes through UnityEngine.Debug.
	/// </summary>
	public static class Console
	{
		public static void Log(object message) { UnityEngine.Debug.Log(message); }
		public static void LogWarning(object message) { UnityEngine.Debug.LogWarning(message); }
		public static void LogError(object message) { UnityEngine.Debug.LogError(message); }
	}
}
