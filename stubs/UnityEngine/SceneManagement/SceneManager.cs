// Stand-in for the Unity engine: UnityEngine.SceneManagement over the frame loop's scene loading.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get { return SceneManager.IndexOf(name); } }
		public bool isLoaded { get { return name == SceneManager.activeName; } }
		public bool IsValid() { return !string.IsNullOrEmpty(name); }
	}

	public static class SceneManager
	{
		internal static string activeName = "";
		/// <summary>Build order of the scenes, for loads by index.</summary>
		public static readonly List<string> buildScenes = new List<string>();
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static int sceneCountInBuildSettings { get { return buildScenes.Count; } }

		internal static int IndexOf(string name) { return buildScenes.IndexOf(name); }
		internal static string NameOf(int index) { return index >= 0 && index < buildScenes.Count ? buildScenes[index] : index.ToString(); }
		internal static void RaiseLoaded(string name, bool additive) { sceneLoaded?.Invoke(new Scene { name = name }, additive ? LoadSceneMode.Additive : LoadSceneMode.Single); }

		public static Scene GetActiveScene() { return new Scene { name = activeName }; }
		public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) { EngineLoop.RequestLoad(name, mode == LoadSceneMode.Additive); }
		public static void LoadScene(int index, LoadSceneMode mode = LoadSceneMode.Single) { LoadScene(NameOf(index), mode); }
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single) { return EngineLoop.RequestLoad(name, mode == LoadSceneMode.Additive); }
		public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode = LoadSceneMode.Single) { return LoadSceneAsync(NameOf(index), mode); }
	}
}
