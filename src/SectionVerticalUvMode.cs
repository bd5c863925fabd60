/// <summary>
/// Where the along-spline uv of a section vertex continues from: the previous section's mean, the same
/// vertex in the previous section, or halfway between.
/// </summary>
public enum SectionVerticalUvMode
{
	ControlPointPosition,
	VerticePosition,
	VerticsAndControlPointPosition
}
