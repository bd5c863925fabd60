using UnityEngine;

/// <summary>
/// Pages side by side in content, pageDistance apart; content slides to show page nowPage (0 to
/// maxPage - 1). Each page is one child of content, unless the owner sets maxPage (SelectType1).
/// </summary>
public class PageSelect : MonoBehaviour {
	public int maxPage = 1;
	public int nowPage = 0;
	public RectTransform content;
	public float pageDistance = 1280;
	//  滑动速度
	public float speed = 10;

	protected virtual void Start () {
		if (content != null && content.childCount > 0)
			maxPage = content.childCount;
	}

	void Update () {
		if (content == null)
			return;
		Vector2 pos = content.anchoredPosition;
		pos.x = Mathf.Lerp (pos.x, -nowPage * pageDistance, Mathf.Min (1, speed * Time.unscaledDeltaTime));
		content.anchoredPosition = pos;
	}
}
