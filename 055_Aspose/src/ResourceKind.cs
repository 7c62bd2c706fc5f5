/// <summary>
/// Resource kinds numbered 0 to 4; None at 0 is the unset value.
/// </summary>
internal enum ResourceKind {
	None,
	Font,
	Pattern,
	ExtGState,
	XObject
}
