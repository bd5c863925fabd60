// Stand-in for the Unity engine: immediate-mode GUI drawing nothing (buttons are never pressed), the clipboard.
namespace UnityEngine
{
	public class GUIContent
	{
		public string text;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
	}

	public static class GUI
	{
		public static int depth;
		public static Color color = Color.white;
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUILayout
	{
		public static bool Button(string text) { return false; }
	}

	public static class GUIUtility { public static string systemCopyBuffer = ""; }

	public class TextEditor
	{
		public GUIContent content = new GUIContent("");
		bool all;
		public void SelectAll() { all = true; }
		public void Copy() { if (all) GUIUtility.systemCopyBuffer = content.text; }
	}
}
