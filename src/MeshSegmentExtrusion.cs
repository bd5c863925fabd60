/// <summary>
/// How a spline is sampled for a mesh: every ExtrusionParameter of tf, every ExtrusionParameter of
/// distance, or at the control points with more samples where the spline bends.
/// </summary>
public enum MeshSegmentExtrusion
{
	FixedF,
	FixedDistance,
	Adaptive
}
