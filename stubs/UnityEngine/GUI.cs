// Stand-in for the Unity engine: immediate-mode GUI drawing nothing (a button is pressed only by the host's press), the clipboard.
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
		static string pressed;
		static bool found;
		/// <summary>Presses the GUI button of that text in the next OnGUI pass; Pressed tells whether a script drew it.</summary>
		public static void Press(string text) { pressed = text; found = false; }
		public static bool Pressed { get { return found; } }
		internal static void EndPass() { pressed = null; }
		public static bool Button(string text) { bool hit = text == pressed; found |= hit; return hit; }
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
