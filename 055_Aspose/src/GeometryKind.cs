/// <summary>
/// Geometry kinds 0 to 3; None at 0 is what unset values read as.
/// </summary>
internal enum GeometryKind {
	None,
	Segments,
	Custom,
	Rect
}
