/// <summary>
/// Five indent kinds numbered 0 to 4; unset values read as Left.
/// </summary>
internal enum IndentKind {
	Left,
	Right,
	Hanging,
	Standard,
	Initial
}
