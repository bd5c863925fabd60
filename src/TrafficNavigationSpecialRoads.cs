using System.Collections.Generic;
using UnityEngine;
using FluffyUnderware.Curvy;

/// <summary>
/// Inside this area a navigation point is put on its own roads and reaches the network through the
/// crosses those roads connect to.
/// </summary>
public class TrafficNavigationSpecialRoads : TrafficNavigationSpecialAreaRange {
	public Transform roadParent;
	public List<CurvySpline> roads = new List<CurvySpline>();
	public List<TrafficCross> connectCrossList = new List<TrafficCross>();

	/// <summary>
	/// Adds every cross joined to one of the roads; crosses set by hand are kept.
	/// </summary>
	public void Init(List<TrafficCross> crossList) {
		if (roadParent != null) {
			roads.Clear();
			roads.AddRange(roadParent.GetComponentsInChildren<CurvySpline>());
		}
		for (int i = 0; i < crossList.Count; i++) {
			for (int j = 0; j < roads.Count; j++) {
				if (crossList[i].ConnectedRoads(roads[j])) {
					if (!connectCrossList.Contains(crossList[i])) {
						connectCrossList.Add(crossList[i]);
					}
					break;
				}
			}
		}
	}

	public TrafficCross GetNearstCross(Vector3 position) {
		return TrafficNavigation.GetNearstCross(connectCrossList, position);
	}

	public CurvySpline GetNearstRoad(Vector3 position, ref Vector3 nearstWorldPosition, ref float tf) {
		return TrafficNavigation.GetNearstRoad(roads, position, ref nearstWorldPosition, ref tf);
	}
}
