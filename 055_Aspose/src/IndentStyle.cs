/// <summary>
/// Four indent styles numbered 0 to 3; unset values read as Standard.
/// </summary>
internal enum IndentStyle {
	Standard,
	BothHanging,
	RightHanging,
	LeftHanging
}
