/// <summary>
/// Eleven line properties numbered 0 to 10, running from WidthInEmus through Extensions.
/// </summary>
internal enum LineProperty {
	WidthInEmus,
	LineMiterLimit,
	CompoundLineType,
	LineEndingCapType,
	StrokeAlignment,
	Dash,
	LineJoinStyle,
	HeadLineEndStyle,
	TailLineEndStyle,
	Fill,
	Extensions
}
