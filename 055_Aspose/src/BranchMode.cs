/// <summary>
/// Three branching modes numbered 0 to 2; an unset value reads as None.
/// </summary>
internal enum BranchMode {
	None,
	One,
	Branch
}
