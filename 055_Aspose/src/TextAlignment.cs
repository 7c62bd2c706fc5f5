/// <summary>
/// Seven horizontal alignments numbered 0 to 6; unset values read as Left.
/// </summary>
internal enum TextAlignment {
	Left,
	Center,
	Right,
	Justified,
	JustifiedLow,
	Distributed,
	ThaiDistributed
}
