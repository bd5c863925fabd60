using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The bus's side of a stop. StartWalk (the stop's park area succeeded) stops the bus and sets the
/// session's door actions: opening the door walks the riders for this stop off through
/// BusSeatManager and then the waiting passengers on to their seats; once all have arrived the
/// close-door button shows, and closing it ends the stop and gives the bus back.
/// </summary>
public class BusRoadInfo : MonoBehaviour
{
	// The value is the sign BusSeatManager sorts rows with.
	public enum PathSortOrder
	{
		Ascending = 1,
		Descending = -1
	}

	[System.Serializable]
	public class PathInfo
	{
		public List<Transform> pathPoints = new List<Transform>();
	}

	enum WalkState
	{
		None,
		WaitOpen,
		GetOff,
		GetOn,
		WaitClose
	}

	public BusSeatManager seatManager;
	// The inside of the bus in this object's space.
	public Bounds busSpace = new Bounds(Vector3.zero, new Vector3(2.5f, 3f, 10f));
	// The share of seats open at the start; the last seats past it are kept free until seats run short.
	public float openSeatPercent = 1f;
	public float peopleWalkInterval = 0.5f;
	public float skipButtonDelay = 1f;
	public List<DancePeople> peopleInBus = new List<DancePeople>();
	public int totalMissionPeopleCount = 0;

	GetOnAndOffBusFreemode station;
	WalkState state = WalkState.None;
	List<DancePeople> walkingPeople = new List<DancePeople>();
	bool skipping = false;

	void Start()
	{
		if (seatManager != null)
		{
			seatManager.roadInfo = this;
			seatManager.GetSeatPositionArray();
			for (int i = 0; i < seatManager.emptySeatPositions.Count; i++)
			{
				seatManager.emptySeatPositions[i].GetSeatedStatePosition();
			}
			seatManager.CaculateSeatInfo();
			seatManager.ForbiddenLastSeats(openSeatPercent);
		}
	}

	public bool InBusSpace(DancePeople people)
	{
		return busSpace.Contains(transform.InverseTransformPoint(people.transform.position));
	}

	/// <summary>
	/// Stops at the stop whose park area the bus has just parked in (the nearest such stop).
	/// </summary>
	public void StartWalk()
	{
		station = null;
		float distance = float.MaxValue;
		foreach (GetOnAndOffBusFreemode item in FindObjectsOfType<GetOnAndOffBusFreemode>())
		{
			float d = Vector3.Distance(item.transform.position, transform.position);
			if (item.parkAre != null && item.parkAre.succeed && d < distance)
			{
				distance = d;
				station = item;
			}
		}
		if (station == null)
		{
			return;
		}
		CarParkGameRule rule = CarParkGameRule.single;
		rule.CarControl = false;
		UnlockTypePanel.ToggleOjectActive(rule.uiCtrl.engineStarHideItem, false);
		rule.uiCtrl.ToggleButton(rule.uiCtrl.openDoorButton, true);
		rule.openDoorAction = OpenDoor;
		rule.closeDoorAction = null;
		state = WalkState.WaitOpen;
	}

	void OpenDoor()
	{
		CarParkGameRule.single.openDoorAction = null;
		CarParkGameRule.single.ChangeGetOnBusCamera();
		CarParkGameRule.single.ToggleSkipButton(true, skipButtonDelay);
		skipping = false;
		StartGetOff();
	}

	void StartGetOff()
	{
		state = WalkState.GetOff;
		walkingPeople.Clear();
		List<BusSeatPosition> seats = seatManager.GetWalkOffSeatPositionList(Mathf.Min(station.getOffPeopleNumber, peopleInBus.Count));
		for (int i = 0; i < seats.Count; i++)
		{
			DancePeople people = seats[i].people;
			seats[i].people = null;
			if (people == null)
			{
				continue;
			}
			peopleInBus.Remove(people);
			people.gameObject.SetActive(true);
			people.transform.SetParent(station.transform, true);
			List<Transform> path = new List<Transform>(seats[i].getOffPath);
			Transform getOffPosition = station.peoplePositions != null ? station.peoplePositions.RandomGetOffPosition() : null;
			if (getOffPosition != null)
			{
				path.Add(getOffPosition);
			}
			people.WalkToTarget(path, DancePeople.WalkingState.GetOff, i * peopleWalkInterval);
			station.getOutList.Add(people);
			walkingPeople.Add(people);
		}
		CheckSkip();
	}

	void StartGetOn()
	{
		state = WalkState.GetOn;
		walkingPeople.Clear();
		List<DancePeople> waiting = new List<DancePeople>(station.getInList);
		waiting.RemoveAll(p => p == null);
		List<BusSeatPosition> seats = seatManager.GetWalkOnSeatPositionList(ref waiting);
		for (int i = 0; i < seats.Count && i < waiting.Count; i++)
		{
			DancePeople people = waiting[i];
			seats[i].people = people;
			people.transform.SetParent(seats[i].transform, true);
			people.WalkToTarget(new List<Transform>(seats[i].getOnPath), DancePeople.WalkingState.GetOn, i * peopleWalkInterval);
			station.getInList.Remove(people);
			peopleInBus.Add(people);
			walkingPeople.Add(people);
		}
		totalMissionPeopleCount += walkingPeople.Count;
		CheckSkip();
	}

	void CheckSkip()
	{
		if (skipping)
		{
			SkipWalk();
		}
	}

	/// <summary>
	/// Ends the walks of this stop at once: everyone walking now and everyone still to walk is put
	/// at the end of the path.
	/// </summary>
	public void SkipWalk()
	{
		if (state != WalkState.GetOff && state != WalkState.GetOn)
		{
			return;
		}
		skipping = true;
		for (int i = 0; i < walkingPeople.Count; i++)
		{
			if (walkingPeople[i] != null)
			{
				walkingPeople[i].SkipWalk();
			}
		}
	}

	void Update()
	{
		if (state != WalkState.GetOff && state != WalkState.GetOn)
		{
			return;
		}
		bool walking = false;
		for (int i = 0; i < walkingPeople.Count; i++)
		{
			if (walkingPeople[i] != null)
			{
				walkingPeople[i].inBusSpace = InBusSpace(walkingPeople[i]);
				walking |= walkingPeople[i].InActionState();
			}
		}
		if (walking)
		{
			return;
		}
		if (state == WalkState.GetOff)
		{
			StartGetOn();
		}
		else
		{
			state = WalkState.WaitClose;
			CarParkGameRule rule = CarParkGameRule.single;
			rule.ToggleSkipButton(false);
			rule.uiCtrl.ToggleButton(rule.uiCtrl.closeDoorButton, true);
			rule.closeDoorAction = CloseDoor;
		}
	}

	void CloseDoor()
	{
		CarParkGameRule rule = CarParkGameRule.single;
		rule.closeDoorAction = null;
		state = WalkState.None;
		rule.ingameMission.mainTarget.Remove(station.transform);
		rule.ResetCamera();
		rule.CarControl = true;
		station.gameObject.SendMessage("MissionComplete", SendMessageOptions.DontRequireReceiver);
	}
}
