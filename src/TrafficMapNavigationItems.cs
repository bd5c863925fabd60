using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws a route on a mini map with image copies of itemPrefab; with useMapScale the items follow
/// the map zoom.
/// </summary>
[Serializable]
public class TrafficMapNavigationItems {
	public MiniMap map;
	public GameObject itemPrefab;
	public bool useMapScale = true;
	public float lengthUnit = 1;
	public bool straightItemFlag = true;
	public List<Image> items = new List<Image>();
	private float drawnMapScale = -1;

	public TrafficMapNavigationItems() {
	}
	/// <summary>
	/// Copies the settings and the map, not the items.
	/// </summary>
	public TrafficMapNavigationItems(TrafficMapNavigationItems configure) {
		if (configure != null) {
			map = configure.map;
			itemPrefab = configure.itemPrefab;
			useMapScale = configure.useMapScale;
			lengthUnit = configure.lengthUnit;
			straightItemFlag = configure.straightItemFlag;
		}
	}

	/// <summary>
	/// Whether the map zoom differs from the one the items were drawn at.
	/// </summary>
	public bool MapScaleChange() {
		return map != null && itemPrefab != null && map.scale != drawnMapScale;
	}

	public void DrawNavigation(List<Vector3> positions) {
		if (map == null || itemPrefab == null) {
			return;
		}
		TrafficNavigation.DrawNavigationPathItems(positions, map, useMapScale, ref items, itemPrefab, lengthUnit, straightItemFlag);
		drawnMapScale = map.scale;
	}

	public void ClearNavigation() {
		TrafficNavigation.ClampNavigationPathItems(0, ref items, straightItemFlag, true);
	}
}
