using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the map's own bus stations; the session hides them in sandbox mode, whose level brings its
/// own stops.
/// </summary>
public class SetBus : MonoBehaviour
{
	public static SetBus instance;
	public List<GameObject> stations = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

	public void ToggleStation(bool flag)
	{
		for (int i = 0; i < stations.Count; i++)
		{
			if (stations[i] != null)
			{
				stations[i].SetActive(flag);
			}
		}
	}
}
