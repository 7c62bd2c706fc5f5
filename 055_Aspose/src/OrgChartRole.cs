/// <summary>
/// Roles numbered 0 to 6 plus a separate value of 65535; unset values read as Node.
/// </summary>
internal enum OrgChartRole {
	Node,
	Root,
	Assistant,
	CoWorker,
	Subordinate,
	Auxiliary,
	Default,
	Undocumented65535 = 65535
}
