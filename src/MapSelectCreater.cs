using UnityEngine;

/// <summary>
/// The map selector: MapSelect_Test's choosing and loading of a map, with the world map's offset
/// that ChangeMiniMap gives it (the negated position of the current map's thumbnail).
/// </summary>
public class MapSelectCreater : MapSelect_Test {
	public Vector2 centeroffset;
}
