/// <summary>
/// Five vertical alignments numbered 0 to 4; unset values read as Top.
/// </summary>
internal enum TextVerticalAlignment {
	Top,
	Center,
	Bottom,
	Justified,
	Distributed
}
