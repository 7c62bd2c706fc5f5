/// <summary>
/// Flags enum of layout node kinds, each a distinct power of two from 1 to 8192, combinable with
/// bitwise OR.
/// </summary>
[System.Flags]
internal enum NodeKind {
	None = 0,
	Page = 1,
	Column = 2,
	Table = 4,
	Row = 8,
	Cell = 16,
	Line = 32,
	Span = 64,
	Warp = 128,
	Footnote = 256,
	Endnote = 512,
	HeaderFooter = 1024,
	TextBox = 2048,
	Comment = 4096,
	NoteSeparator = 8192
}
