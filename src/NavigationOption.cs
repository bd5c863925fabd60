/// <summary>
/// Where a navigation path is drawn: in the world, on the mini map, or both.
/// </summary>
[System.Flags]
public enum NavigationOption {
	None = 0,
	World = 1,
	Map = 2,
	Both = World | Map
}
