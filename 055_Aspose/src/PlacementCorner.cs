/// <summary>
/// Eight edge and corner positions numbered 0 to 7; unlike ContentAlignment, it has no center
/// member.
/// </summary>
internal enum PlacementCorner {
	TopLeft,
	Top,
	TopRight,
	Left,
	Right,
	BottomLeft,
	Bottom,
	BottomRight
}
