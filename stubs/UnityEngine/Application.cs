// Stand-in for the Unity engine: Application (scene loading through the frame loop, quit, paths).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Chinese = 6, English = 10, Unknown = 42, ChineseSimplified = 40, ChineseTraditional = 41 }

	public static class Application
	{
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin");
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Fixed here: isPlaying is always true and isEditor always false, whereas Unity reports
		/// the real run mode.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string productName = "Bus Parking";
		public static string companyName = "";
		public static string version = "1.0";
		public static string identifier = "com.game.busparking";
		public static string bundleIdentifier { get { return identifier; } }
		public static string unityVersion = "5.6.0";
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.NotReachable;

		public static string loadedLevelName { get { return SceneManagement.SceneManager.activeName; } }
		public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
		public static void LoadLevel(string name) { EngineLoop.RequestLoad(name, false); }
		public static void LoadLevel(int index) { LoadLevel(SceneManagement.SceneManager.NameOf(index)); }
		public static AsyncOperation LoadLevelAsync(string name) { return EngineLoop.RequestLoad(name, false); }
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(SceneManagement.SceneManager.NameOf(index)); }
		public static void LoadLevelAdditive(string name) { EngineLoop.RequestLoad(name, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return EngineLoop.RequestLoad(name, true); }
		/// <summary>
		/// Sets a flag for EngineLoop instead of ending the player as Unity does.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); EngineLoop.QuitRequested = true; }
		/// <summary>
		/// Only logs here; Unity opens the URL.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}
}
