/// <summary>
/// Sixteen theme color slots numbered 0 to 15, from Dark1 through Background2.
/// </summary>
internal enum ThemeColorSlot {
	Dark1,
	Light1,
	Dark2,
	Light2,
	Accent1,
	Accent2,
	Accent3,
	Accent4,
	Accent5,
	Accent6,
	Hyperlink,
	FollowedHyperlink,
	Text1,
	Text2,
	Background1,
	Background2
}
