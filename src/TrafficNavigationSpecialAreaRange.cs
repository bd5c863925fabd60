using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An area made of box colliders; with ignoreUp any height above a box still counts as inside it.
/// </summary>
public class TrafficNavigationSpecialAreaRange : MonoBehaviour {
	public List<BoxCollider> rangeList = new List<BoxCollider>();
	public bool ignoreUp = true;

	public bool InRange(Vector3 position) {
		if (rangeList.Count == 0) {
			rangeList.AddRange(GetComponentsInChildren<BoxCollider>(true));
		}
		for (int i = 0; i < rangeList.Count; i++) {
			if (TrafficNavigation.CheckInRange(rangeList[i], position, ignoreUp)) {
				return true;
			}
		}
		return false;
	}
}
