// Stand-in for CnControls (on-screen dpad): the helper and axis components the scripts find and release; a
// pressed axis gives its AxisName the value AxisMultiplier until released, read through CnInputManager.GetAxis.
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
	public class DpadInputHelper : MonoBehaviour { }

	public class DpadAxis : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public string AxisName = "Horizontal";
		public float AxisMultiplier = 1f;
		public int LastFingerId { get; private set; } = -1;
		public void TryRelease(int fingerId) { if (fingerId == LastFingerId) LastFingerId = -1; }
		public void OnPointerDown(PointerEventData eventData) { LastFingerId = eventData.pointerId; }
		public void OnPointerUp(PointerEventData eventData) { TryRelease(eventData.pointerId); }
	}

	public static class CnInputManager
	{
		/// <summary>The sum of the pressed, active axes of that name.</summary>
		public static float GetAxis(string axisName)
		{
			float value = 0f;
			foreach (var axis in Object.FindObjectsOfType<DpadAxis>())
				if (axis.LastFingerId != -1 && axis.AxisName == axisName && axis.isActiveAndEnabled) value += axis.AxisMultiplier;
			return Mathf.Clamp(value, -1f, 1f);
		}
	}
}
