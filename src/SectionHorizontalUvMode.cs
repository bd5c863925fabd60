/// <summary>
/// Section uv: stretched once over the whole line, repeated every fixed length, or taken from the list
/// set by hand.
/// </summary>
public enum SectionHorizontalUvMode
{
	TotalLength,
	FixLength,
	Custom
}
