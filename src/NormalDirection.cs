/// <summary>
/// Which faces a spline mesh gets: Front keeps the built winding, Back the reversed one.
/// </summary>
[System.Flags]
public enum NormalDirection
{
	Front = 1,
	Back = 2,
	Both = Front | Back
}
