/// <summary>
/// Two orderings; Normal is 0, so unset values read as Normal.
/// </summary>
internal enum DirectionOrder {
	Normal,
	Reversed
}
