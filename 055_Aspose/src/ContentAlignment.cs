/// <summary>
/// Nine positions in row order from TopLeft to BottomRight, then None at 9.
/// </summary>
internal enum ContentAlignment {
	TopLeft,
	Top,
	TopRight,
	Left,
	Center,
	Right,
	BottomLeft,
	Bottom,
	BottomRight,
	None
}
