/*
 * Turns the sampled spline points into a flat polygon. Each sample becomes one vertex, UVs are
 * projected from its x and z, and the outline is filled as a triangle fan from the first sample.
 * The result goes to SetMesh, then the base UpdateMesh runs.
 */
using UnityEngine;
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using UnityEngine.Rendering;

public class CurvySplinePlaneMaker : CurvySplineMeshMaker {

    #region UpdateMesh
    [ContextMenu("UpdateMesh")]
	public override void UpdateMesh()
    {
        if (targetMeshFilter == null || targetCurvySpline == null)
            return;

        // A true result ends the update without building a new mesh.
        if(GetSegmentPointTfWithCheckError(targetCurvySpline, ref meshSegmentPointTfs, Extrusion, ExtrusionParameter, FromTF, ToTF))
            return;

        var sectionLenght = meshSegmentPointTfs.Count;

        Mesh mesh = new Mesh();
        Vector3[] vertices = new Vector3[sectionLenght];
        Vector2[] uv = new Vector2[vertices.Length];
        Vector4[] tangents = new Vector4[vertices.Length];
        Vector4 tangent = new Vector4(1, 0, 0, 1);
        Vector3[] normals = new Vector3[vertices.Length];
        Vector3 normal = new Vector3(0, 1, 0);

        var i = 0;
        for (i = 0; i < vertices.Length; i++)
        {
            vertices[i] = Interpolate(targetCurvySpline, meshSegmentPointTfs[i], useWorldPosition);
            // Planar projection onto the XZ plane: with textureUnitSize (2, 2) and a vertex at x
            // 4, z 1, uv is (2, 0.5) plus textureUVOffset.
            uv[i] = new Vector2(vertices[i].x / textureUnitSize.x, vertices[i].z / textureUnitSize.y) + textureUVOffset;
            tangents[i] = tangent;
            // Every vertex gets the same upward normal and +X tangent, so the plane is lit as if
            // perfectly flat.
            normals[i] = normal;
        }

        List<int> meshTriangles = new List<int>();
        List<Vector3> meshNormals = new List<Vector3>();

        if ((normalDirection & NormalDirection.Front) != 0)
        {
            // A fan from vertex 0 gives n - 2 triangles for n samples: with 5 samples, (0,1,2),
            // (0,2,3), (0,3,4).
            int[] forwardDirectionTriangles = new int[(vertices.Length - 2) * 3];

            for (i = 0; i < vertices.Length - 2; i++)
            {
                forwardDirectionTriangles[i * 3] = 0;
                forwardDirectionTriangles[i * 3 + 1] = i + 1;
                forwardDirectionTriangles[i * 3 + 2] = i + 2;
            }
            meshTriangles.AddRange(forwardDirectionTriangles);
        }

        if ((normalDirection & NormalDirection.Back) != 0)
        {
            int[] reverseDirectionTriangles = new int[(vertices.Length - 2) * 3];
            for (i = 0; i < vertices.Length - 2; i++)
            {
                // Same fan with the first and last index swapped, which reverses winding so these
                // faces show from the other side; with Both set, both sets are added.
                reverseDirectionTriangles[i * 3] = i + 2;
                reverseDirectionTriangles[i * 3 + 1] = i + 1;
                reverseDirectionTriangles[i * 3 + 2] = 0;
            }
            meshTriangles.AddRange(reverseDirectionTriangles);
        }

        meshNormals.AddRange(normals);

        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.tangents = tangents;
        mesh.triangles = meshTriangles.ToArray();
        mesh.normals = meshNormals.ToArray();
        SetMesh(mesh);
        base.UpdateMesh();
    }
    #endregion
}
