using UnityEngine;

/// <summary>
/// Lines up count boarding spots behind this transform, spacing apart, and hands them to the
/// PeoplePositions as free get-in spots, so waiting passengers stand in a queue.
/// </summary>
public class StandInLine : MonoBehaviour
{
	public PeoplePositions peoplePositions;
	public int count = 5;
	public float spacing = 0.8f;

	public void FillTargetPosition()
	{
		if (peoplePositions == null)
		{
			peoplePositions = GetComponentInParent<PeoplePositions>();
		}
		for (int i = 0; i < count; i++)
		{
			Transform spot = new GameObject("LinePosition" + i).transform;
			spot.SetParent(transform, false);
			spot.localPosition = Vector3.back * spacing * i;
			peoplePositions.emptyGetInPosition.Add(spot);
		}
	}
}
