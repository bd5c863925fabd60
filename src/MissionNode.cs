using UnityEngine;

/// <summary>
/// One step of a level's missions. While active it is a target of the session's arrow; it
/// completes when its checkpoint is entered (EnterMessage), its park area is parked in (ParkOK) or
/// its stop is done (MissionComplete). Completing hands over to BusMissionManage in sandbox
/// mode, else activates nextNode; a node with finishLevel then posts "MissionComplete".
/// </summary>
public class MissionNode : MonoBehaviour
{
	public bool isActive = true;
	public MissionNode nextNode;
	public bool finishLevel = false;
	public bool showRoute = true;
	public int missionId = -1;

	void Start()
	{
		if (isActive)
		{
			Active(false);
		}
	}

	/// <summary>
	/// With route (and showRoute) the session's route guidance leads to this node.
	/// </summary>
	public void Active(bool route = true)
	{
		isActive = true;
		if (CarParkGameRule.single == null)
		{
			return;
		}
		if (!CarParkGameRule.single.ingameMission.mainTarget.Contains(transform))
		{
			CarParkGameRule.single.ingameMission.mainTarget.Add(transform);
		}
		if (route && showRoute && CarParkGameRule.single.userCar != null)
		{
			CarParkGameRule.single.GoTarget(gameObject);
		}
	}

	public void Complete()
	{
		if (!isActive)
		{
			return;
		}
		isActive = false;
		if (CarParkGameRule.single != null)
		{
			CarParkGameRule.single.ingameMission.mainTarget.Remove(transform);
			CarParkGameRule.single.ClearExtraPoint();
		}
		if (BusMissionManage.single != null && BusMissionManage.single.missions.Contains(this))
		{
			BusMissionManage.single.CompleteMission(this);
		}
		else if (nextNode != null)
		{
			nextNode.Active();
		}
		if (finishLevel)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "MissionComplete");
		}
	}

	void EnterMessage(GameObject player)
	{
		Complete();
	}

	void ParkOK(GameObject parkTarget)
	{
		Complete();
	}

	void MissionComplete()
	{
		Complete();
	}
}
