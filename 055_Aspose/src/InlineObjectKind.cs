/// <summary>
/// Inline object kinds with explicit even codes from 0 to 14; odd integers match no member.
/// </summary>
internal enum InlineObjectKind {
	InlineImage0 = 0,
	InlineShape = 2,
	InlineWordArt = 6,
	InlineImage8 = 8,
	InlineOleObject = 10,
	InlineHorizontalRuleImage = 12,
	InlineHorizontalRuleShape = 14
}
