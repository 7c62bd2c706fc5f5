/// <summary>
/// Flag set of four feature bits; All is their union, 15, and Default equals None.
/// </summary>
[System.Flags]
internal enum OpenTypeFeatures {
	None = 0,
	Standard = 1,
	Contextual = 2,
	Historical = 4,
	Discretional = 8,
	All = 15,
	Default = 0
}
