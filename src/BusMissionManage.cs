using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sandbox missions: the level's MissionNodes run one at a time, in order and round again. The one
/// in progress is kept per map (SceneItem.nowMissionIndex), so the next session resumes it.
/// </summary>
public class BusMissionManage : MonoBehaviour
{
	public static BusMissionManage single;
	public List<MissionNode> missions = new List<MissionNode>();

	public void Init()
	{
		single = this;
		missions.Clear();
	}

	/// <summary>
	/// Numbers the level's mission nodes (run after the level is built) and activates the stored
	/// one.
	/// </summary>
	public void InitMissionItemId()
	{
		missions.Clear();
		missions.AddRange(GetComponentsInChildren<MissionNode>(true));
		for (int i = 0; i < missions.Count; i++)
		{
			missions[i].missionId = i;
			missions[i].isActive = false;
		}
		if (missions.Count > 0)
		{
			int index = Mathf.Clamp(Scene() != null ? Scene().nowMissionIndex : 0, 0, missions.Count - 1);
			missions[index].Active();
		}
	}

	public void CompleteMission(MissionNode node)
	{
		int next = (node.missionId + 1) % missions.Count;
		SceneItem scene = Scene();
		if (scene != null)
		{
			scene.preMissionIndex = node.missionId;
			scene.nowMissionIndex = next;
			scene.nextMissionIndex = (next + 1) % missions.Count;
		}
		missions[next].Active();
	}

	SceneItem Scene()
	{
		return MultiSceneManage.GetSingle().nowScene;
	}
}
