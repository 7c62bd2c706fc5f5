/// <summary>
/// Seven fill kinds numbered 0 to 6; unset values read as BlipFill.
/// </summary>
internal enum FillKind {
	BlipFill,
	GradientFill,
	GroupFill,
	NoFill,
	PatternFill,
	SolidFill,
	StyleFill
}
