using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out copies of a template button (a level icon, a scene tile) in pages of a grid. With 4
/// columns and 3 rows, copy 13 is the second cell of page 1.
/// </summary>
public class LevelListMaker : MonoBehaviour {
	//  模板
	public GameObject copyobj;
	public int columnCount = 4;
	public int rowCount = 3;
	//  格子间距 (x along a row, y between rows)
	public Vector2 offectDistance = new Vector2 (150, -150);
	//  页间距
	public Vector2 pageOffset = new Vector2 (1280, 0);

	public int GetPageCountPer()
	{
		return columnCount * rowCount;
	}

	//  关卡所在页 (levels count from 1, pages from 0)
	public int GetLevelPage(int level)
	{
		return Mathf.Max (0, level - 1) / GetPageCountPer ();
	}

	/// <summary>
	/// The copies go beside the template, which is hidden; the first sits where the template is.
	/// </summary>
	public List<GameObject> MakeList(int count)
	{
		List<GameObject> list = new List<GameObject> ();
		copyobj.SetActive (false);
		Vector2 startpos = copyobj.GetComponent<RectTransform> ().anchoredPosition;
		for (int i = 0; i < count; i++) {
			int page = i / GetPageCountPer ();
			int cell = i % GetPageCountPer ();
			GameObject temp = Instantiate (copyobj);
			temp.transform.SetParent (copyobj.transform.parent, false);
			temp.transform.localScale = Vector3.one;
			temp.name = copyobj.name + "_[" + i + "]";
			temp.GetComponent<RectTransform> ().anchoredPosition = startpos + page * pageOffset + new Vector2 (cell % columnCount * offectDistance.x, cell / columnCount * offectDistance.y);
			temp.SetActive (true);
			list.Add (temp);
		}
		return list;
	}
}
