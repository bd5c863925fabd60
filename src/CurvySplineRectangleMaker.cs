/*
 * Extrudes a six-point rectangular cross-section along the sampled spline into a tube. It can add
 * an inner ring scaled by hollowShapePercent to make a hollow wall, and caps on both ends.
 * UpdateMesh builds each ring through CreateRectangleMesh, which places the points per sample,
 * stitches consecutive sections with quads and fills UVs via UpdateMeshUv. The rings are merged
 * with CombineMesh, cap triangles are appended using index offsets into the merged vertex array,
 * and the mesh is handed to SetMesh before the base UpdateMesh runs.
 */
using UnityEngine;
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using UnityEngine.Rendering;

public class CurvySplineRectangleMaker : CurvySplineMeshMaker
{
    /// <summary>
    /// hole cap flag
    /// </summary>
    public bool hollowShapeCapFlag = false;

    /// <summary>
    /// Scale of the inner ring relative to the outer one on each axis; any nonzero length turns the
    /// hole on, so (0.5, 0.5) gives an inner rectangle half the width and height.
    /// </summary>
    public Vector2 hollowShapePercent = Vector2.zero;

    /// <summary>
    /// Full width (x, along the right vector) and height (y, along the up vector) of the outer
    /// cross-section.
    /// </summary>
    public Vector2 rectangeSize = Vector2.one;

    /// <summary>
    /// Chooses where the two extra points of the six-point section sit: Horizontal puts them
    /// mid-way along the top and bottom edges, Vertical mid-way along the right and left edges.
    /// </summary>
    public enum MirrorDirection
    {
        Horizontal,
        Vertical
    }

    public MirrorDirection mirrorDirection = MirrorDirection.Horizontal;

    /// <summary>
    /// How the along-spline u of each section starts from the previous one; see UpdateMeshUv.
    /// </summary>
    public SectionVerticalUvMode uvMode = SectionVerticalUvMode.ControlPointPosition;

    #region UpdateMesh
    [ContextMenu("UpdateMesh")]
    public override void UpdateMesh()
    {
        if (targetMeshFilter == null || targetCurvySpline == null)
            return;

        if (GetSegmentPointTfWithCheckError(targetCurvySpline, ref meshSegmentPointTfs, Extrusion, ExtrusionParameter, FromTF, ToTF))
            return;


        // A zero hollowShapePercent means a solid tube with no inner ring.
        var isHoleVisible = hollowShapePercent.magnitude > float.Epsilon ? true : false;

        // Every section has exactly six points; the hard-coded cap index tables below depend on
        // this count.
        int sectionVertiesCount = 6;

        Mesh newMesh = null;
        Mesh outerMesh = CreateRectangleMesh(sectionVertiesCount, Vector2.one, this.normalDirection);

        Mesh innerMesh = null;
        if (isHoleVisible)
        {
            // The inner ring gets the opposite face flag: Front becomes Back and Back becomes
            // Front, mirroring the outer wall's visible side. Any other value, Both included,
            // gives both windings.
            var newNormalDirection = NormalDirection.Both;
            if (normalDirection == NormalDirection.Front)
            {
                newNormalDirection = NormalDirection.Back;
            }
            else if (normalDirection == NormalDirection.Back)
            {
                newNormalDirection = NormalDirection.Front;
            }
            innerMesh = CreateRectangleMesh(sectionVertiesCount, hollowShapePercent, newNormalDirection);
        }
        if (innerMesh != null)
        {
            // The cap code below treats the first half of the merged vertices as the outer ring
            // and the second half as the inner ring, each with the same count.
            newMesh = CurvySplineMeshMaker.CombineMesh(outerMesh, innerMesh);
        }
        else
        {
            newMesh = outerMesh;
        }

        if (hollowShapeCapFlag)
        {
            List<int> newTriangles = new List<int>();
            newTriangles.AddRange(newMesh.triangles);

            if (!isHoleVisible)
            {
                List<int> tempTriangles = new List<int>();

                // Both layouts use the same four triangles, a fan around vertex 1 that covers all
                // six outline points.
                if (mirrorDirection == MirrorDirection.Vertical)
                {
                    int[] mirrorTriangles = new int[] {
                    0,1,5,1,4,5,1,3,4, 1,2,3
                };
                    tempTriangles.AddRange(mirrorTriangles);
                }
                else
                {
                    int[] mirrorTriangles = new int[] {
                        0,1,5,1,4,5,1,3,4, 1,2,3
                    };
                    tempTriangles.AddRange(mirrorTriangles);
                }

                // orderList copies each triangle with its second and third indices swapped,
                // reversing winding: (0,1,5) becomes (0,5,1).
                var orderList = new int[tempTriangles.Count];
                for (int i = 0; i < orderList.Length; i++)
                {
                    if (i % 3 == 0)
                        orderList[i] = tempTriangles[i];
                    else if (i % 3 == 1)
                        orderList[i] = tempTriangles[i + 1];
                    else if (i % 3 == 2)
                        orderList[i] = tempTriangles[i - 1];
                }
                // Index of the first vertex of the last section; with 10 samples there are 60
                // vertices and the end cap uses 54 to 59.
                var lastOffset = newMesh.vertices.Length - sectionVertiesCount;

                // With Front, the start cap uses the original winding and the end cap the reversed
                // one, so the two caps face opposite ways along the spline; Back swaps which cap
                // gets which winding.
                if ((normalDirection & NormalDirection.Front) != 0)
                {
                    newTriangles.AddRange(tempTriangles);
                    for (int i = 0; i < orderList.Length; i++)
                    {
                        newTriangles.Add(lastOffset + orderList[i]);
                    }
                }
                if ((normalDirection & NormalDirection.Back) != 0)
                {
                    newTriangles.AddRange(orderList);
                    for (int i = 0; i < tempTriangles.Count; i++)
                    {
                        newTriangles.Add(lastOffset + tempTriangles[i]);
                    }
                }
            }
            else
            {
                // The second half of the merged mesh starts the inner ring: with 10 samples each
                // ring has 60 vertices, so inner point j of section 0 is 60 + j.
                var sectionVertiesOffset = newMesh.vertices.Length / 2;

                List<int> tempTriangles = new List<int>();
                // Each table fills the ring between the outer and inner outline of section 0 with
                // one quad per outline edge, twelve triangles in all; the two tables differ only
                // in how each quad is split and ordered.
                if (mirrorDirection == MirrorDirection.Horizontal)
                {
                    int[] mirrorTriangles = new int[] {
                    0,1,sectionVertiesOffset, 1,1+sectionVertiesOffset,sectionVertiesOffset, 1,2+sectionVertiesOffset,1+sectionVertiesOffset,
					2,2+sectionVertiesOffset,1, 2,3+sectionVertiesOffset,2+sectionVertiesOffset, 3,3+sectionVertiesOffset,2,
                    3,4,3+sectionVertiesOffset,4,4+sectionVertiesOffset,3+sectionVertiesOffset, 4,5+sectionVertiesOffset,4+sectionVertiesOffset,
					5,5+sectionVertiesOffset,4, 5,0,5+sectionVertiesOffset, 0,0+sectionVertiesOffset,5+sectionVertiesOffset
                };
                    tempTriangles.AddRange(mirrorTriangles);
                }
                else if(mirrorDirection == MirrorDirection.Vertical)
                {
                    int[] mirrorTriangles = new int[] {
                        4,5,4+sectionVertiesOffset, 5+sectionVertiesOffset,4+sectionVertiesOffset,5, sectionVertiesOffset,5+sectionVertiesOffset,5,
					    5,0,sectionVertiesOffset, 0,1+sectionVertiesOffset,sectionVertiesOffset, 0,1,1+sectionVertiesOffset,

                    1,2,1+sectionVertiesOffset, 2,2+sectionVertiesOffset,1+sectionVertiesOffset, 2,3+sectionVertiesOffset,2+sectionVertiesOffset,
					2,3,3+sectionVertiesOffset, 3,4,3+sectionVertiesOffset, 4,4+sectionVertiesOffset,3+sectionVertiesOffset
                    };
                    tempTriangles.AddRange(mirrorTriangles);
                }

                // Same winding reversal as in the solid case, used for the opposite cap.
                var orderList = new int[tempTriangles.Count];
                for (int i = 0; i < orderList.Length; i++)
                {
                    if (i % 3 == 0)
                        orderList[i] = tempTriangles[i];
                    else if (i % 3 == 1)
                        orderList[i] = tempTriangles[i + 1];
                    else if (i % 3 == 2)
                        orderList[i] = tempTriangles[i - 1];
                }
                // First outer vertex of the last section. Adding it moves outer index j to the
                // last outer section and inner index offset + j to the last inner section, since
                // both rings have equal size: with 60 vertices per ring, 54 and 114.
                var lastSectionVertiesCount = newMesh.vertices.Length / 2 - sectionVertiesCount;

                if ((normalDirection & NormalDirection.Front) != 0)
                {
                    newTriangles.AddRange(tempTriangles);
                    for (int i = 0; i < orderList.Length; i++)
                    {
                        newTriangles.Add(lastSectionVertiesCount + orderList[i]);
                    }
                }
                if ((normalDirection & NormalDirection.Back) != 0)
                {
                    newTriangles.AddRange(orderList);
                    for (int i = 0; i < tempTriangles.Count; i++)
                    {
                        newTriangles.Add(lastSectionVertiesCount + tempTriangles[i]);
                    }
                }
            }

            // Only reached when caps are requested; otherwise the merged side triangles stay
            // unchanged.
            newMesh.triangles = newTriangles.ToArray();
        }

        newMesh.RecalculateBounds();
        // Replaces the normals set while building the rings with ones computed from the final
        // triangles, caps included.
        newMesh.RecalculateNormals();
        SetMesh(newMesh);
        base.UpdateMesh();
    }

    /// <summary>
    /// Builds one ring of the tube: eachSectionVertiesCount points per sample, scaled by
    /// percentValue (Vector2.one for the outer wall), with side quads wound per
    /// targetNormalDiretion and UVs from UpdateMeshUv. Point k of section s sits at index s *
    /// eachSectionVertiesCount + k.
    /// </summary>
    private Mesh CreateRectangleMesh(int eachSectionVertiesCount, Vector2 percentValue, NormalDirection targetNormalDiretion)
    {
        var sectionLenght = meshSegmentPointTfs.Count;

        Mesh mesh = new Mesh();
        Vector3[] vertices = new Vector3[sectionLenght * eachSectionVertiesCount];
        Vector4[] tangents = new Vector4[vertices.Length];
        Vector4 tangent = new Vector4(1, 0, 0, 1);
        Vector3[] normals = new Vector3[vertices.Length];
        Vector3 normal = new Vector3(0, 1, 0);

        List<int> meshTriangles = new List<int>();

        var rightTemp = this.worldRightDirection;
        var upTemp = this.worldUpDirection;
        Vector3 tempPosition = Vector3.zero;
        Vector3 tempDirection1 = Vector3.zero;
        Vector3 tempDirection2 = Vector3.zero;
        Vector3 tempDirectionCenter = Vector3.zero;
        float tempTf = 0;

        for (int i = 0; i < vertices.Length; i++)
        {
            // Each section is filled in one pass when i reaches its first point; the other i
            // values in this loop do nothing.
            if (i % eachSectionVertiesCount == 0)
            {
                var sectionIndex = i / eachSectionVertiesCount;
                tempTf = meshSegmentPointTfs[sectionIndex];
                tempPosition = Interpolate(targetCurvySpline, tempTf, useWorldPosition);
                // Half extents of the section: rectangeSize (4, 2) with percentValue (0.5, 0.5)
                // gives lengthX 1 and lengthY 0.5.
                var lengthX = rectangeSize.x * 0.5f * percentValue.x;
                var lengthY = rectangeSize.y * 0.5f * percentValue.y;
                if (pointDirectionType == PointDirectionType.FollowCurve)
                {
                    var segment = CurvySplineAdapter.TfToSegment(targetCurvySpline, tempTf);
                    upTemp = segment.transform.up;
                    rightTemp = segment.transform.right;
                }
                else if (pointDirectionType == PointDirectionType.CaculateDirection
                && tempTf != 0 && tempTf != 1 && sectionIndex != sectionLenght)
                {
                    // delta is a TF step: the smaller of 0.01 and the TF span of one length unit,
                    // so on a spline of length 200 it is 0.005.
                    var delta = Mathf.Min(0.01f, 1 / targetCurvySpline.Length);
                    tempDirection1 = CurvySplineAdapter.TfToUpward(targetCurvySpline, tempTf - delta);
                    tempDirection2 = CurvySplineAdapter.TfToUpward(targetCurvySpline, tempTf + delta);
                    tempDirectionCenter = ((tempDirection1 + tempDirection2) / 2);
                    var tempDirection = tempDirectionCenter.normalized;
                    var angel = Vector3.Angle(tempDirection1, tempDirection);
                    // Dividing the averaged direction by the cosine of its angle to either
                    // neighbour lengthens it, so the offset point keeps the full half size
                    // measured along both neighbouring directions. With neighbours 90 degrees
                    // apart the angle is 45 and the length becomes about 1.414.
                    upTemp = tempDirection / Mathf.Cos(angel * Mathf.Deg2Rad);

                    // Right vectors on each side come from Cross(up, forward), then get the same
                    // averaging and lengthening.
                    tempDirection1 = Vector3.Cross(tempDirection1, CurvySplineAdapter.TfToForward(targetCurvySpline, tempTf - delta));
                    tempDirection2 = Vector3.Cross(tempDirection2, CurvySplineAdapter.TfToForward(targetCurvySpline, tempTf + delta));
                    tempDirection = ((tempDirection1 + tempDirection2) / 2).normalized;
                    angel = Vector3.Angle(tempDirection1, tempDirection);
                    rightTemp = tempDirection / Mathf.Cos(angel * Mathf.Deg2Rad);

                }
                else
                {
                    // Also taken by CaculateDirection at TF 0 and 1, where one of the two offset
                    // samples would fall outside the 0 to 1 range.
                    upTemp = CurvySplineAdapter.TfToUpward(targetCurvySpline, tempTf);
                    rightTemp = Vector3.Cross(upTemp, CurvySplineAdapter.TfToForward(targetCurvySpline, tempTf));
                }

                for (int j = 0; j < eachSectionVertiesCount; j++)
                {
                    // Horizontal order: top-left, top-middle, top-right, bottom-right,
                    // bottom-middle, bottom-left, going round the outline so consecutive indices
                    // share an edge.
                    if (mirrorDirection == MirrorDirection.Horizontal)
                    {
                        if (j == 0)
                            vertices[i + j] = tempPosition - rightTemp * lengthX + upTemp * lengthY;
                        else if (j == 1)
                            vertices[i + j] = tempPosition + upTemp * lengthY;
                        else if (j == 2)
                            vertices[i + j] = tempPosition + rightTemp * lengthX + upTemp * lengthY;
                        else if (j == 3)
                            vertices[i + j] = tempPosition + rightTemp * lengthX - upTemp * lengthY;
                        else if (j == 4)
                            vertices[i + j] = tempPosition - upTemp * lengthY;
                        else
                            vertices[i + j] = tempPosition - rightTemp * lengthX - upTemp * lengthY;
                    }
                    else
                    {
                        // Vertical order: top-left, top-right, right-middle, bottom-right,
                        // bottom-left, left-middle.
                        if (j == 0)
                            vertices[i + j] = tempPosition - rightTemp * lengthX + upTemp * lengthY;
                        else if (j == 1)
                            vertices[i + j] = tempPosition + rightTemp * lengthX + upTemp * lengthY;
                        else if (j == 2)
                            vertices[i + j] = tempPosition + rightTemp * lengthX;
                        else if (j == 3)
                            vertices[i + j] = tempPosition + rightTemp * lengthX - upTemp * lengthY;
                        else if (j == 4)
                            vertices[i + j] = tempPosition - rightTemp * lengthX - upTemp * lengthY;
                        else
                            vertices[i + j] = tempPosition - rightTemp * lengthX;
                    }
                }
            }
        }

        // The flat up normals are overwritten by RecalculateNormals once the triangles exist.
        for (int i = 0; i < vertices.Length; i++)
        {
            tangents[i] = tangent;
            normals[i] = normal;
        }

        if ((targetNormalDiretion & NormalDirection.Front) != 0)
        {
            // Each pair of consecutive sections gets two triangles per outline edge, (n - 1) * 6 *
            // 2 triangles, so 10 samples give 108 triangles and 324 indices.
            int[] forwardDirectionTriangles = new int[(sectionLenght - 1) * eachSectionVertiesCount * 2 * 3];
            var sectionCount = sectionLenght - 1;
            for (int sectionIndex = 0; sectionIndex < sectionCount; sectionIndex++)
            {
                var lastTriangleIndex = sectionIndex;
                for (int j = 0; j < eachSectionVertiesCount; j++)
                {
                    int offset = 0;
                    // The last edge closes the ring: subtracting the section size turns j + 1 back
                    // into point 0 of the same section. For section 0, j 5 gives triangles (5, 11,
                    // 6) and (5, 6, 0).
                    if (j == eachSectionVertiesCount - 1)
                    {
                        offset = eachSectionVertiesCount;
                    }
                    // Six indices per edge and thirty-six per section pair: section 1, edge 2
                    // starts at 36 + 12 = 48.
                    var currentTriangleIndex = lastTriangleIndex * eachSectionVertiesCount * 3 * 2 + j * 3 * 2;
                    forwardDirectionTriangles[currentTriangleIndex] = sectionIndex * eachSectionVertiesCount + j;
                    forwardDirectionTriangles[currentTriangleIndex + 1] = (sectionIndex + 1) * eachSectionVertiesCount + j;
                    forwardDirectionTriangles[currentTriangleIndex + 2] = (sectionIndex + 1) * eachSectionVertiesCount + j + 1 - offset;

                    forwardDirectionTriangles[currentTriangleIndex + 3] = sectionIndex * eachSectionVertiesCount + j;
                    forwardDirectionTriangles[currentTriangleIndex + 4] = (sectionIndex + 1) * eachSectionVertiesCount + j + 1 - offset;
                    forwardDirectionTriangles[currentTriangleIndex + 5] = sectionIndex * eachSectionVertiesCount + j + 1 - offset;
                }
            }
            meshTriangles.AddRange(forwardDirectionTriangles);
        }

        if ((targetNormalDiretion & NormalDirection.Back) != 0)
        {
            int[] reverseDirectionTriangles = new int[(sectionLenght - 1) * eachSectionVertiesCount * 2 * 3];
            var sectionCount = sectionLenght - 1;
            for (int sectionIndex = 0; sectionIndex < sectionCount; sectionIndex++)
            {
                var lastTriangleIndex = sectionIndex;
                for (int j = 0; j < eachSectionVertiesCount; j++)
                {
                    int offset = 0;
                    if (j == eachSectionVertiesCount - 1)
                    {
                        offset = eachSectionVertiesCount;
                    }
                    var currentTriangleIndex = lastTriangleIndex * eachSectionVertiesCount * 3 * 2 + j * 3 * 2;
                    // Same quads as above with each triangle's last two points swapped, so they
                    // face the other way.
                    reverseDirectionTriangles[currentTriangleIndex] = sectionIndex * eachSectionVertiesCount + j;
                    reverseDirectionTriangles[currentTriangleIndex + 1] = (sectionIndex + 1) * eachSectionVertiesCount + j + 1 - offset;
                    reverseDirectionTriangles[currentTriangleIndex + 2] = (sectionIndex + 1) * eachSectionVertiesCount + j;

                    reverseDirectionTriangles[currentTriangleIndex + 3] = sectionIndex * eachSectionVertiesCount + j;
                    reverseDirectionTriangles[currentTriangleIndex + 4] = sectionIndex * eachSectionVertiesCount + j + 1 - offset;
                    reverseDirectionTriangles[currentTriangleIndex + 5] = (sectionIndex + 1) * eachSectionVertiesCount + j + 1 - offset;
                }
            }
            meshTriangles.AddRange(reverseDirectionTriangles);
        }

        mesh.vertices = vertices;
        mesh.tangents = tangents;
        mesh.normals = normals;
        mesh.triangles = meshTriangles.ToArray();
        mesh.RecalculateNormals();
        // UVs are computed per ring, so the outer and inner rings each start at textureUVOffset.x
        // on their first section.
        UpdateMeshUv(mesh, eachSectionVertiesCount);
        return mesh;
    }

    /// <summary>
    /// Gives each point a v from its place around the outline, and a u that grows with the 3D
    /// distance from the same point in the previous section. Expects sections stored in order and
    /// reads one of the six tempOffSetY entries per point.
    /// </summary>
    public void UpdateMeshUv(Mesh mesh, int eachSectionVertiesCount)
    {
        if (mesh == null)
            return;

        Vector3[] vertices = mesh.vertices;
        Vector2[] uv = new Vector2[vertices.Length];
        float textureXBase = 0.5f;

        List<float> tempOffSetY = new List<float>();
        // v values are mirrored about 0.5 plus textureUVOffset.y and step by half edge lengths
        // around the outline. With rectangeSize (2, 1), textureUnitSize.y 1 and no offset, points
        // 0 to 5 get 0, -1, 0, 1, 2, 1.
        if (mirrorDirection == MirrorDirection.Horizontal)
        {
            tempOffSetY.Add(textureXBase - rectangeSize.y / 2f / textureUnitSize.y + textureUVOffset.y);
            tempOffSetY.Add(textureXBase - (rectangeSize.x / 2f + rectangeSize.y / 2f) / textureUnitSize.y + textureUVOffset.y);
            tempOffSetY.Add(textureXBase - rectangeSize.y / 2f / textureUnitSize.y + textureUVOffset.y);
            tempOffSetY.Add(textureXBase + rectangeSize.y / 2f / textureUnitSize.y + textureUVOffset.y);
            tempOffSetY.Add(textureXBase + (rectangeSize.x / 2f + rectangeSize.y / 2f) / textureUnitSize.y + textureUVOffset.y);
            tempOffSetY.Add(textureXBase + rectangeSize.y / 2f / textureUnitSize.y + textureUVOffset.y);
        }
        else
        {
            // With the same sizes the vertical layout gives -0.5, 1.5, 2, 1.5, -0.5, -1.
            tempOffSetY.Add(textureXBase - rectangeSize.x / 2f / textureUnitSize.y + textureUVOffset.y);
            tempOffSetY.Add(textureXBase + rectangeSize.x / 2f / textureUnitSize.y + textureUVOffset.y);
            tempOffSetY.Add(textureXBase + (rectangeSize.x / 2f + rectangeSize.y / 2f) / textureUnitSize.y + textureUVOffset.y);
            tempOffSetY.Add(textureXBase + rectangeSize.x / 2f / textureUnitSize.y + textureUVOffset.y);
            tempOffSetY.Add(textureXBase - rectangeSize.x / 2f / textureUnitSize.y + textureUVOffset.y);
            tempOffSetY.Add(textureXBase - (rectangeSize.x / 2f + rectangeSize.y / 2f) / textureUnitSize.y + textureUVOffset.y);
        }
        // lastOffset holds the mean u of the previous section; offsetX sums the current one.
        float lastOffset = 0;
        float offsetX = 0;
        for (int i = 0; i < vertices.Length; i++)
        {
            if (i % eachSectionVertiesCount == 0)
            {
                var currentIndex = i / eachSectionVertiesCount;
                offsetX = 0;
                for (int j = 0; j < eachSectionVertiesCount; j++)
                {
                    uv[i + j].y = tempOffSetY[j];
                    // Only the first section, indices 0 to 5, takes the else branch and starts at
                    // textureUVOffset.x.
                    if (i + j >= eachSectionVertiesCount)
                    {
                        var tempX = lastOffset;
                        // ControlPointPosition starts from the previous section's mean u,
                        // VerticePosition from this point's own previous u, and
                        // VerticsAndControlPointPosition from halfway between them: mean 4 and own
                        // 5 give 4.5.
                        if (uvMode == SectionVerticalUvMode.ControlPointPosition)
                            tempX = lastOffset;
                        else if (uvMode == SectionVerticalUvMode.VerticePosition)
                            tempX = uv[i + j - eachSectionVertiesCount].x;
                        else if (uvMode == SectionVerticalUvMode.VerticsAndControlPointPosition)
                            tempX = lastOffset + (uv[i + j - eachSectionVertiesCount].x - lastOffset) / 2;

                        // Adds the distance to the matching point of the previous section: 3 units
                        // with textureUnitSize.x 1.5 adds 2.
                        uv[i + j].x = tempX + (vertices[i + j] - vertices[i + j - eachSectionVertiesCount]).magnitude / textureUnitSize.x;
                    }
                    else
                    {
                        uv[i + j].x = textureUVOffset.x;
                    }
                    offsetX += uv[i + j].x;
                }
                // The mean over all points of this section becomes the base for the next one.
                lastOffset = offsetX / eachSectionVertiesCount;
            }
        }
        mesh.uv = uv;
    }
    #endregion
}
