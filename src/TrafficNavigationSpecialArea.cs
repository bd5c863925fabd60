using UnityEngine;

/// <summary>
/// Inside this area a navigation point is routed from navigationPoint instead of its own position.
/// </summary>
public class TrafficNavigationSpecialArea : TrafficNavigationSpecialAreaRange {
	public Transform navigationPoint;
}
