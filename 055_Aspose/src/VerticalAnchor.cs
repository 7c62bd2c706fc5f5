/// <summary>
/// Four anchors numbered 0 to 3; Specified at 3 follows the three fixed positions.
/// </summary>
internal enum VerticalAnchor {
	Top,
	Center,
	Bottom,
	Specified
}
