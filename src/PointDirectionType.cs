/// <summary>
/// How a section is turned at a sample: by the spline's orientation there, by the nearest control
/// point's transform, or by averaging the orientation just before and after.
/// </summary>
public enum PointDirectionType
{
	SplineOrientation,
	FollowCurve,
	CaculateDirection
}
