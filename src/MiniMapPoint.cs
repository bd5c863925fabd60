using UnityEngine;

/// <summary>
/// A thing shown by an icon on the mini maps. A mission map node waits for the session's
/// "createMissionMapNode"; any other point goes on the session's map at Start. On
/// "AddToAnotherMap" a point that is on the map joins the first-person map too.
/// </summary>
public class MiniMapPoint : MonoBehaviour
{
	public GameObject iconPrefab;
	public bool missionMapNode = false;
	public bool rotateWithTarget = false;
	public int sortOrder = 0;
	MiniMap map;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "createMissionMapNode");
		NotificationCenter.DefaultCenter.AddObserver(this, "AddToAnotherMap");
	}

	void Start()
	{
		if (!IsMissionmapNode())
		{
			AddToMap(SessionMap());
		}
	}

	public bool IsMissionmapNode()
	{
		return missionMapNode;
	}

	public void createMissionMapNode()
	{
		if (IsMissionmapNode())
		{
			AddToMap(SessionMap());
		}
	}

	public void AddToAnotherMap()
	{
		if (map != null)
		{
			AddToMap(MiniMap.drivingViewMaps);
		}
	}

	void AddToMap(MiniMap target)
	{
		if (target != null)
		{
			target.AddPoint(this);
			if (map == null)
			{
				map = target;
			}
		}
	}

	MiniMap SessionMap()
	{
		return CarParkGameRule.single != null ? CarParkGameRule.single.minimap : null;
	}

	void OnDestroy()
	{
		if (map != null)
		{
			map.RemovePoint(this);
		}
		if (MiniMap.drivingViewMaps != null)
		{
			MiniMap.drivingViewMaps.RemovePoint(this);
		}
	}
}
