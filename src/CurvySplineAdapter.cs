/*
 * Wraps Curvy spline calls so that callers work with a whole-spline fraction tf from 0 to 1 and
 * with world-space values. Most methods turn tf into a segment and a fraction within it through
 * TfToSegment, query that segment and convert the result, while SegmentToTF goes the other way.
 * The static isOldVersion flag decides whether segment results are used as they are or are treated
 * as local to the spline's transform and converted with TransformPoint or TransformDirection.
 * Closed splines wrap tf into 0..1 before the lookup, and TfToSegment clamps it.
 */
using UnityEngine;
using System.Collections.Generic;
using FluffyUnderware.Curvy;

public class CurvySplineAdapter : MonoBehaviour
{
	/// <summary>
	/// When false, segment positions and directions are taken as spline-local; when true, they are
	/// used unchanged.
	/// </summary>
	static bool isOldVersion = false;

	#region --> Supporting Methods

	public delegate Vector3 GetValue(CurvySpline spline, float tf);

	public static CurvySplineSegment GetNearestPoint(CurvySpline road, Vector3 worldPosition, out Vector3 worldnearstPosition, out float tf)
	{
		tf = GetNearestPointTF(road, worldPosition, out worldnearstPosition);
		return TfToSegment(road, tf);
	}

	/// <summary>
	/// Converts the query point into spline space, searches there, and converts the nearest point
	/// back, so both the input and the output are world positions.
	/// </summary>
	public static float GetNearestPointTF(CurvySpline road, Vector3 worldPosition, out Vector3 worldnearstPosition)
	{
		float tf = 0;
		if (!isOldVersion)
		{
			worldPosition = LocalPosition(road, worldPosition);
		}
		tf = GetNearestLocalPointTF(road, worldPosition, out worldnearstPosition);
		if (!isOldVersion)
		{
			worldnearstPosition = WorldPosition(road, worldnearstPosition);
		}
		return tf;
	}

    /// <summary>
    /// Searches segments start through stop, both inclusive. With 5 segments and the defaults, stop
    /// becomes 4 and then the exclusive bound 5, so segments 0 to 4 are tested. A spline with no
    /// segments returns -1 with nearest at zero, and the &lt;= lets a later segment win a tie.
    /// </summary>
    public static float GetNearestLocalPointTF(CurvySpline road, Vector3 p, out Vector3 nearest, int startSegmentIndex = 0, int stopSegmentIndex = -1)
    {
        nearest = Vector3.zero;
        if (road.Count == 0)
        {
            return -1;
        }
        float dis = float.MaxValue,
        localF,
        nearestLocalF = 0;

        CurvySplineSegment closestSegment = null;
        if (stopSegmentIndex == -1)
        {
            stopSegmentIndex = road.Count - 1;
        }
        startSegmentIndex = Mathf.Clamp(startSegmentIndex, 0, road.Count - 1);
        stopSegmentIndex = Mathf.Clamp(stopSegmentIndex + 1, startSegmentIndex + 1, road.Count);

        Vector3 point;
        for (int i = startSegmentIndex; i < stopSegmentIndex; i++)
        {
            localF = road[i].GetNearestPointF(p);
            point = (road[i].Interpolate(localF));
            float tempdis = (point - p).sqrMagnitude;
            if (tempdis <= dis)
            {
                closestSegment = road[i];
                nearestLocalF = localF;
                nearest = point;
                dis = tempdis;
            }
        }

        return SegmentToTF(closestSegment, nearestLocalF);
    }

    /// <summary>
    /// 找最近的路
    /// </summary>
    /// <param name="roads"></param>
    /// <param name="position"></param>
    /// <returns></returns>
    public static CurvySpline GetNearstRoad(List<CurvySpline> roads, Vector3 position)
    {
        float nearestTf = 0;
        Vector3 nearestWorldPosition = Vector3.one;
        return GetNearstRoad(roads, position, ref nearestWorldPosition, ref nearestTf);
    }

    /// <summary>
    /// 找最近的路
    /// </summary>
    /// <param name="roads"></param>
    /// <param name="position"></param>
    /// <param name="nearstWorldPosition"></param>
    /// <returns></returns>
    public static CurvySpline GetNearstRoad(List<CurvySpline> roads, Vector3 position, ref Vector3 nearstWorldPosition)
    {
        float nearestTf = 0;
        return GetNearstRoad(roads, position, ref nearstWorldPosition, ref nearestTf);
    }

    /// <summary>
    /// 找最近的路
    /// </summary>
    /// <param name="roads"></param>
    /// <param name="position"></param>
    /// <param name="nearstWorldPosition"></param>
    /// <returns></returns>
    public static CurvySpline GetNearstRoad(List<CurvySpline> roads, Vector3 position, ref Vector3 nearstWorldPosition, ref float tf)
    {
        // Returns null for an empty list. When distances are equal the earlier road is kept,
        // because the test is strict.
        CurvySpline returnRoad = null;
        float lastdis = float.MaxValue;
        float dis = 0;
        float curtf = 0;
        Vector3 nearestPos = Vector3.zero;
        for (int i = 0; i < roads.Count; i++)
        {
            curtf = GetNearestPointTF(roads[i], position, out nearestPos);
            dis = Vector3.Distance(nearestPos, position);
            if (lastdis > dis)
            {
                lastdis = dis;
                tf = curtf;
                nearstWorldPosition = nearestPos;
                returnRoad = roads[i];
            }
        }

        return returnRoad;
    }


    public static Vector3 WorldPosition(CurvySpline road, float tf)
	{
		// Interpolates directly only under the old flag; otherwise it takes the point from
		// LocalPosition and transforms it to world. LocalPosition mirrors this, so each flag
		// setting ends in one interpolation.
		if (isOldVersion){
			if (road.IsClosed)
			{
				tf = Mathf.Repeat(tf, 1);
			}
			float localTf;
			CurvySplineSegment segment = TfToSegment(road, tf, out localTf);
			if (segment == null)
			{
				return Vector3.zero;
			}
			else
			{
				return segment.Interpolate(localTf, road.Interpolation);
			}
        }
		
		return WorldPosition(road, LocalPosition (road, tf));
	}

	public static Vector3 WorldPosition(CurvySpline road, Vector3 localPosition)
	{
		return road.transform.TransformPoint (localPosition);
	}

	public static Vector3 LocalPosition(CurvySpline road, Vector3 worldPosition)
	{
		return road.transform.InverseTransformPoint (worldPosition);
	}

	public static Vector3 LocalPosition(CurvySpline road, float tf)
	{
        if (!isOldVersion)
        {
            if (road.IsClosed)
            {
                tf = Mathf.Repeat(tf, 1);
            }
            float localTf;
            CurvySplineSegment segment = TfToSegment(road, tf, out localTf);
            if (segment == null)
            {
                // A failed segment lookup returns the origin rather than a point on the spline.
                return Vector3.zero;
            }
            else
            {
                return segment.Interpolate(localTf, road.Interpolation);
            }
        }
        return LocalPosition(road, WorldPosition(road, tf));
	}

	public static float LocalFToTF(CurvySplineSegment segment, float localF = 0)
	{
		return SegmentToTF(segment, localF);
	}

	/// <summary>
	/// Adds the segment's start distance to localF times its length, then divides by the spline
	/// length. For example, start 30, length 10, localF 0.5 and spline length 100 give tf 0.35.
	/// </summary>
	public static float SegmentToTF(CurvySplineSegment segment, float localF = 0)
	{
		float tf = 0;
		tf = (segment.Distance + (segment.Length * localF)) / segment.Spline.Length;

		return tf;
	}

	public static CurvySplineSegment TfToSegment(CurvySpline road, float tf)
	{
		float localTf = 0;
		return TfToSegment(road, tf, out localTf);
	}

	/// <summary>
	/// Clamps tf and maps it to a distance along the spline. On a spline of length 100, tf 0.35 is
	/// distance 35; if that falls 5 into a segment of length 10, localTf is 0.5. On an exception it
	/// logs and returns null with localTf -1.
	/// </summary>
	public static CurvySplineSegment TfToSegment(CurvySpline road, float tf, out float localTf)
	{
		tf = Mathf.Clamp01(tf);
        CurvySplineSegment segment = null;
        try
        {
            float dis;
            segment = road.DistanceToSegment(road.Length * tf, out dis, CurvyClamping.Clamp);
            localTf = dis / segment.Length;
        }
        catch (System.Exception e)
        {// 有時候路剛生出來 會error Error
            Debug.LogError("TfToSegment Error:" + e.Message + " --> " + road.gameObject.name + " -> tf:" + tf + " --> road Length " + road.Length);
            localTf = -1;
        }
		return segment;
	}

	public static CurvySplineSegment DistanceToSegment(CurvySpline road, float distance , out float localDistance)
	{
		return road.DistanceToSegment(distance, out localDistance, CurvyClamping.Clamp);
	}

	/// <summary>
	/// The up vector is turned into world space only under the new flag.
	/// </summary>
	public static Vector3 TfToUpward(CurvySpline road, float tf)
	{
		Vector3 up = GetOrientationUpFast(road, tf);
		return isOldVersion ? up : road.transform.TransformDirection(up);
	}

	public static Vector3 TfToForward(CurvySpline road, float tf)
	{
		if (road.IsClosed)
		{
			tf = Mathf.Repeat (tf, 1);
		}
		float localTf;
		CurvySplineSegment segment = TfToSegment (road, tf, out localTf);

		Vector3 firwad = segment == null ? Vector3.zero : segment.GetTangent (localTf);
		return isOldVersion ? firwad : road.transform.TransformDirection(firwad);
	}

	/// <summary>
	/// Crossing up with forward gives the right-hand direction in Unity's left-handed axes: up
	/// (0,1,0) and forward (0,0,1) give (1,0,0). The result is not normalized here.
	/// </summary>
	public static Vector3 TfToRightward(CurvySpline road, float tf)
	{
		return Vector3.Cross(TfToUpward(road, tf), TfToForward(road, tf));
	}

	public static Vector3 TfToUpwardAverage(CurvySpline road, float tf, float caculateStepTf)
	{
		return GetAverangeValue(TfToUpward, road, tf, caculateStepTf).normalized;
	}

	public static Vector3 TfToForwardAverage(CurvySpline road, float tf, float caculateStepTf)
	{
		return GetAverangeValue(TfToForward, road, tf, caculateStepTf).normalized;
	}

	public static Vector3 TfToRightwardAverage(CurvySpline road, float tf, float caculateStepTf)
	{
		return GetAverangeValue(TfToRightward, road, tf, caculateStepTf).normalized;
	}

	/// <summary>
	/// Samples the value at tf minus step and tf plus step, normalizes each sample, and normalizes
	/// their mean. Two opposite samples average to zero, so the result is the zero vector.
	/// </summary>
	public static Vector3 GetAverangeValue(GetValue getValueMethod, CurvySpline spline, float tf, float step)
	{
		Vector3 prevForward = getValueMethod (spline, tf - step); 
		return ((prevForward.normalized + getValueMethod(spline, tf + step).normalized) / 2).normalized;
	}

	public static Vector3 GetOrientationUpFast(CurvySpline road, float tf)
	{
		if (road.IsClosed)
		{
			tf = Mathf.Repeat (tf, 1);
		}
		float localTf;
		CurvySplineSegment segment = TfToSegment (road, tf, out localTf);
		return segment == null ? Vector3.zero : segment.GetOrientationUpFast (localTf);
	}

    public static Quaternion GetOrientationFast(CurvySpline road, float tf)
    {
        return GetOrientationFast(road, tf, false);
    }

	public static Quaternion GetOrientationFast(CurvySpline road, float tf, bool inverse)
	{
		if (road.IsClosed)
		{
			tf = Mathf.Repeat (tf, 1);
		}
		float localTf;
		CurvySplineSegment segment = TfToSegment (road, tf, out localTf);
		// Identity is returned when the segment lookup fails.
		return segment == null ? Quaternion.identity : segment.GetOrientationFast (localTf, inverse);
	}

	public static void ForceRefresh(CurvySpline spline)
	{
		spline.SetDirtyAll (true, true);
		spline.Refresh ();
	}

	#endregion
}
