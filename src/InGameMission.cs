using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The session's targets and in-game missions. mainTarget holds the stops still to reach and
/// otherTarget the side targets; the mission arrow points at the nearest one. Each mission has an
/// info line and a star that is shown while the mission counts as done.
/// </summary>
public class InGameMission : MonoBehaviour
{
	public List<Transform> mainTarget = new List<Transform>();
	public List<Transform> otherTarget = new List<Transform>();
	public int parkFailTimes = 0;
	public float firstCameraKeepTime = 0;

	public string[] missionInfos = new string[0];
	public string succeedFormat = "{0} Complete!";
	public string failFormat = "{0} Failed!";
	public bool[] stars = new bool[3];
	public GameObject[] starObjects = new GameObject[0];

	/// <summary>
	/// Nearest active target to from, among otherTarget when lookOther is set, else among
	/// mainTarget; null when there is none. Destroyed targets are dropped from the list.
	/// </summary>
	public Transform GetNearestTarget(Transform from, bool lookOther)
	{
		List<Transform> list = lookOther ? otherTarget : mainTarget;
		list.RemoveAll(t => t == null);
		Transform nearest = null;
		float distance = float.MaxValue;
		for (int i = 0; i < list.Count; i++)
		{
			if (!list[i].gameObject.activeInHierarchy)
			{
				continue;
			}
			float d = Vector3.Distance(from.position, list[i].position);
			if (d < distance)
			{
				distance = d;
				nearest = list[i];
			}
		}
		return nearest;
	}

	public void OpenStar(int index)
	{
		stars[index] = true;
	}

	public void CloseStar(int index)
	{
		stars[index] = false;
	}

	public string SucceedInfo(int index)
	{
		return string.Format(succeedFormat, MissionInfo(index));
	}

	public string FailInfo(int index)
	{
		return string.Format(failFormat, MissionInfo(index));
	}

	string MissionInfo(int index)
	{
		return index < missionInfos.Length ? missionInfos[index] : "Mission " + (index + 1);
	}

	public void FreashStars()
	{
		for (int i = 0; i < starObjects.Length && i < stars.Length; i++)
		{
			if (starObjects[i] != null)
			{
				starObjects[i].SetActive(stars[i]);
			}
		}
	}
}
