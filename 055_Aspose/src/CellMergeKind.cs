/// <summary>
/// Cell merge states numbered 0 to 2; an unset value reads as SingleCell.
/// </summary>
internal enum CellMergeKind {
	SingleCell,
	CellEnd,
	BeforeCellEnd
}
