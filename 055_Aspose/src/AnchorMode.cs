/// <summary>
/// Three anchoring modes; None is zero, so an unset value reads as None.
/// </summary>
internal enum AnchorMode {
	None,
	Level,
	Center
}
