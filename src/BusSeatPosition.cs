/*
 * Per-seat data set by the seat manager: row, door and path indices, boarding and leaving
 * waypoints, the seated pose and the occupying passenger.
 */
using System.Collections.Generic;
using UnityEngine;

public class BusSeatPosition : MonoBehaviour
{
	public int rowIndex;
	public Transform targetWalkPoint;	//排內尋位。

	public int getOnDoorIndex;
	public int getOnPathIndex;
	public int getOffDoorIndex;
	public int getOffPathIndex;


	public List<Transform> getOnPath = new List<Transform>();
	public List<Transform> getOffPath = new List<Transform>();
	public Transform seatedStatePotiion;
	public DancePeople people;

	[ContextMenu("GetSeatedStatePosition")]
	public void GetSeatedStatePosition()
	{
		if (transform.childCount > 0)
		{
			// The first child is the seated pose. With no children, the field keeps its previous
			// value.
			seatedStatePotiion = transform.GetChild(0);
		}
	}
}
