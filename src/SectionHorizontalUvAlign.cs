/// <summary>
/// Where a line shorter than one FixLength unit sits in it: at the start, the middle or the end.
/// </summary>
public enum SectionHorizontalUvAlign
{
	Null,
	Middle,
	End
}
