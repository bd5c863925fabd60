// Stand-in for Unity UI: Graphic, Text and Image as data (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); } }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
		// A placeholder sprite (missing art) has no size: the rect keeps its own.
		public void SetNativeSize()
		{
			if (!sprite || sprite.rect.width <= 0f) return;
			RectTransform r = rectTransform;
			r.anchorMax = r.anchorMin;
			r.sizeDelta = sprite.rect.size;
		}
	}
}
