/*
 * Provides editor context-menu tools that drop objects onto ground colliders in laymask. One moves
 * this transform and the other moves every CurvySplineSegment under it. Each casts 20 units down
 * from 3 units above and takes the hit's height.
 */
using UnityEngine;
using System.Collections.Generic;
using FluffyUnderware.Curvy;

public class SetCuryPosition : MonoBehaviour 
{
	public LayerMask laymask ;
	public float distance = 100f;
	public float add;
	public List<CurvySplineSegment> allList = new List<CurvySplineSegment> ();
// Use this for initialization
	void Start () {
	
	}
	[ContextMenu("raycast")]
	public void RayCastGround()
	{
		RaycastHit ray;
		if (Physics.Raycast (transform.position+Vector3.up*3, -Vector3.up, out ray, 20f,laymask)){
			transform.position = new Vector3(transform.position.x ,ray.point.y,transform.position.z);
		}
	}
	[ContextMenu("raycastAll")]
	public void RayCastAllGround()
	{
		// Refills allList in place, so it reflects the current children, including a segment on
		// this object itself.
		gameObject.GetComponentsInChildren<CurvySplineSegment>(allList);
		for (int i = 0;i<allList.Count;i++){
			 RaycastHit ray;
			if (Physics.Raycast (allList[i].gameObject.transform.position+Vector3.up*3, -Vector3.up, out ray, 20f,laymask)){
				// add lifts each point above the hit, so ground at 2 with add 0.5 gives 2.5;
				// points with no ground hit stay where they are.
				allList[i].gameObject.transform.position = new Vector3(allList[i].gameObject.transform.position.x ,ray.point.y+add,allList[i].gameObject.transform.position.z);
			}		
		}
	}

}
