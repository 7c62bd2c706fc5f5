/// <summary>
/// Three script positions numbered 0 to 2; Baseline at 0 is the unset value.
/// </summary>
internal enum ScriptPosition {
	Baseline,
	Superscript,
	Subscript
}
