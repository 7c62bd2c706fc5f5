/// <summary>
/// Three justifications; Default aliases Center at 2, not Top at zero.
/// </summary>
internal enum VerticalJustification {
	Top,
	Bottom,
	Center,
	Default = 2
}
