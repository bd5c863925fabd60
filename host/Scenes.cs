// The scenes the code loads, each built with only the objects its scripts need (Unity's scenes are not here).
using System.Linq;
using System.Text;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
	}

	/// <summary>The loaded scene's name and every active Text as "name: text".</summary>
	public static string Screen()
	{
		var sb = new StringBuilder();
		string name = Application.loadedLevelName;
		sb.AppendLine("scene: " + name + (EngineLoop.HasScene(name) ? "" : " (empty: no builder for this scene)"));
		foreach (var t in Object.FindObjectsOfType<UnityEngine.UI.Text>())
			sb.AppendLine(t.name + ": " + t.text);
		return sb.ToString();
	}
}
