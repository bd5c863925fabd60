/*
 * Editor utility run from the context menu. It sums the triangles of MeshFilter and
 * SkinnedMeshRenderer meshes, on this object alone or including its children, and appends the
 * total to the object's name.
 */
using UnityEngine;
using System.Collections.Generic; 
 
public class TriangleCounter : MonoBehaviour {
	public bool includeChildrend;
	public bool includeInactive; 
	public List<MeshFilter> filterList=new List<MeshFilter>();
	public List<SkinnedMeshRenderer> skinMesh= new List<SkinnedMeshRenderer>();
	[ContextMenu("CountTriangle")]
	public void CountTriangle()
	{
		filterList.Clear();
		skinMesh.Clear();
		MeshFilter myMesh;
		if(includeChildrend)
		{
			filterList.AddRange(  gameObject.GetComponentsInChildren<MeshFilter>(includeInactive));
		}else{
			myMesh = gameObject.GetComponent<MeshFilter>();
			if(myMesh!=null)
			{
				filterList.Add(myMesh);
			}
		} 
		int num=0;
		for(int i=0;i<filterList.Count;i++)
		{ 
			if(filterList[i].sharedMesh!=null)
			{
				// Triangle index arrays hold three indices per triangle, so 36 indices count as 12
				// triangles; entries without a shared mesh add nothing.
				num+=filterList[i].sharedMesh.triangles.Length/3;
			} 
		} 
		if(includeChildrend)
		{
			skinMesh.AddRange(  gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(includeInactive));
		}else{
			SkinnedMeshRenderer my = gameObject.GetComponent<SkinnedMeshRenderer>();
			if(my!=null)
			{
				skinMesh.Add(my);
			}
		}
		for(int i=0;i<skinMesh.Count;i++)
		{ 
			if(skinMesh[i].sharedMesh!=null)
			{
				num+=skinMesh[i].sharedMesh.triangles.Length/3;
			} 
		}
		RenameWithCountNumber(num);
	}
	public void RenameWithCountNumber(int num)
	{
		// Anything from the first colon onward is dropped first, so a new count replaces the old
		// one instead of stacking: Cube:12 becomes Cube:20.
		int index=gameObject.name.IndexOf(":");
		if(index!=-1)
		{
			gameObject.name=gameObject.name.Substring(0,index);
		} 
		gameObject.name+=":"+num;
	}

}
