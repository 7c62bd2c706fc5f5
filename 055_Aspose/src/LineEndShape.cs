/// <summary>
/// Line end shapes numbered 0 to 6; None is 0 and Custom comes last.
/// </summary>
internal enum LineEndShape {
	None,
	Arrow,
	Stealth,
	Diamond,
	Oval,
	Open,
	Custom
}
