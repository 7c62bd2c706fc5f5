/// <summary>
/// Two alignment choices; Default is an alias of Centered, and both equal zero.
/// </summary>
internal enum AlignmentMatch {
	Centered,
	Match,
	Default = 0
}
