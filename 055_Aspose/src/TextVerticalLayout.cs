/// <summary>
/// Seven text layouts numbered 0 to 6; unset values read as Horizontal.
/// </summary>
internal enum TextVerticalLayout {
	Horizontal,
	Vertical,
	Vertical270,
	WordArtVertical,
	EastAsianVertical,
	MongolianVertical,
	WordArtVerticalRightToLeft
}
