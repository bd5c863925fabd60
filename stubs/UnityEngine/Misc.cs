// Stand-in for the Unity engine: Screen (1280x720) and Handheld.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public static class Handheld { public static void Vibrate() { } }
}
