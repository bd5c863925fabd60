// Stand-in for CnControls (on-screen dpad): the helper and axis components the scripts find and release.
using UnityEngine;

namespace CnControls
{
	public class DpadInputHelper : MonoBehaviour { }

	public class DpadAxis : MonoBehaviour
	{
		public int LastFingerId { get; private set; } = -1;
		public void TryRelease(int fingerId) { if (fingerId == LastFingerId) LastFingerId = -1; }
	}
}
