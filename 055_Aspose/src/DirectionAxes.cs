/// <summary>
/// Axis choices 0 to 3; HorizontalAndVertical equals Horizontal plus Vertical numerically.
/// </summary>
internal enum DirectionAxes {
	None,
	Horizontal,
	Vertical,
	HorizontalAndVertical
}
