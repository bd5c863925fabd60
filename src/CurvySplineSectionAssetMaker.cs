using UnityEngine;
using System.Collections.Generic;
using System;
using FluffyUnderware.Curvy;

// MeshAssetMaker use for CurvySpline  
public class CurvySplineSectionAssetMaker : CurvySplineMeshMaker
{
	public bool hollowShapeCapFlag = false;
	public bool mirrorX = false;
	public bool mirrorY = false;
	public bool mirrorZ = false;
	public SectionHorizontalUvMode uvMode;
	public Mesh sectionMesh;

	public Vector3 hollowShapePercent = Vector3.zero;
	public HollowPivot hollowPivot=HollowPivot.LocalPivot;
	public List<float> uvList=new List<float>();
	public SectionHorizontalUvAlign uvAlign = SectionHorizontalUvAlign.Middle;
    public float preViewDistance = 1;
	public string meshInfo =string.Empty;

	/// <summary>
	/// Horizontal uv unit length lives in textureUnitSize.x, so it shares storage with the base
	/// class field.
	/// </summary>
	public float uvUnitLength{
		get{return textureUnitSize.x;}
		set{textureUnitSize.x=value;}
	}
	/// <summary>
	/// Tile value lives in textureUnitSize.y; CaculateUVValue divides by it in FixLength mode, so
	/// zero there gives an infinite uv.
	/// </summary>
	public float uvTileValue{
		get{return textureUnitSize.y;}
		set{textureUnitSize.y=value;}
	}
	public float uvOffset{
		get{return textureUVOffset.x;}
		set{textureUVOffset.x=value;}
	}

	/// <summary>
	/// Any nonzero preViewDistance, negative too, turns preview on; the preview is extruded along
	/// local z by that distance.
	/// </summary>
	public bool preView{
		get{ return Mathf.Abs(preViewDistance) > 0; }
	}

	// this function will be called by Context's menu item 
	[ContextMenu("UpdateMesh")]
	override public void UpdateMesh(){
		// Without both a target filter and a spline there is nothing to build, so the mesh and
		// meshInfo stay as they were.
		if(targetMeshFilter==null ||targetCurvySpline==null){return;}
		float cacluateSecond = Time.realtimeSinceStartup;

		// meshSegmentPointTfs and uvList are refilled by this call and kept on the component, so a
		// Custom uvList survives between updates.
		sectionMesh = CreateSectionMesh (useWorldPosition,targetCurvySpline, mirrorX, mirrorY, mirrorZ, ref uvList,uvAlign,uvMode,uvUnitLength,uvTileValue,uvOffset, hollowShapePercent,hollowShapeCapFlag,hollowPivot,normalDirection,ref meshSegmentPointTfs,Extrusion,ExtrusionParameter,FromTF,ToTF);
        if (preView) {
            SetMesh(CreatePreviewMesh(transform, sectionMesh, preViewDistance,hollowShapePercent,hollowShapeCapFlag));
        }
        else {
            SetMesh(sectionMesh);
        }

        // Time in seconds measured with realtime, so it still counts while the editor is paused.
        meshInfo = "section vertexCount:" + sectionMesh.vertexCount+" ->  use Time"+(Time.realtimeSinceStartup- cacluateSecond);
        base.UpdateMesh();
    }



    /// <summary>
    /// create a preview mesh between sectionMesh ,set position z +1 
    /// this method is use to make a preview generate linear mesh with a selecetdArray 
    /// </summary>
    /// <returns>mesh for preview </returns>
    /// <param name="target">Target.</param>
    /// <param name="sectionMesh">SectionMesh.</param>
    /// <param name="distance"> Distance .</param>
    private static  Mesh CreatePreviewMesh(Transform target, Mesh sectionMesh, float distance,Vector3 hollowShapePercent,bool hollowShapeCapFlag) {
        // An empty section, for example after a spline error in CreateSectionMesh, yields null
        // here and SetMesh gets null.
        if(sectionMesh==null || sectionMesh.vertices.Length == 0){
            Debug.LogError("Section Mesh is null");
            return null;
        }
        Mesh previewMesh = new Mesh ();
        List<Vector3> vectors = new List<Vector3> ();
        // Vertices are copied twice: the first copy is the near ring, the second is moved forward
        // by distance to form the far ring.
        vectors.AddRange(sectionMesh.vertices);
        vectors.AddRange(sectionMesh.vertices);

        List<Vector2> uvs=new List<Vector2>();
        uvs.AddRange(sectionMesh.uv);
        uvs.AddRange(sectionMesh.uv);

        List<Vector4> tangents=new List<Vector4>();
        tangents.AddRange(sectionMesh.tangents);
        tangents.AddRange(sectionMesh.tangents);

        Vector4 tan1=new Vector4(1,0,0,1);

        List<Vector3> normals = new List<Vector3>();
        normals.AddRange(sectionMesh.normals);
        normals.AddRange(sectionMesh.normals);

        // Only the second half is moved; for 4 section vertices, indices 4..7 get z + distance.
        for (int i = sectionMesh.vertices.Length; i < vectors.Count; i++) {
            Vector3 temp = vectors [i] + Vector3.forward * distance;
            vectors [i] = temp;
        }
        // One quad per neighbouring pair along the section; n vertices give n-1 quads, six indices
        // each, wound near, far, far+1 / near, far+1, near+1.
        int[] triangless = new int[(sectionMesh.vertices.Length - 1) * 6];
        for (int i = 0; i < triangless.Length; i += 6)
        {
            int current = i / 6;
            triangless[i] = current;
            triangless[i + 1] = current + sectionMesh.vertices.Length;
            triangless[i + 2] = current + sectionMesh.vertices.Length + 1;
            triangless[i + 3] = current;
            triangless[i + 4] = current + sectionMesh.vertices.Length + 1;
            triangless[i + 5] = current + 1;
        }

        //use hollow with cap flag 
        if (hollowShapePercent.magnitude > 0 ) {
            if (hollowShapeCapFlag) {
                // A hollow section has n outer points, n inner points and one closing vertex, so
                // 2n+1 vertices; (2n+1-1)/2 recovers n.
                int halfCount = (sectionMesh.vertices.Length - 1) / 2;
                // Strips between outer point k and inner point 2n-1-k, mirroring the cap built in
                // CreateSectionMesh.
                int[] capTriangles = new int[(halfCount - 1) * 6];
                for (int i = 0; i < capTriangles.Length; i += 6) {
                    int current = i / 6;
                    capTriangles [i] = current;
                    capTriangles [i + 1] = current + 1;
                    capTriangles [i + 2] = halfCount * 2 - current - 1;

                    capTriangles [i + 3] = halfCount * 2 - current - 1;
                    capTriangles [i + 4] = current + 1;
                    capTriangles [i + 5] = halfCount * 2 - current - 2;
                }
                List<int> tempTriangles =new List<int> ();
                tempTriangles.AddRange(triangless);
                tempTriangles.AddRange(capTriangles);
                int addIndex=sectionMesh.vertices.Length;
                // The far cap takes the near cap indices reversed and shifted by the vertex count,
                // so its winding faces the other way.
                for(int i=capTriangles.Length-1;i>=0;i--){
                    //add the triangle's index +1 
                    tempTriangles.Add(capTriangles[i]+addIndex);
                }
                triangless = tempTriangles.ToArray ();

            }
        }
        // Far ring gets v = 1 and near ring keeps v = 0, so texture v runs along the extrusion.
        for (int i = sectionMesh.uv.Length; i < uvs.Count; i++) {
            uvs [i] = new Vector2 (uvs [i].x,1);
        }

        previewMesh.vertices = vectors.ToArray ();
        previewMesh.uv = uvs.ToArray ();
        previewMesh.tangents = tangents.ToArray ();

        previewMesh.triangles = triangless;
        previewMesh.normals = normals.ToArray ();
        return previewMesh;
    }


    /// <summary>
    /// create single section mesh by a line ;
    /// the uv value of each point is calculated by uvMode, uvAlign is used in FixLength mode ;
    /// </summary>
    /// <returns> no vertices number start 0 </returns>
    /// <param name="sectionSpline">  segment line for make the section</param>
    /// <param name="mirrorZ">if set to <c>true</c> [mirror z].</param>
    /// <param name="mirrorY">if set to <c>true</c> [mirror y].</param>
    /// <param name="mirrorX">if set to <c>true</c> [mirror x].</param>
    /// <param name="uvList">uv value for each point</param>
    /// <param name="uvMode"> uv uv value Mode</param>
    public Mesh CreateSectionMesh (bool  useWorldPosition,CurvySpline sectionSpline, bool mirrorX, bool mirrorY, bool mirrorZ,  ref List<float> uvList,SectionHorizontalUvAlign uvAlign,SectionHorizontalUvMode uvMode,
		float uvUnitLength, float uvTileValue,float uvOffset,
		Vector3 hollowShapePercent,bool hollowShapeCapFlag,HollowPivot hollowPivot,NormalDirection normalDirection,ref List<float> meshSegmentPointTfs,MeshSegmentExtrusion Extrusion,float ExtrusionParameter,float FromTF=0,float ToTF=1) {

        Mesh sectionMesh = new Mesh();
		// calculate the point Count  by sectionSpline,Extrusion,ExtrusionParameter 
		bool  haveError= GetSegmentPointTfWithCheckError (sectionSpline,ref meshSegmentPointTfs, Extrusion, ExtrusionParameter,FromTF,ToTF);
        if (haveError) {
            return sectionMesh;
        }
		int sectionPointCount = meshSegmentPointTfs.Count;


        // create sectionPart 
		if ((uvList.Count <sectionPointCount )||uvMode!=SectionHorizontalUvMode.Custom) {
			uvList.Clear ();
			for (int i = 0; i < sectionPointCount; i++) {
				// With mirrorX the uv order is reversed so the texture keeps its direction after x
				// is negated.
				int realIndex= mirrorX?sectionPointCount-1-i:i;
				uvList.Add(CaculateUVValue(sectionSpline.Length*meshSegmentPointTfs[realIndex],sectionSpline.Length,uvAlign,uvMode,uvUnitLength,uvTileValue,uvOffset));	
			}
		}

        Vector3[] vertices = new Vector3[sectionPointCount];
        Vector2[] uvs = new Vector2[vertices.Length];
        Vector4[] tangents = new Vector4[vertices.Length];
        Vector4 tan1 = new Vector4(1, 0, 0, 1);

        Vector3[] normals = new Vector3[vertices.Length];
        Vector3 defaultNormal=new Vector3(0,1,0);

		for (int i = 0; i <sectionPointCount ; i++) {
			// For Back normals the point order is reversed, which flips the winding of every quad
			// built from the section.
			int realOrderIndex= normalDirection!=NormalDirection.Back?i:sectionPointCount-1-i;
			Vector3 value = Interpolate (sectionSpline,meshSegmentPointTfs[realOrderIndex] , useWorldPosition);
            //inverse transform 
            value = InverseValue(value, mirrorX, mirrorY, mirrorZ);
            vertices[i] = value;
            // uv x only comes from uvList; v is 0 here and only the preview sets the far ring to
            // 1.
            uvs[i] = new Vector2(uvList[i], 0);
            tangents[i] = tan1;
            normals[i]=defaultNormal;

        }

        List<int> triangleList = new List<int>();
        sectionMesh.vertices = vertices;
        sectionMesh.uv = uvs;
        sectionMesh.tangents = tangents;
        // A lone section has no triangles; it is a line of points that the extrusion or the
        // preview turns into faces.
        sectionMesh.triangles = triangleList.ToArray();
        sectionMesh.normals = normals;


        // Any nonzero component makes the section hollow: an inner copy scaled toward the pivot is
        // appended.
        if (hollowShapePercent.magnitude > 0)
        {
            //average pivot
            Vector3 hollowPivotPosition = Vector3.zero;
            if (hollowPivot == HollowPivot.LocalPivot)
            {
                for (int i = 0; i < vertices.Length; i++)
                {
                    hollowPivotPosition += vertices[i];
                }
                // LocalPivot is the average of the section points; for (0,0,0) and (2,0,0) it is
                // (1,0,0).
                hollowPivotPosition /= vertices.Length;
            }
            else if (hollowPivot == HollowPivot.WorldPivot) {
                // WorldPivot is the world origin expressed in this object's local space.
                hollowPivotPosition = transform.InverseTransformPoint(Vector3.zero);

            }
            List<Vector3> totalVertices = new List<Vector3>();
            totalVertices.AddRange(vertices);

            Vector3 tempPosition = new Vector3();
            // Inner points are appended in reverse so the outline goes out along the outer edge
            // and back along the inner one; scale 0.5 about pivot (1,0,0) maps (2,0,0) to
            // (1.5,0,0).
            for (int i = vertices.Length - 1; i >= 0; i--)
            {
                tempPosition.x = (vertices[i].x - hollowPivotPosition.x) * hollowShapePercent.x + hollowPivotPosition.x;
                tempPosition.y = (vertices[i].y - hollowPivotPosition.y) * hollowShapePercent.y + hollowPivotPosition.y;
                tempPosition.z = (vertices[i].z - hollowPivotPosition.z) * hollowShapePercent.z + hollowPivotPosition.z;
                totalVertices.Add(tempPosition);
            }
            // uv, tangent and normal lists mirror the same outer-then-reversed order so each inner
            // point shares the attributes of its outer point.
            List<Vector2> totalUvs = GetDoubleWithAddReverse<Vector2>(uvs);
            List<Vector4> totalTans = GetDoubleWithAddReverse<Vector4>(tangents);
            List<Vector3> totalNormal = GetDoubleWithAddReverse<Vector3>(normals);

            // Repeating the first vertex closes the loop, giving 2n+1 vertices; the preview relies
            // on that count.
            totalVertices.Add(totalVertices[0]);
            totalUvs.Add(totalUvs[0]);
            totalTans.Add(totalTans[0]);
            totalNormal.Add(totalNormal[0]);

            //use hollow with cap flag 
            if (hollowShapeCapFlag)
            {
                // Cap joins outer point k with inner point 2n-1-k, the inner partner of k in the
                // reversed order; n points give n-1 quads.
                int[] capTriangles = new int[(vertices.Length - 1) * 6];
                for (int i = 0; i < capTriangles.Length; i += 6)
                {
                    int current = i / 6;
                    capTriangles[i] = current;
                    capTriangles[i + 1] = current + 1;
                    capTriangles[i + 2] = vertices.Length * 2 - current - 1;

                    capTriangles[i + 3] = vertices.Length * 2 - current - 1;
                    capTriangles[i + 4] = current + 1;
                    capTriangles[i + 5] = vertices.Length * 2 - current - 2;
                }
                triangleList.AddRange(capTriangles);
            }

            sectionMesh.vertices = totalVertices.ToArray();
            sectionMesh.uv = totalUvs.ToArray();
            sectionMesh.tangents = totalTans.ToArray();
            sectionMesh.triangles = triangleList.ToArray();
            sectionMesh.normals = totalNormal.ToArray();

        }



        return sectionMesh;
    }

    /// <summary>
    /// Returns the array followed by its reverse; [a,b,c] gives [a,b,c,c,b,a].
    /// </summary>
    public static List<T> GetDoubleWithAddReverse<T>(T[] array) {

        List<T> totalList = new List<T>();
        totalList.AddRange(array);
        for (int i = array.Length-1; i >=0 ; i--)
        {
            totalList.Add(array[i]);
        }
        return totalList;

    }


    /// <summary>
    /// caculate the uv value of a point on the section.
    /// in FixLength mode the unit length is divided by uvTileValue and the residue is moved by uvAlign,
    /// otherwise the whole length is used as unit length.
    /// the offset is added and, outside FixLength, the result is scaled by uvTileValue.
    /// </summary>
    /// <returns>caculate uv value fo the texture. </returns>
    /// <param name="distance">end position for section</param>
    /// <param name="totalLength">all Length of the Line </param>
    /// <param name="uvAlign">Align condition uv align</param>
    /// <param name="uvMode"> uv uv value Mode</param>
    public static float  CaculateUVValue(float distance,float totalLength,SectionHorizontalUvAlign uvAlign,SectionHorizontalUvMode uvMode,float uvUnitLength,float uvTileValue,float uvOffset){
		// advance fix mode ; make a length to fix ;need total length fix 
		float uvValue=0;
		// FixLength makes one repeat span uvUnitLength/uvTileValue world units; other modes
		// stretch the texture once over the whole line.
		if (uvMode == SectionHorizontalUvMode.FixLength) {
			uvUnitLength /= uvTileValue;
		} else {
			uvUnitLength = totalLength;
		}
			

		// this is for union
		uvValue= distance/ uvUnitLength;
		//match fixXMode  
		if (uvMode== SectionHorizontalUvMode.FixLength&&uvAlign!=SectionHorizontalUvAlign.Null){
			// Share of a unit left unused by the line; unit 4 and length 3 give 0.25, added as
			// 0.125 for Middle or 0.25 otherwise. A line longer than one unit makes it negative.
			float residueRate=( uvUnitLength-totalLength)/uvUnitLength;
			if(uvAlign==SectionHorizontalUvAlign.Middle){
				uvValue +=residueRate/2;
			}else{
				uvValue +=residueRate;
			}
		}
		// add offset 
		uvValue +=uvOffset;

        // size change; FixLength has already tiled through its unit length
        if (uvMode != SectionHorizontalUvMode.FixLength)
            uvValue *= uvTileValue;

        return uvValue;


	}


	/// <summary>
	/// Negating an odd number of axes turns faces inside out; CreateSectionMesh reverses uv order
	/// for mirrorX only.
	/// </summary>
	private static   Vector3 InverseValue (Vector3 vectorValue, bool mirrorX, bool mirrorY, bool mirrorZ) {
		// set inverse 
		if (mirrorX) {
			vectorValue.x = -vectorValue.x;
		}
		if (mirrorY) {
			vectorValue.y = -vectorValue.y;
		}
		if (mirrorZ) {
			vectorValue.z = -vectorValue.z;
		}
		return vectorValue;
	}

}
