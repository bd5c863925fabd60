// Stand-in for Unity Standard Assets (CrossPlatformInput): axes read from the engine stand-in's Input.
namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis(string name) { return UnityEngine.Input.GetAxis(name); }
	}
}
