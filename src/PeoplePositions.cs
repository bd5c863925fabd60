/*
 * Manages two pools of spot Transforms, one for getting in and one for getting off. Each Random
 * call picks a free spot from its empty list, moves it to the used list and returns it, or returns
 * null when no free spot is left. Start hides every spot marker and then has StandInLine fill its
 * target positions. Nothing here moves a spot back from used to empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class PeoplePositions : MonoBehaviour 
{
	public StandInLine standInLine;

	public List<Transform> emptyGetInPosition = new List<Transform>();
	public List<Transform> usedGetInPositionList = new List<Transform>();

	public List<Transform> emptyGetOffPosition = new List<Transform>();
	public List<Transform> usedGetOffPositionList = new List<Transform>();

	// Use this for initialization
	void Start () {

		for(int i=0;i<emptyGetInPosition.Count;i++) {
			emptyGetInPosition[i].gameObject.SetActive(false);
		}

		for(int i=0;i<emptyGetOffPosition.Count;i++) {
			emptyGetOffPosition[i].gameObject.SetActive(false);
		}
		// standInLine is optional, so the fill step is skipped when it is unassigned.
		if(standInLine!=null){
			standInLine.FillTargetPosition ();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	[ContextMenu("GetGetOnPositions")]
	public void GetGetOnPositions(){
		// This editor menu replaces the list with the direct children of this object only.
		// Grandchildren are not collected.
		emptyGetInPosition.Clear ();
		for (int i = 0; i < transform.childCount; i++) {
			emptyGetInPosition.Add (transform.GetChild(i));
		}
	}

	[ContextMenu("GetGetOffPositions")]
	public void GetGetOffPositions(){
		// Reads the same children as GetGetOnPositions, so the two lists match when both menus run
		// on the same object.
		emptyGetOffPosition.Clear ();
		for (int i = 0; i < transform.childCount; i++) {
			emptyGetOffPosition.Add (transform.GetChild(i));
		}
	}


	public Transform RandomGetInPosition(){
		Transform targetTransform=null;
		if(emptyGetInPosition.Count>0){
			targetTransform = emptyGetInPosition[RandomEmptyIndex(emptyGetInPosition)];
			UsePosiiton(targetTransform,ref emptyGetInPosition,ref usedGetInPositionList);
		}
		return targetTransform;
	}

	public Transform RandomGetOffPosition(){
		Transform targetTransform=null;
		if(emptyGetOffPosition.Count>0){
			targetTransform = emptyGetOffPosition[RandomEmptyIndex(emptyGetOffPosition)];
			UsePosiiton(targetTransform,ref emptyGetOffPosition,ref usedGetOffPositionList);
		}
		return targetTransform;
	}

	public int RandomEmptyIndex(List<Transform> emptyPositionList)
	{
		if(emptyPositionList.Count>0){
			// Picks from 0 up to count*100 minus 1, then takes the remainder by count. For count 3
			// that is 0..299 % 3, giving 0, 1 or 2. Callers check Count first, so the -1 result is
			// not used to index the list.
			return (Random.Range(0,emptyPositionList.Count*100)) % emptyPositionList.Count;
		}else{
			return -1;
		}
	}

	/// <summary>
	/// Removes the spot from the empty list and adds it to the used list only if it is absent, so
	/// repeated calls create no duplicates.
	/// </summary>
	public Transform UsePosiiton(Transform targetTransform,ref List<Transform> emptyPositionList,ref List<Transform> usedPosition){
		if(emptyPositionList.Contains(targetTransform))
		{
			emptyPositionList.Remove (targetTransform);
		}
		if(!usedPosition.Contains(targetTransform))
		{
			usedPosition.Add(targetTransform);
		}
		return targetTransform;
	}

}
