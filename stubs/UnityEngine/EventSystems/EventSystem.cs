// Stand-in for Unity's event system: a tap on a GameObject delivered as a touch would be: pointer down
// up the hierarchy, pointer up to the object pressed, click when that object is the click handler of the
// tapped one, then pointer exit as the touch ends. Press and Release split the tap for a held press.
using System;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public int pointerId;
		public GameObject pointerEnter, pointerPress;
	}

	public abstract class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public static void Tap(GameObject go) { Release(Press(go)); }

		/// <summary>Pointer down on the object (null when it cannot be pressed); Release ends that press.</summary>
		public static PointerEventData Press(GameObject go)
		{
			if (!go || !go.activeInHierarchy || !CanvasGroup.Allows(go.transform, g => g.blocksRaycasts)) return null;
			var e = new PointerEventData { position = go.transform.position, pointerEnter = go };
			GameObject down = HandlerOf<IPointerDownHandler>(go);
			Execute<IPointerDownHandler>(down, h => h.OnPointerDown(e));
			e.pointerPress = down ?? HandlerOf<IPointerClickHandler>(go);
			return e;
		}

		public static void Release(PointerEventData e)
		{
			if (e == null) return;
			GameObject go = e.pointerEnter;
			Execute<IPointerUpHandler>(e.pointerPress, h => h.OnPointerUp(e));
			if (go && e.pointerPress != null && e.pointerPress == HandlerOf<IPointerClickHandler>(go)) Execute<IPointerClickHandler>(e.pointerPress, h => h.OnPointerClick(e));
			for (Transform t = go ? go.transform : null; t != null; t = t.parent) Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(e));
		}

		static T[] Handlers<T>(GameObject go)
		{
			if (!go || !go.activeInHierarchy) return new T[0];
			return Array.FindAll(go.GetComponents<T>(), h => !(h is Behaviour b) || b.enabled);
		}
		static GameObject HandlerOf<T>(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent) if (Handlers<T>(t.gameObject).Length > 0) return t.gameObject;
			return null;
		}
		static void Execute<T>(GameObject go, Action<T> call)
		{
			foreach (var h in Handlers<T>(go))
				try { call(h); } catch (Exception ex) { Debug.LogException(ex); }
		}
	}
}
