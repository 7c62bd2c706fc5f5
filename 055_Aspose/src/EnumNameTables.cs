/*
 * Translates between fixed text names and integer codes for footnote locations, footnote numbering
 * rules, number styles, justification options and editor types, with one static EnumNameMap per
 * table. The static constructor fills every table once, and the code here never changes them
 * afterwards. Each Parse method passes a name to GetValue on its table. Each Format method turns
 * its argument into the matching enum, converts that to int and asks GetName for the name.
 * Footnote locations, numbering rules and number styles each have a primary and a secondary table,
 * and the caller picks one by calling the plain or the Secondary method.
 */
using Aspose.Words;
internal sealed class EnumNameTables
{
	/// <summary>
	/// The primary and secondary footnote-location tables hold the same four name/code pairs, so
	/// both method pairs give the same answer; for example, code 3 formats as "SectionEnd" in both.
	/// </summary>
	private static readonly EnumNameMap footnoteLocations;

	private static readonly EnumNameMap footnoteLocationsSecondary;

	/// <summary>
	/// The numbering-rule tables differ. The primary maps Continuous to 2, SectionRestart to 1 and
	/// PageRestart to 0, while the secondary maps Continuous to 1 and PageRestart to 0 and has no
	/// SectionRestart entry. A rule whose int value is 1 therefore formats as "SectionRestart"
	/// through the primary table but as "Continuous" through the secondary one.
	/// </summary>
	private static readonly EnumNameMap numberingRules;

	private static readonly EnumNameMap numberingRulesSecondary;

	/// <summary>
	/// The two number-style tables hold the same pairs. The codes are not contiguous (5 to 8 have
	/// no entry, among others), so only the listed values have names here.
	/// </summary>
	private static readonly EnumNameMap numberStyles;

	private static readonly EnumNameMap numberStylesSecondary;

	/// <summary>
	/// Justification names keep their leading backslash, so a name passed to ParseJustification
	/// must include it to match.
	/// </summary>
	private static readonly EnumNameMap justifications;

	/// <summary>
	/// Editor-type codes are 0 to 5 and 7; 6 has no entry.
	/// </summary>
	private static readonly EnumNameMap editorTypes;

	/// <summary>
	/// The runtime runs a static constructor once per type before first access, so every table is
	/// filled before any Parse or Format call reads it.
	/// </summary>
	static EnumNameTables()
	{
		EnumNameTables.footnoteLocations = new EnumNameMap();
		EnumNameTables.footnoteLocationsSecondary = new EnumNameMap();
		EnumNameTables.numberingRules = new EnumNameMap();
		EnumNameTables.numberingRulesSecondary = new EnumNameMap();
		EnumNameTables.numberStyles = new EnumNameMap();
		EnumNameTables.numberStylesSecondary = new EnumNameMap();
		EnumNameTables.justifications = new EnumNameMap();
		EnumNameTables.editorTypes = new EnumNameMap();
		EnumNameTables.footnoteLocations.Add("DocEnd", 0);
		EnumNameTables.footnoteLocations.Add("SectionEnd", 3);
		EnumNameTables.footnoteLocations.Add("PageEnd", 2);
		EnumNameTables.footnoteLocations.Add("BeneathText", 1);
		EnumNameTables.footnoteLocationsSecondary.Add("DocEnd", 0);
		EnumNameTables.footnoteLocationsSecondary.Add("SectionEnd", 3);
		EnumNameTables.footnoteLocationsSecondary.Add("PageEnd", 2);
		EnumNameTables.footnoteLocationsSecondary.Add("BeneathText", 1);
		EnumNameTables.numberingRules.Add("Continuous", 2);
		EnumNameTables.numberingRules.Add("SectionRestart", 1);
		EnumNameTables.numberingRules.Add("PageRestart", 0);
		EnumNameTables.numberingRulesSecondary.Add("Continuous", 1);
		EnumNameTables.numberingRulesSecondary.Add("PageRestart", 0);
		EnumNameTables.numberStyles.Add("RomanLowerCase", 0);
		EnumNameTables.numberStyles.Add("RomanUpperCase", 1);
		EnumNameTables.numberStyles.Add("ArabicNumeral", 2);
		EnumNameTables.numberStyles.Add("Xe", 3);
		EnumNameTables.numberStyles.Add("XeLowerCase", 4);
		EnumNameTables.numberStyles.Add("Long", 9);
		EnumNameTables.numberStyles.Add("Ordinal", 25);
		EnumNameTables.numberStyles.Add("OrdinalText", 18);
		EnumNameTables.numberStyles.Add("CardText", 10);
		EnumNameTables.numberStyles.Add("DollarText", 11);
		EnumNameTables.numberStyles.Add("Hex", 16);
		EnumNameTables.numberStyles.Add("CharForm", 17);
		EnumNameTables.numberStyles.Add("PageNum", 14);
		EnumNameTables.numberStyles.Add("KanjiNoAikyo", 24);
		EnumNameTables.numberStyles.Add("JapaneseDigit", 26);
		EnumNameTables.numberStyles.Add("AiueoHiragana", 27);
		EnumNameTables.numberStyles.Add("Iroha", 28);
		EnumNameTables.numberStyles.Add("IrohaHiragana", 29);
		EnumNameTables.numberStyles.Add("DiacriticArabic", 30);
		EnumNameTables.numberStyles.Add("SimpleHangul", 31);
		EnumNameTables.numberStyles.Add("ChosungHangul", 32);
		EnumNameTables.numberStylesSecondary.Add("RomanLowerCase", 0);
		EnumNameTables.numberStylesSecondary.Add("RomanUpperCase", 1);
		EnumNameTables.numberStylesSecondary.Add("ArabicNumeral", 2);
		EnumNameTables.numberStylesSecondary.Add("Xe", 3);
		EnumNameTables.numberStylesSecondary.Add("XeLowerCase", 4);
		EnumNameTables.numberStylesSecondary.Add("Long", 9);
		EnumNameTables.numberStylesSecondary.Add("Ordinal", 25);
		EnumNameTables.numberStylesSecondary.Add("OrdinalText", 18);
		EnumNameTables.numberStylesSecondary.Add("CardText", 10);
		EnumNameTables.numberStylesSecondary.Add("DollarText", 11);
		EnumNameTables.numberStylesSecondary.Add("Hex", 16);
		EnumNameTables.numberStylesSecondary.Add("CharForm", 17);
		EnumNameTables.numberStylesSecondary.Add("PageNum", 14);
		EnumNameTables.numberStylesSecondary.Add("KanjiNoAikyo", 24);
		EnumNameTables.numberStylesSecondary.Add("JapaneseDigit", 26);
		EnumNameTables.numberStylesSecondary.Add("AiueoHiragana", 27);
		EnumNameTables.numberStylesSecondary.Add("Iroha", 28);
		EnumNameTables.numberStylesSecondary.Add("IrohaHiragana", 29);
		EnumNameTables.numberStylesSecondary.Add("DiacriticArabic", 30);
		EnumNameTables.numberStylesSecondary.Add("SimpleHangul", 31);
		EnumNameTables.numberStylesSecondary.Add("ChosungHangul", 32);
		EnumNameTables.justifications.Add("\\jexpand", 0);
		EnumNameTables.justifications.Add("\\jcompress", 1);
		EnumNameTables.editorTypes.Add("", 0);
		EnumNameTables.editorTypes.Add("feff", 1);
		EnumNameTables.editorTypes.Add("fdff", 2);
		EnumNameTables.editorTypes.Add("faff", 3);
		EnumNameTables.editorTypes.Add("fbff", 4);
		EnumNameTables.editorTypes.Add("ffff", 5);
		EnumNameTables.editorTypes.Add("fcff", 7);
	}

	internal static int ParseFootnoteLocation(string name)
	{
		return EnumNameTables.footnoteLocations.GetValue(name);
	}

	/// <summary>
	/// A null argument returns null without touching the table. Any other argument is unboxed as
	/// FootnoteLocation, so a boxed value of an unrelated type such as a string throws
	/// InvalidCastException before the lookup.
	/// </summary>
	internal static string FormatFootnoteLocation(object value)
	{
		if (value != null)
		{
			return EnumNameTables.footnoteLocations.GetName((int)((FootnoteLocation)value));
		}
		return null;
	}

	internal static int ParseFootnoteLocationSecondary(string name)
	{
		return EnumNameTables.footnoteLocationsSecondary.GetValue(name);
	}

	internal static string FormatFootnoteLocationSecondary(object value)
	{
		if (value != null)
		{
			return EnumNameTables.footnoteLocationsSecondary.GetName((int)((FootnoteLocation)value));
		}
		return null;
	}

	internal static int ParseNumberingRule(string name)
	{
		return EnumNameTables.numberingRules.GetValue(name);
	}

	internal static string FormatNumberingRule(object value)
	{
		if (value != null)
		{
			return EnumNameTables.numberingRules.GetName((int)((FootnoteNumberingRule)value));
		}
		return null;
	}

	internal static int ParseNumberingRuleSecondary(string name)
	{
		return EnumNameTables.numberingRulesSecondary.GetValue(name);
	}

	/// <summary>
	/// This uses the secondary rule table, so the same enum value can yield a different name than
	/// FormatNumberingRule does; see the example at the numbering-rule fields.
	/// </summary>
	internal static string FormatNumberingRuleSecondary(object value)
	{
		if (value != null)
		{
			return EnumNameTables.numberingRulesSecondary.GetName((int)((FootnoteNumberingRule)value));
		}
		return null;
	}

	internal static int ParseNumberStyle(string name)
	{
		return EnumNameTables.numberStyles.GetValue(name);
	}

	internal static string FormatNumberStyle(object value)
	{
		if (value != null)
		{
			return EnumNameTables.numberStyles.GetName((int)((NumberStyle)value));
		}
		return null;
	}

	internal static int ParseNumberStyleSecondary(string name)
	{
		return EnumNameTables.numberStylesSecondary.GetValue(name);
	}

	internal static string FormatNumberStyleSecondary(object value)
	{
		if (value != null)
		{
			return EnumNameTables.numberStylesSecondary.GetName((int)((NumberStyle)value));
		}
		return null;
	}

	internal static int ParseJustification(string name)
	{
		return EnumNameTables.justifications.GetValue(name);
	}

	/// <summary>
	/// Unlike the formatters that take object, this one takes the enum directly, so there is no
	/// null case and the int value is looked up as it is.
	/// </summary>
	internal static string FormatJustification(JustificationOption justification)
	{
		return EnumNameTables.justifications.GetName((int)justification);
	}

	internal static int ParseEditorType(string name)
	{
		return EnumNameTables.editorTypes.GetValue(name);
	}

	internal static string FormatEditorType(EditorType editorType)
	{
		return EnumNameTables.editorTypes.GetName((int)editorType);
	}
}
