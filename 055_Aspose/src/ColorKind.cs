/// <summary>
/// Eight color representations numbered 0 to 7; unset values read as HexRgbColor.
/// </summary>
internal enum ColorKind {
	HexRgbColor,
	HslColor,
	PercentageRgbColor,
	PlaceholderColor,
	PresetColor,
	SchemeColor,
	SystemColor,
	ChartStyleColor
}
