using UnityEngine;

/// <summary>
/// Put on a bus: its own views replace the follow camera's views of the same name (a view the
/// camera lacks is added), so each bus can place its cameras for its size.
/// </summary>
public class OverrideLanvozaCamera : MonoBehaviour
{
	public SmoothFollowData[] followDatas = new SmoothFollowData[0];

	public void OverrideTargetData(SmoothFollow follow)
	{
		System.Collections.Generic.List<SmoothFollowData> list = new System.Collections.Generic.List<SmoothFollowData>(follow.followDatas);
		for (int i = 0; i < followDatas.Length; i++)
		{
			int index = list.FindIndex(d => d != null && d.name == followDatas[i].name);
			if (index < 0)
			{
				list.Add(followDatas[i]);
			}
			else
			{
				if (follow.nowFollowData == list[index])
				{
					follow.nowFollowData = followDatas[i];
				}
				list[index] = followDatas[i];
			}
		}
		follow.followDatas = list.ToArray();
	}
}
