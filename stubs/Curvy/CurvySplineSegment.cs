// Stand-in for Curvy splines (FluffyUnderware.Curvy): a control point, a child of the spline, and the segment
// from it to the next control point. F runs 0..1 by distance along the segment; values are in the spline's space.
using UnityEngine;

namespace FluffyUnderware.Curvy
{
	public class CurvySplineSegment : MonoBehaviour
	{
		const int N = 32;
		readonly float[] mCum = new float[N + 1];
		readonly Vector3[] mPts = new Vector3[N + 1];
		Vector3 p0, p1, p2, p3, u1, u2;
		CurvyInterpolation mInterp;
		int mIndex;
		internal float mDistance, mLength;
		internal bool deleted;

		public CurvySpline Spline { get { var p = transform.parent; return p ? p.GetComponent<CurvySpline>() : null; } }
		void Sync() { var s = Spline; if (s) s.Refresh(); }

		public float Distance { get { Sync(); return mDistance; } }
		public float Length { get { Sync(); return mLength; } }
		public bool IsFirstControlPoint { get { Sync(); return Spline && mIndex == 0; } }

		internal void Build(int index, Vector3 a, Vector3 b, Vector3 c, Vector3 d, Vector3 upB, Vector3 upC, float distance, CurvyInterpolation interp)
		{
			mIndex = index; p0 = a; p1 = b; p2 = c; p3 = d; u1 = upB; u2 = upC; mDistance = distance; mInterp = interp;
			mPts[0] = p1;
			for (int k = 1; k <= N; k++)
			{
				mPts[k] = Raw((float)k / N, interp);
				mCum[k] = mCum[k - 1] + (mPts[k] - mPts[k - 1]).magnitude;
			}
			mLength = mCum[N];
		}

		Vector3 Raw(float t, CurvyInterpolation interp)
		{
			if (interp == CurvyInterpolation.Linear) return Vector3.Lerp(p1, p2, t);
			return 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (3 * p1 - p0 - 3 * p2 + p3) * (t * t * t));
		}

		// Curve parameter at distance fraction f.
		float RawT(float f)
		{
			f = Mathf.Clamp01(f);
			if (mLength <= 0) return f;
			float target = f * mLength;
			int k = 1;
			while (k < N && mCum[k] < target) k++;
			float seg = mCum[k] - mCum[k - 1];
			return (k - 1 + (seg > 0 ? (target - mCum[k - 1]) / seg : 0)) / N;
		}

		public Vector3 Interpolate(float localF) { Sync(); return Raw(RawT(localF), mInterp); }
		public Vector3 Interpolate(float localF, CurvyInterpolation interpolation) { Sync(); return Raw(RawT(localF), interpolation); }

		public Vector3 GetTangent(float localF)
		{
			Sync();
			float t = RawT(localF);
			Vector3 v = mInterp == CurvyInterpolation.Linear ? p2 - p1
				: 0.5f * ((p2 - p0) + 2 * t * (2 * p0 - 5 * p1 + 4 * p2 - p3) + 3 * t * t * (3 * p1 - p0 - 3 * p2 + p3));
			return (v.sqrMagnitude > 1e-12f ? v : p2 - p1).normalized;
		}

		// The control points' up directions, blended along the segment.
		public Vector3 GetOrientationUpFast(float localF)
		{
			Sync();
			Vector3 up = Vector3.Lerp(u1, u2, Mathf.Clamp01(localF));
			return up.sqrMagnitude > 1e-12f ? up.normalized : u1;
		}

		public Quaternion GetOrientationFast(float localF, bool inverse)
		{
			Vector3 tan = GetTangent(localF);
			return Quaternion.LookRotation(inverse ? -tan : tan, GetOrientationUpFast(localF));
		}

		// F of the point of this segment nearest to a position in the spline's space.
		public float GetNearestPointF(Vector3 position)
		{
			Sync();
			if (mLength <= 0) return 0;
			float best = float.MaxValue, dist = 0;
			for (int k = 0; k < N; k++)
			{
				Vector3 a = mPts[k], ab = mPts[k + 1] - a;
				float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(position - a, ab) / ab.sqrMagnitude) : 0;
				float d = (a + ab * t - position).sqrMagnitude;
				if (d < best) { best = d; dist = mCum[k] + t * (mCum[k + 1] - mCum[k]); }
			}
			return dist / mLength;
		}
	}
}
