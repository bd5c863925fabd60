// Stand-in for Curvy splines (FluffyUnderware.Curvy): a Catmull-Rom curve through the child control points,
// in the spline's local space. TF runs 0..1 by distance along the whole spline.
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
	public abstract class CurvySplineBase : MonoBehaviour
	{
		public abstract bool IsInitialized { get; }
		public abstract float Length { get; }
		public abstract Vector3 Interpolate(float tf);
		public abstract Vector3 GetTangent(float tf, Vector3 position);
		public abstract Vector3 GetOrientationUpFast(float tf);

		// Moves tf by a distance in the direction's sign; returns the new position.
		public Vector3 MoveFast(ref float tf, ref int direction, float distance, CurvyClamping clamping)
		{
			float len = Length;
			if (len > 0)
			{
				float d = tf * len + distance * direction;
				if (clamping == CurvyClamping.Loop) d = Mathf.Repeat(d, len);
				else if (clamping == CurvyClamping.PingPong)
					while (d < 0 || d > len) { d = d < 0 ? -d : 2 * len - d; direction = -direction; }
				tf = Mathf.Clamp01(d / len);
			}
			return Interpolate(tf);
		}
	}

	public class CurvySpline : CurvySplineBase
	{
		public CurvyInterpolation Interpolation = CurvyInterpolation.CatmullRom;
		public bool Closed;
		readonly List<CurvySplineSegment> mCPs = new List<CurvySplineSegment>(), mSegs = new List<CurvySplineSegment>();
		Vector3[] mPos = new Vector3[0];
		Quaternion[] mRot = new Quaternion[0];
		bool mDirty = true, mInit, mClosed;
		CurvyInterpolation mInterp;
		float mLength;

		void Start() { Refresh(); }

		public override bool IsInitialized { get { return mInit; } }
		public bool IsClosed { get { return Closed; } }
		public List<CurvySplineSegment> ControlPoints { get { Refresh(); return mCPs; } }
		public int ControlPointCount { get { return ControlPoints.Count; } }
		public int Count { get { Refresh(); return mSegs.Count; } }
		public CurvySplineSegment this[int index] { get { Refresh(); return mSegs[index]; } }
		public CurvySplineSegment FirstVisibleControlPoint { get { var c = ControlPoints; return c.Count > 0 ? c[0] : null; } }
		public CurvySplineSegment LastVisibleControlPoint { get { var c = ControlPoints; return c.Count > 0 ? c[c.Count - 1] : null; } }
		public override float Length { get { Refresh(); return mLength; } }

		/// <summary>
		/// Both flags are ignored here, so any call marks the whole spline for a rebuild on its
		/// next read. Curvy dirties only the curve or orientation that the flags name.
		/// </summary>
		public void SetDirtyAll(bool dirtyCurve, bool dirtyOrientation) { mDirty = true; }

		public void Delete(CurvySplineSegment controlPoint)
		{
			if (!controlPoint || controlPoint.transform.parent != transform) return;
			controlPoint.deleted = true;
			mDirty = true;
			Destroy(controlPoint.gameObject);
		}

		// Rebuilds the curve when marked dirty or when the control points were added, removed, moved or turned.
		public void Refresh()
		{
			if (!mDirty && !Changed()) return;
			mCPs.Clear();
			mSegs.Clear();
			for (int i = 0; i < transform.childCount; i++)
			{
				var cp = transform.GetChild(i).GetComponent<CurvySplineSegment>();
				if (cp != null && !cp.deleted) mCPs.Add(cp);
			}
			int n = mCPs.Count, segs = n < 2 ? 0 : (Closed ? n : n - 1);
			mPos = new Vector3[n];
			mRot = new Quaternion[n];
			for (int i = 0; i < n; i++) { mPos[i] = mCPs[i].transform.localPosition; mRot[i] = mCPs[i].transform.localRotation; }
			mLength = 0;
			for (int i = 0; i < n; i++)
			{
				bool seg = i < segs;
				Vector3 p = mPos[i], up = mRot[i] * Vector3.up;
				mCPs[i].Build(i, seg ? P(i - 1) : p, p, seg ? P(i + 1) : p, seg ? P(i + 2) : p, up, seg ? mRot[(i + 1) % n] * Vector3.up : up, mLength, Interpolation);
				if (seg) { mSegs.Add(mCPs[i]); mLength += mCPs[i].mLength; }
			}
			mClosed = Closed;
			mInterp = Interpolation;
			mDirty = false;
			mInit = true;
		}

		// Control point i; open ends are mirrored, closed splines wrap.
		Vector3 P(int i)
		{
			int n = mPos.Length;
			if (Closed) return mPos[(i % n + n) % n];
			if (i < 0) return n > 1 ? 2 * mPos[0] - mPos[1] : mPos[0];
			if (i >= n) return n > 1 ? 2 * mPos[n - 1] - mPos[n - 2] : mPos[n - 1];
			return mPos[i];
		}

		bool Changed()
		{
			if (Closed != mClosed || Interpolation != mInterp) return true;
			int k = 0;
			for (int i = 0; i < transform.childCount; i++)
			{
				var t = transform.GetChild(i);
				var cp = t.GetComponent<CurvySplineSegment>();
				if (cp == null || cp.deleted) continue;
				if (k >= mCPs.Count || mCPs[k] != cp || mPos[k] != t.localPosition || mRot[k] != t.localRotation) return true;
				k++;
			}
			return k != mCPs.Count;
		}

		public CurvySplineSegment DistanceToSegment(float distance, out float localDistance, CurvyClamping clamping)
		{
			Refresh();
			localDistance = 0;
			if (mSegs.Count == 0) return null;
			distance = mLength <= 0 ? 0 : clamping == CurvyClamping.Loop ? Mathf.Repeat(distance, mLength) : Mathf.Clamp(distance, 0, mLength);
			int i = 0;
			while (i < mSegs.Count - 1 && mSegs[i].mDistance + mSegs[i].mLength < distance) i++;
			localDistance = Mathf.Clamp(distance - mSegs[i].mDistance, 0, mSegs[i].mLength);
			return mSegs[i];
		}

		/// <summary>
		/// TF is mapped by distance here, so each segment's share of 0..1 matches its length. In
		/// Curvy, TF gives every segment an equal share whatever its length, and a distance has to
		/// be converted to reach the same point.
		/// </summary>
		CurvySplineSegment TFToSegment(float tf, out float f)
		{
			var s = DistanceToSegment(Mathf.Clamp01(tf) * mLength, out f, CurvyClamping.Clamp);
			f = s != null && s.mLength > 0 ? f / s.mLength : 0;
			return s;
		}

		public override Vector3 Interpolate(float tf) { float f; var s = TFToSegment(tf, out f); return s ? s.Interpolate(f) : Vector3.zero; }
		public override Vector3 GetTangent(float tf, Vector3 position) { float f; var s = TFToSegment(tf, out f); return s ? s.GetTangent(f) : Vector3.zero; }
		public override Vector3 GetOrientationUpFast(float tf) { float f; var s = TFToSegment(tf, out f); return s ? s.GetOrientationUpFast(f) : Vector3.up; }
	}
}
