using UnityEngine;
using System.Collections.Generic;
using FluffyUnderware.Curvy;

/// <summary>
/// Base of the spline mesh makers: samples targetCurvySpline between FromTF and ToTF into
/// meshSegmentPointTfs and puts the mesh a subclass builds from them into targetMeshFilter.
/// </summary>
public class CurvySplineMeshMaker : MonoBehaviour
{
	public MeshFilter targetMeshFilter;
	public CurvySpline targetCurvySpline;
	/// <summary>
	/// With world positions the mesh lies on the spline wherever targetMeshFilter is; otherwise the
	/// spline's local shape is used.
	/// </summary>
	public bool useWorldPosition = true;
	public MeshSegmentExtrusion Extrusion = MeshSegmentExtrusion.Adaptive;
	/// <summary>
	/// The tf step for FixedF, the distance step for FixedDistance, the turn in degrees per piece for Adaptive.
	/// </summary>
	public float ExtrusionParameter = 10;
	[Range(0, 1)]
	public float FromTF = 0;
	[Range(0, 1)]
	public float ToTF = 1;
	public NormalDirection normalDirection = NormalDirection.Front;
	public PointDirectionType pointDirectionType = PointDirectionType.SplineOrientation;
	public Vector3 worldRightDirection = Vector3.right;
	public Vector3 worldUpDirection = Vector3.up;
	public Vector2 textureUnitSize = Vector2.one;
	public Vector2 textureUVOffset = Vector2.zero;
	public List<float> meshSegmentPointTfs = new List<float>();

	/// <summary>
	/// Fills tfs with the sample points from fromTF to toTF, both ends included, in order. Returns true,
	/// with an error logged, when the spline cannot be sampled.
	/// </summary>
	public static bool GetSegmentPointTfWithCheckError(CurvySpline spline, ref List<float> tfs, MeshSegmentExtrusion extrusion, float parameter, float fromTF, float toTF)
	{
		tfs.Clear();
		string error = null;
		fromTF = Mathf.Clamp01(fromTF);
		toTF = Mathf.Clamp01(toTF);
		if (spline == null)
			error = "no spline";
		else if (spline.Count == 0 || spline.Length <= 0)
			error = "spline " + spline.name + " has no length";
		else if (toTF <= fromTF)
			error = "ToTF " + toTF + " is not after FromTF " + fromTF;
		else if (parameter <= 0)
			error = "ExtrusionParameter " + parameter + " must be positive";
		if (error != null)
		{
			Debug.LogError("Spline mesh: " + error);
			return true;
		}

		tfs.Add(fromTF);
		if (extrusion == MeshSegmentExtrusion.Adaptive)
		{
			// Each segment is cut into as many equal pieces as its tangent turns by parameter degrees,
			// so every control point is a sample and bends get more.
			for (int i = 0; i < spline.Count; i++)
			{
				CurvySplineSegment segment = spline[i];
				float turn = 0;
				Vector3 lastTangent = segment.GetTangent(0);
				for (int k = 1; k <= 8; k++)
				{
					Vector3 tangent = segment.GetTangent(k / 8f);
					turn += Vector3.Angle(lastTangent, tangent);
					lastTangent = tangent;
				}
				int pieces = Mathf.Max(1, Mathf.CeilToInt(turn / parameter));
				for (int k = 0; k < pieces; k++)
					AddTf(tfs, CurvySplineAdapter.SegmentToTF(segment, (float)k / pieces), toTF);
			}
		}
		else
		{
			float step = extrusion == MeshSegmentExtrusion.FixedDistance ? parameter / spline.Length : parameter;
			for (float tf = fromTF + step; tf < toTF; tf += step)
				AddTf(tfs, tf, toTF);
		}
		AddTf(tfs, toTF, toTF);
		return false;
	}

	// Adds tf when it lies after the last sample and not past toTF.
	private static void AddTf(List<float> tfs, float tf, float toTF)
	{
		if (tf > tfs[tfs.Count - 1] + 0.00001f && tf <= toTF)
			tfs.Add(tf);
	}

	/// <summary>
	/// The spline position at tf, in targetMeshFilter's space with useWorldPosition, else in the spline's.
	/// </summary>
	public Vector3 Interpolate(CurvySpline spline, float tf, bool useWorldPosition)
	{
		if (!useWorldPosition)
			return CurvySplineAdapter.LocalPosition(spline, tf);
		Vector3 position = CurvySplineAdapter.WorldPosition(spline, tf);
		return targetMeshFilter != null ? targetMeshFilter.transform.InverseTransformPoint(position) : position;
	}

	public void SetMesh(Mesh mesh)
	{
		if (targetMeshFilter != null)
			targetMeshFilter.sharedMesh = mesh;
	}

	/// <summary>
	/// One mesh with first's vertices, then second's; second's triangles are moved past first's vertices.
	/// </summary>
	public static Mesh CombineMesh(Mesh first, Mesh second)
	{
		Mesh mesh = new Mesh();
		int offset = first.vertices.Length;
		mesh.vertices = Join(first.vertices, second.vertices);
		mesh.uv = Join(first.uv, second.uv);
		mesh.normals = Join(first.normals, second.normals);
		mesh.tangents = Join(first.tangents, second.tangents);
		int[] triangles = Join(first.triangles, second.triangles);
		for (int i = first.triangles.Length; i < triangles.Length; i++)
			triangles[i] += offset;
		mesh.triangles = triangles;
		return mesh;
	}

	private static T[] Join<T>(T[] first, T[] second)
	{
		T[] result = new T[first.Length + second.Length];
		first.CopyTo(result, 0);
		second.CopyTo(result, first.Length);
		return result;
	}

	/// <summary>
	/// Subclasses build and set the mesh, then call this to finish it.
	/// </summary>
	[ContextMenu("UpdateMesh")]
	public virtual void UpdateMesh()
	{
		if (targetMeshFilter != null && targetMeshFilter.sharedMesh != null)
			targetMeshFilter.sharedMesh.RecalculateBounds();
	}
}
