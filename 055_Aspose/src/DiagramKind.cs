/// <summary>
/// Diagram kinds where Group is -1, so Canvas takes 0, the unset value.
/// </summary>
internal enum DiagramKind {
	Group = -1,
	Canvas,
	OrganizationalChart,
	Radial,
	Cycle,
	Pyramid,
	Venn,
	Target
}
