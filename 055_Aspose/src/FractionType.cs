/// <summary>
/// Four fraction layouts; Default is an alias of Bar, and both equal zero.
/// </summary>
internal enum FractionType {
	Bar,
	Linear,
	NoBar,
	Skewed,
	Default = 0
}
