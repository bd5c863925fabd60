using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws a route in the world with copies of itemPrefab: one per position, or with straightItemFlag
/// one stretched along each leg, its prefab length being lengthUnit.
/// </summary>
[Serializable]
public class TrafficWorldNavigationItems {
	public GameObject itemPrefab;
	public Transform itemParent;
	public float lengthUnit = 1;
	public bool straightItemFlag = true;
	public List<GameObject> items = new List<GameObject>();

	public TrafficWorldNavigationItems() {
	}
	/// <summary>
	/// Copies the settings, not the items.
	/// </summary>
	public TrafficWorldNavigationItems(TrafficWorldNavigationItems configure) {
		if (configure != null) {
			itemPrefab = configure.itemPrefab;
			itemParent = configure.itemParent;
			lengthUnit = configure.lengthUnit;
			straightItemFlag = configure.straightItemFlag;
		}
	}

	public void DrawNavigation(List<Vector3> positions) {
		if (itemPrefab == null) {
			return;
		}
		TrafficNavigation.DrawNavigationPathItems(positions, itemParent, ref items, itemPrefab, lengthUnit, straightItemFlag);
	}

	public void ClearNavigation() {
		TrafficNavigation.ClampNavigationPathWorldItems(0, ref items, straightItemFlag, true);
	}
}
