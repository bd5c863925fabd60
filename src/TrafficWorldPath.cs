using System;
using System.Collections.Generic;
using UnityEngine;
using FluffyUnderware.Curvy;

/// <summary>
/// A route in world positions: from the source's road position along its road to the first cross of
/// crossPath, road by road through the crosses, and along the target's road to the target's road
/// position. A direct path runs along the one road both points are on.
/// </summary>
[Serializable]
public class TrafficWorldPath {
	/// <summary>
	/// Added to the length of a path that drives a road backward when the navigation does not support it.
	/// </summary>
	public const float InversePenalty = 100000;
	public const float NoPathLength = float.MaxValue / 2;

	public TrafficCrossPath crossPath;
	public bool directPath;
	/// <summary>
	/// Whether the path drives some road against its direction.
	/// </summary>
	public bool inverse;
	public List<Vector3> points = new List<Vector3>();
	private bool inverseBlocked;
	private float length = -1;
	private List<CurvySplineSegment> cacheSegments = new List<CurvySplineSegment>();

	public void ResetToPresetPath(TrafficCrossPath path) {
		crossPath = path;
		directPath = false;
		Clear();
	}
	public void ResetToDirectPath() {
		crossPath = null;
		directPath = true;
		Clear();
	}
	private void Clear() {
		points.Clear();
		inverse = false;
		inverseBlocked = false;
		length = -1;
	}

	public void CaculatePath(TrafficNavigationPath navigation, bool cullInverse) {
		Clear();
		TrafficNavigationPoint source = navigation.sourcePoint;
		TrafficNavigationPoint target = navigation.targetPoint;
		if (source.nearstRoad == null || target.nearstRoad == null) {
			return;
		}
		int sourceIndex = source.NearstControlPointIndex();
		int targetIndex = target.NearstControlPointIndex();
		TrafficNavigation.AddPointToList(ref points, source.nearstWorldPosition);
		if (directPath) {
			// Only the control points between the two road positions; none when both are on one segment.
			if (source.tf <= target.tf) {
				if (sourceIndex < targetIndex) {
					AddRoadPoints(source.nearstRoad, sourceIndex + 1, targetIndex);
				}
			} else {
				inverse = true;
				if (targetIndex < sourceIndex) {
					AddRoadPoints(source.nearstRoad, sourceIndex, targetIndex + 1);
				}
			}
		} else {
			if (crossPath == null || crossPath.path.Count == 0) {
				points.Clear();
				return;
			}
			List<TrafficCross> path = crossPath.path;
			// Source road to the first cross: forward if the road ends there, backward if it starts there.
			TrafficCross cross = path[0];
			if (cross.IsPointOutConnect(source.nearstRoad)) {
				AddRoadPoints(source.nearstRoad, sourceIndex + 1, source.nearstRoad.ControlPointCount - 1);
			} else if (cross.IsPointInConnect(source.nearstRoad)) {
				inverse = true;
				AddRoadPoints(source.nearstRoad, sourceIndex, 0);
			} else {
				TrafficNavigation.AddPointToList(ref points, cross.transform.position);
			}
			for (int i = 1; i < path.Count; i++) {
				List<CurvySpline> roads = path[i - 1].ConnectedRoads(path[i], true);
				if (roads.Count > 0) {
					AddRoadPoints(roads[0], 0, roads[0].ControlPointCount - 1);
				} else {
					roads = path[i - 1].ConnectedRoads(path[i], false);
					if (roads.Count > 0) {
						inverse = true;
						AddRoadPoints(roads[0], roads[0].ControlPointCount - 1, 0);
					} else {
						TrafficNavigation.AddPointToList(ref points, path[i].transform.position);
					}
				}
			}
			// Last cross to the target road: forward if the road starts there, backward if it ends there.
			cross = path[path.Count - 1];
			if (cross.IsPointInConnect(target.nearstRoad)) {
				AddRoadPoints(target.nearstRoad, 0, targetIndex);
			} else if (cross.IsPointOutConnect(target.nearstRoad)) {
				inverse = true;
				AddRoadPoints(target.nearstRoad, target.nearstRoad.ControlPointCount - 1, targetIndex + 1);
			} else {
				TrafficNavigation.AddPointToList(ref points, cross.transform.position);
			}
		}
		TrafficNavigation.AddPointToList(ref points, target.nearstWorldPosition);
		inverseBlocked = inverse && !navigation.supportInverse;
		if (cullInverse && navigation.cullInversePointFlag) {
			bool inNearRange = Vector3.Distance(source.navigationPosition, target.navigationPosition) < TrafficNavigation.staticDistanceThreshold;
			TrafficNavigation.CullInversePoint(ref points, TrafficNavigation.staticLaneWidth, TrafficNavigation.staticCullInverseThreshold,
				inNearRange, source.navigationPosition, target.navigationPosition);
		}
	}

	// Adds the road's control points from startIndex to endIndex, both included, in that order.
	private void AddRoadPoints(CurvySpline road, int startIndex, int endIndex) {
		int last = road.ControlPointCount - 1;
		if (startIndex < 0 || endIndex < 0 || startIndex > last || endIndex > last) {
			return;
		}
		cacheSegments.Clear();
		TrafficNavigation.AddPointToList(ref cacheSegments, road, startIndex, endIndex);
		TrafficNavigation.AddPointToList(ref points, cacheSegments);
	}

	public bool HasPath() {
		return points.Count > 0;
	}

	public float GetWorldPathLength(bool recaculate) {
		if (recaculate || length < 0) {
			length = points.Count == 0 ? NoPathLength : TrafficNavigation.GetPathLenght(points) + (inverseBlocked ? InversePenalty : 0);
		}
		return length;
	}
}
