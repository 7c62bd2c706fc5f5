/// <summary>
/// Three underline styles numbered 0 to 2; No at 0 is the unset value.
/// </summary>
internal enum UnderlineStyle {
	No,
	Single,
	Double
}
