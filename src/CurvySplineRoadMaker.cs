/*
 * Builds a flat road ribbon along the sampled spline, with two vertices per sample offset along
 * the spline's right vector. UVs are continued section by section and triangles are stitched
 * between consecutive pairs. The mesh goes to SetMesh, then the base UpdateMesh runs.
 */
using UnityEngine;
using FluffyUnderware.Curvy;
using UnityEngine.Rendering;

public class CurvySplineRoadMaker : CurvySplineMeshMaker
{
    /// <summary>
    /// road width
    /// </summary>
    public float roadWidth = 12f;

    /// <summary>
    /// Picks where each sample's u starts: the previous pair's mean, the same side's previous u, or
    /// halfway between.
    /// </summary>
    public SectionVerticalUvMode uvMode = SectionVerticalUvMode.ControlPointPosition;

    /// <summary>
    /// A flat strip roadWidth wide centered on the spline: a left and a right point per sample. v runs
    /// across the road, u along it from the previous section as uvMode says.
    /// </summary>
    [ContextMenu("UpdateMesh")]
    public override void UpdateMesh()
    {
        if (targetMeshFilter == null || targetCurvySpline == null)
            return;

        if (GetSegmentPointTfWithCheckError(targetCurvySpline, ref meshSegmentPointTfs, Extrusion, ExtrusionParameter, FromTF, ToTF))
            return;

        int count = meshSegmentPointTfs.Count;
        Vector3[] vertices = new Vector3[count * 2];
        Vector2[] uv = new Vector2[vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            // Even indices are the left edge (side 0) and odd ones the right; with roadWidth 12
            // the points sit 6 units either side of the spline.
            int side = i % 2;
            float tf = meshSegmentPointTfs[i / 2];
            Vector3 right = CurvySplineAdapter.TfToRightward(targetCurvySpline, tf).normalized;
            vertices[i] = Interpolate(targetCurvySpline, tf, useWorldPosition) + right * roadWidth * (side - 0.5f);
            uv[i].y = textureUVOffset.y + side * roadWidth / textureUnitSize.y;
            if (i < 2)
            {
                uv[i].x = textureUVOffset.x;
                continue;
            }
            // The previous pair sits at i - 2 and i - 1 for a left point and at i - 3 and i - 2
            // for a right one, and uv[i - 2] is always this side's previous point. Previous u 4
            // and 6, with 6 on this side, give mean 5 and, in the third mode, 5.5.
            float mean = (uv[i - 2 - side].x + uv[i - 1 - side].x) / 2;
            float own = uv[i - 2].x;
            float from = uvMode == SectionVerticalUvMode.ControlPointPosition ? mean
                : uvMode == SectionVerticalUvMode.VerticePosition ? own : mean + (own - mean) / 2;
            uv[i].x = from + (vertices[i] - vertices[i - 2]).magnitude / textureUnitSize.x;
        }

        // Two triangles per gap between samples, facing up for Front.
        var triangles = new System.Collections.Generic.List<int>();
        // Stops before the last pair, giving count - 1 quads.
        for (int i = 0; i + 3 < vertices.Length; i += 2)
        {
            if ((normalDirection & NormalDirection.Front) != 0)
                triangles.AddRange(new int[] { i, i + 2, i + 3, i, i + 3, i + 1 });
            if ((normalDirection & NormalDirection.Back) != 0)
                triangles.AddRange(new int[] { i, i + 3, i + 2, i, i + 1, i + 3 });
        }

        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles.ToArray();
        mesh.RecalculateNormals();
        SetMesh(mesh);
        base.UpdateMesh();
    }
}
