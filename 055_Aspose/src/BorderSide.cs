/// <summary>
/// Border side choices numbered 0 to 3; an unset value reads as None.
/// </summary>
internal enum BorderSide {
	None,
	Left,
	Right,
	All
}
