using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A route from sourcePoint to targetPoint. matchPaths holds the candidate routes through the crosses
/// near both points, the chosen one first; currentPath is the route drawn.
/// </summary>
[Serializable]
public class TrafficNavigationPath {
	public TrafficNavigationPoint sourcePoint;
	public TrafficNavigationPoint targetPoint;
	public NavigationOption navigationOption = NavigationOption.Both;
	public bool supportInverse = true;
	public bool cullInversePointFlag = true;
	/// <summary>
	/// How many of the shortest candidates GetNearstWorldPath keeps when it moves them from another list.
	/// </summary>
	public int matchPathCount = 1;
	public List<TrafficWorldPath> matchPaths = new List<TrafficWorldPath>();
	public TrafficWorldPath currentPath;
	public TrafficWorldNavigationItems worldNavigation;
	public TrafficMapNavigationItems mapNavigation;
	private TrafficWorldPath directPath = new TrafficWorldPath();

	public TrafficNavigationPath() {
	}
	public TrafficNavigationPath(Transform source, Transform target) {
		sourcePoint = new TrafficNavigationPoint(source);
		targetPoint = new TrafficNavigationPoint(target);
	}

	public bool IsNullPoint() {
		return sourcePoint.point == null || targetPoint.point == null;
	}
	public bool CheckPointCrossError() {
		return sourcePoint.CheckCrossError() || targetPoint.CheckCrossError();
	}
	public bool CheckNavigationCrossChange() {
		return sourcePoint.CheckCrossChange() || targetPoint.CheckCrossChange();
	}
	public bool CheckNavigationRoadChange() {
		return sourcePoint.CheckRoadChange() || targetPoint.CheckRoadChange();
	}

	/// <summary>
	/// After the points moved on the same roads: with reselect every candidate is measured again and the
	/// shortest put first, otherwise only the first candidate is rebuilt.
	/// </summary>
	public void CaculatePath(bool reselect) {
		if (matchPaths.Count == 0) {
			return;
		}
		if (reselect) {
			TrafficNavigation.GetNearstWorldPath(this, matchPaths, false);
		} else {
			matchPaths[0].CaculatePath(this, true);
		}
		CaculatePath(matchPaths[0], supportInverse);
	}

	/// <summary>
	/// Takes path as the route, unless both points are on one road and the way along it is shorter,
	/// and draws it.
	/// </summary>
	public void CaculatePath(TrafficWorldPath path, bool supportInverse) {
		currentPath = path;
		if (sourcePoint.nearstRoad != null && sourcePoint.nearstRoad == targetPoint.nearstRoad && (supportInverse || sourcePoint.tf <= targetPoint.tf)) {
			directPath.ResetToDirectPath();
			directPath.CaculatePath(this, true);
			if (currentPath == null || directPath.GetWorldPathLength(true) <= currentPath.GetWorldPathLength(false)) {
				currentPath = directPath;
			}
		}
		if (currentPath != null && !currentPath.HasPath()) {
			Debug.LogWarning("No navigation path from " + sourcePoint.point.name + " to " + targetPoint.point.name);
		}
		FreshPathNavigation();
	}

	public void FreshPathNavigation() {
		if (worldNavigation != null) {
			if ((navigationOption & NavigationOption.World) != 0 && currentPath != null) {
				worldNavigation.DrawNavigation(currentPath.points);
			} else {
				worldNavigation.ClearNavigation();
			}
		}
		FreshPathNavigation_Map();
	}

	public void FreshPathNavigation_Map() {
		if (mapNavigation != null) {
			if ((navigationOption & NavigationOption.Map) != 0 && currentPath != null) {
				mapNavigation.DrawNavigation(currentPath.points);
			} else {
				mapNavigation.ClearNavigation();
			}
		}
	}

	/// <summary>
	/// Removes the drawn items and the routes; the next update searches again from scratch.
	/// </summary>
	public void ClearNavigationPath() {
		if (worldNavigation != null) {
			worldNavigation.ClearNavigation();
		}
		if (mapNavigation != null) {
			mapNavigation.ClearNavigation();
		}
		matchPaths.Clear();
		currentPath = null;
		sourcePoint.ResetInfo();
		targetPoint.ResetInfo();
	}
}
