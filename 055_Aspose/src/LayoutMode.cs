/// <summary>
/// Layout modes from Straight at 0 to None, which comes last at 3.
/// </summary>
internal enum LayoutMode {
	Straight,
	Bent,
	Curved,
	None
}
