/*
 * Maps font style names to EmbeddedFontStyle values in a static table. The table is filled through
 * method_0 when the type is first used. English, Finnish and Dutch words are all added.
 * Bold-italic appears both joined and with a space, for example "bolditalic" and "bold italic".
 */
using Aspose.Words.Fonts;

internal sealed class FontStyleNameTable
{
	public FontStyleNameTable()
	{
	}

	/// <summary>
	/// Fills the shared table once, in the order English, Finnish, then Dutch. All sixteen keys are
	/// distinct and lower case.
	/// </summary>
	static FontStyleNameTable()
	{
		FontStyleNameTable.styleNames = new ChartFormat();
		FontStyleNameTable.AddEnglishNames();
		FontStyleNameTable.AddFinnishNames();
		FontStyleNameTable.AddDutchNames();
	}

	private static void AddFinnishNames()
	{
		FontStyleNameTable.styleNames.method_0("normaali", EmbeddedFontStyle.Regular);
		// Finnish has two Regular spellings, so "normaali" and "säännöllinen" both map to Regular.
		FontStyleNameTable.styleNames.method_0("säännöllinen", EmbeddedFontStyle.Regular);
		FontStyleNameTable.styleNames.method_0("lihavoitu", EmbeddedFontStyle.Bold);
		FontStyleNameTable.styleNames.method_0("kursivoitu", EmbeddedFontStyle.Italic);
		FontStyleNameTable.styleNames.method_0("lihavoitukursivoitu", EmbeddedFontStyle.BoldItalic);
		FontStyleNameTable.styleNames.method_0("lihavoitu kursivoitu", EmbeddedFontStyle.BoldItalic);
	}

	private static void AddDutchNames()
	{
		FontStyleNameTable.styleNames.method_0("standaard", EmbeddedFontStyle.Regular);
		FontStyleNameTable.styleNames.method_0("gedurfd", EmbeddedFontStyle.Bold);
		FontStyleNameTable.styleNames.method_0("italiek", EmbeddedFontStyle.Italic);
		FontStyleNameTable.styleNames.method_0("gedurfd italiek", EmbeddedFontStyle.BoldItalic);
	}

	private static void AddEnglishNames()
	{
		FontStyleNameTable.styleNames.method_0("normal", EmbeddedFontStyle.Regular);
		FontStyleNameTable.styleNames.method_0("regular", EmbeddedFontStyle.Regular);
		FontStyleNameTable.styleNames.method_0("bold", EmbeddedFontStyle.Bold);
		FontStyleNameTable.styleNames.method_0("italic", EmbeddedFontStyle.Italic);
		FontStyleNameTable.styleNames.method_0("bolditalic", EmbeddedFontStyle.BoldItalic);
		FontStyleNameTable.styleNames.method_0("bold italic", EmbeddedFontStyle.BoldItalic);
	}

	private static readonly ChartFormat styleNames;
}
