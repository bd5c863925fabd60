using System.Collections.Generic;
using UnityEngine;
using FluffyUnderware.Curvy;

/// <summary>
/// Sits on a road's first or last control point and names the cross it belongs to. The first control
/// point is where the road starts (an entry point), the last where it ends (an exit point).
/// </summary>
public class TrafficCrossPointInfo : MonoBehaviour {
	public TrafficCross targetTrafficCross;
	/// <summary>
	/// The point at the other end of the same road.
	/// </summary>
	public TrafficCrossPointInfo inversePoint;
	/// <summary>
	/// Entry points a car may take after reaching this exit point.
	/// </summary>
	public List<TrafficCrossPointInfo> nextSegments = new List<TrafficCrossPointInfo>();
	private CurvySplineSegment _controlPoint;

	public CurvySplineSegment controlPoint {
		get {
			if (_controlPoint == null) {
				_controlPoint = GetComponent<CurvySplineSegment>();
			}
			return _controlPoint;
		}
	}

	public bool IsRoadInPoint() {
		return controlPoint.IsFirstControlPoint;
	}
	public bool IsRoadOutPoint() {
		return !IsRoadInPoint();
	}

	public void GetPointInfos() {
		CurvySpline road = controlPoint.Spline;
		inversePoint = GetTrafficCrossPointInfo(IsRoadInPoint() ? road.LastVisibleControlPoint : road.FirstVisibleControlPoint, false);
		if (inversePoint == null) {
			Debug.LogError("No TrafficCrossPointInfo at the other end of " + road.name, road.gameObject);
		}
	}

	public void AddNextSegments(TrafficCrossPointInfo point) {
		if (point != null && !nextSegments.Contains(point)) {
			nextSegments.Add(point);
		}
	}

	public static TrafficCrossPointInfo GetTrafficCrossPointInfo(CurvySplineSegment point, bool addIfMissing) {
		if (point == null) {
			return null;
		}
		TrafficCrossPointInfo info = point.GetComponent<TrafficCrossPointInfo>();
		if (info == null && addIfMissing) {
			info = point.gameObject.AddComponent<TrafficCrossPointInfo>();
		}
		return info;
	}
}
