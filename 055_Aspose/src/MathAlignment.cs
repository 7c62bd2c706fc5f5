/// <summary>
/// Math alignments start at 1, and Default aliases CenterGroup, so zero names no member.
/// </summary>
internal enum MathAlignment {
	CenterGroup = 1,
	Center,
	Left,
	Right,
	Default = 1
}
