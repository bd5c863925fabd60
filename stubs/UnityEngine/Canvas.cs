// Stand-in for the Unity engine: Canvas, CanvasGroup and CanvasRenderer as data.
using System;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public sealed class Canvas : Behaviour { public RenderMode renderMode; }

	public sealed class CanvasRenderer : Component { }

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;

		// False when an enabled group on t or above it (up to one that ignores its parents) fails the test.
		internal static bool Allows(Transform t, Func<CanvasGroup, bool> test)
		{
			for (; t != null; t = t.parent)
				foreach (var g in t.GetComponents<CanvasGroup>())
					if (g.enabled)
					{
						if (!test(g)) return false;
						if (g.ignoreParentGroups) return true;
					}
			return true;
		}
	}
}
