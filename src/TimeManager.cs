using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns Time.timeScale. While any owner (an open dialog) has frozen time the game stands still and
/// a new scale is only remembered; it applies when the last owner unfreezes.
/// </summary>
public static class TimeManager
{
	static float frozenScale = 1f;
	static readonly List<Object> owners = new List<Object>();

	public static float scale
	{
		get { return Frozen() ? frozenScale : Time.timeScale; }
		set
		{
			if (Frozen())
				frozenScale = value;
			else
				Time.timeScale = value;
		}
	}

	public static void FreezeTime(Object owner)
	{
		if (!Frozen())
			frozenScale = Time.timeScale;
		if (!owners.Contains(owner))
			owners.Add(owner);
		Time.timeScale = 0f;
	}

	public static void UnFreezeTime(Object owner)
	{
		if (owners.Remove(owner) && !Frozen())
			Time.timeScale = frozenScale;
	}

	static bool Frozen()
	{
		// An owner destroyed without unfreezing (its scene was unloaded) holds nothing.
		owners.RemoveAll(o => o == null);
		return owners.Count > 0;
	}
}
