using System;
using System.Collections.Generic;
using UnityEngine;
using FluffyUnderware.Curvy;

/// <summary>
/// One end of a navigation: the followed transform and where it meets the road network. The last*
/// values are the state stored by FreshInfo, which the change checks compare against.
/// </summary>
[Serializable]
public class TrafficNavigationPoint {
	public Transform point;
	/// <summary>
	/// How far the point must move before its road position is searched again.
	/// </summary>
	public float moveOffset = 1;
	public TrafficNavigationSpecialArea specialArea;
	public TrafficNavigationSpecialRoads specialRoad;
	public List<TrafficCross> nearRangeCrossList = new List<TrafficCross>();
	public TrafficCross nearstCross;
	public CurvySpline nearstRoad;
	public CurvySplineSegment nearstControlPoint;
	public Vector3 nearstWorldPosition;
	public float tf;

	private bool infoFreshed;
	private Transform lastPoint;
	private Vector3 lastPosition;
	private TrafficCross lastCross;
	private CurvySpline lastRoad;

	public TrafficNavigationPoint() {
	}
	public TrafficNavigationPoint(Transform point) {
		this.point = point;
	}

	public Vector3 PointPosition {
		get { return point.position; }
	}
	/// <summary>
	/// The position routed from: the special area's navigation point while inside one, else the point.
	/// </summary>
	public Vector3 navigationPosition {
		get { return specialArea != null && specialArea.navigationPoint != null ? specialArea.navigationPoint.position : PointPosition; }
	}

	public bool CheckPositionChange() {
		return !infoFreshed || lastPoint != point || Vector3.Distance(lastPosition, PointPosition) >= moveOffset;
	}

	public void FreshInfo() {
		infoFreshed = true;
		lastPoint = point;
		lastPosition = PointPosition;
		lastCross = nearstCross;
		lastRoad = nearstRoad;
	}

	public void ResetInfo() {
		infoFreshed = false;
	}

	public bool CheckCrossChange() {
		return lastCross != nearstCross;
	}
	public bool CheckRoadChange() {
		return lastRoad != nearstRoad;
	}

	/// <summary>
	/// True when the point has no cross or road yet, or when it moved and the nearest of its cached
	/// crosses is the farthest one, so a cross outside the cache may be nearer.
	/// </summary>
	public bool CheckCrossError() {
		if (point == null) {
			return false;
		}
		if (nearstCross == null || nearstRoad == null || nearRangeCrossList.Count == 0) {
			return true;
		}
		if (specialRoad != null || nearRangeCrossList.Count < TrafficNavigation.staticNearCrossCount || !CheckPositionChange()) {
			return false;
		}
		return TrafficNavigation.GetNearstCross(nearRangeCrossList, navigationPosition) == nearRangeCrossList[nearRangeCrossList.Count - 1];
	}

	/// <summary>
	/// The cross at the other end of the nearest road, or the nearest cross when the road does not
	/// join it.
	/// </summary>
	public TrafficCross ConnectedCross() {
		if (nearstCross == null || nearstRoad == null || !nearstCross.ConnectedRoads(nearstRoad)) {
			return nearstCross;
		}
		TrafficCross cross = nearstCross.ConnectedCross(nearstRoad);
		return cross != null ? cross : nearstCross;
	}

	public int NearstControlPointIndex() {
		return nearstRoad == null ? -1 : nearstRoad.ControlPoints.IndexOf(nearstControlPoint);
	}
}
