using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// A map of the city on the screen. World x/z map to map x/y as position * scale + centeroffset;
/// mapContent is moved (and with rotateWithTarget turned) so that center stays in the middle.
/// Registered MiniMapPoints get an icon each. Of the two maps of a session only the one in
/// currentShowingmap is shown; drivingViewMaps is the map of the first-person view.
/// </summary>
public class MiniMap : MonoBehaviour
{
	public static MiniMap drivingViewMaps;
	public static MiniMap currentShowingmap;

	public bool isDrivingViewMap = false;
	public GameObject showRoot;
	public RectTransform mapContent;
	public RectTransform pointParent;
	public RectTransform navigationParent;
	public Transform center;
	public Vector2 centeroffset = Vector2.zero;
	public float scale = 1f;
	public bool rotateWithTarget = false;

	public List<MiniMapPoint> points = new List<MiniMapPoint>();
	public List<RectTransform> icons = new List<RectTransform>();

	void Awake()
	{
		if (isDrivingViewMap)
		{
			drivingViewMaps = this;
		}
	}

	void OnDestroy()
	{
		if (drivingViewMaps == this)
		{
			drivingViewMaps = null;
		}
		if (currentShowingmap == this)
		{
			currentShowingmap = null;
		}
	}

	public RectTransform NavigationItemParent()
	{
		return navigationParent != null ? navigationParent : mapContent;
	}

	/// <summary>
	/// normalMapPosition gets the position scaled but not offset; the result is the position in
	/// mapContent.
	/// </summary>
	public Vector2 WorldToMapPosition(ref Vector2 normalMapPosition, Vector3 worldPosition)
	{
		normalMapPosition = new Vector2(worldPosition.x, worldPosition.z) * scale;
		return normalMapPosition + centeroffset;
	}

	public Vector2 WorldToMapPosition(Vector3 worldPosition)
	{
		Vector2 normal = Vector2.zero;
		return WorldToMapPosition(ref normal, worldPosition);
	}

	/// <summary>
	/// Turns item on the map so that its up points along the world direction forward.
	/// </summary>
	public void WorldForwardToMapUp(Transform item, Vector3 forward)
	{
		item.localEulerAngles = new Vector3(0, 0, -Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg);
	}

	/// <summary>
	/// Shows this map when it is the current one; before any choice only the non-driving map shows.
	/// </summary>
	public void CheckShowingMap()
	{
		bool show = currentShowingmap == null ? !isDrivingViewMap : currentShowingmap == this;
		GameObject root = showRoot != null ? showRoot : mapContent.gameObject;
		root.SetActive(show);
	}

	public void AddPoint(MiniMapPoint point)
	{
		if (points.Contains(point))
		{
			return;
		}
		GameObject icon = point.iconPrefab != null ? (GameObject)Instantiate(point.iconPrefab) : new GameObject(point.name + "Icon", typeof(RectTransform), typeof(Image));
		RectTransform iconTransform = icon.GetComponent<RectTransform>();
		iconTransform.SetParent(pointParent != null ? pointParent : mapContent, false);
		points.Add(point);
		icons.Add(iconTransform);
		FreashPoints();
	}

	public void RemovePoint(MiniMapPoint point)
	{
		int index = points.IndexOf(point);
		if (index >= 0)
		{
			if (icons[index] != null)
			{
				Destroy(icons[index].gameObject);
			}
			points.RemoveAt(index);
			icons.RemoveAt(index);
		}
	}

	/// <summary>
	/// Places every icon at its point (hidden while the point is inactive), turns the icons of
	/// rotating points with them and orders the icons by sortOrder, highest drawn last.
	/// </summary>
	public void FreashPoints()
	{
		for (int i = points.Count - 1; i >= 0; i--)
		{
			if (points[i] == null || icons[i] == null)
			{
				if (icons[i] != null)
				{
					Destroy(icons[i].gameObject);
				}
				points.RemoveAt(i);
				icons.RemoveAt(i);
			}
		}
		List<int> order = new List<int>();
		for (int i = 0; i < points.Count; i++)
		{
			bool show = points[i].gameObject.activeInHierarchy;
			if (icons[i].gameObject.activeSelf != show)
			{
				icons[i].gameObject.SetActive(show);
			}
			icons[i].anchoredPosition = WorldToMapPosition(points[i].transform.position);
			if (points[i].rotateWithTarget)
			{
				WorldForwardToMapUp(icons[i], points[i].transform.forward);
			}
			order.Add(i);
		}
		order.Sort((a, b) => points[a].sortOrder != points[b].sortOrder ? points[a].sortOrder - points[b].sortOrder : a - b);
		for (int i = 0; i < order.Count; i++)
		{
			icons[order[i]].SetAsLastSibling();
		}
	}

	void LateUpdate()
	{
		if (center == null && CarParkGameRule.single != null && CarParkGameRule.single.userCar != null)
		{
			center = CarParkGameRule.single.userCar.transform;
		}
		if (center != null && mapContent != null)
		{
			Quaternion turn = rotateWithTarget ? Quaternion.Euler(0, 0, center.eulerAngles.y) : Quaternion.identity;
			mapContent.localRotation = turn;
			mapContent.anchoredPosition = -(Vector2)(turn * (Vector3)WorldToMapPosition(center.position));
		}
		FreashPoints();
	}
}
