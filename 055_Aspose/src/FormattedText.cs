/*
 * Stores a number-format code together with a cleaned-up copy derived from it, plus a flag saying
 * whether formatting applies. SetFormatCode writes both strings together, so the normalized code
 * always follows the last code set.
 */
using System;

internal sealed class FormattedText
{
	private string formatCode;

	private string normalizedFormatCode;

	private bool applyFormat = true;

	public FormattedText ()
	{
	}

	internal static string NormalizeFormatCode (string code)
	{
		string result;
		// Codes without text are returned unchanged.
		if (!CharacterClassifier.HasText (code))
		{
			result = code;
		}
		else if (CharacterClassifier.EqualsIgnoreCase (code, "general") || CharacterClassifier.EqualsIgnoreCase (code, "standard") || CharacterClassifier.EqualsIgnoreCase (code, "standaard"))
		{
			result = "general";
		}
		else
		{
			// Bracketed colour names, "[Color n]" and "[#n]" sections are removed entirely.
			code = System.Text.RegularExpressions.Regex.Replace (code, "\\[([Bb]lack|[Ww]hite|[Rr]ed|[Gg]reen|[Bb]lue|[Yy]ellow|[Mm]agenta|[Cc]yan)\\]", System.String.Empty);
			code = System.Text.RegularExpressions.Regex.Replace (code, "\\[([Cc]olor \\d+)\\]", System.String.Empty);
			code = System.Text.RegularExpressions.Regex.Replace (code, "\\[(\\#\\d+)\\]", System.String.Empty);
			// A currency tag keeps only the one character after "$", e.g. "[$X-409]" becomes "X".
			code = System.Text.RegularExpressions.Regex.Replace (code, "\\[\\$(\\S{1})-\\d+\\]", "$1");
			code = code.Replace ('?', '#');
			// Each "*" or "_" is dropped along with the character after it, e.g. "0_)" becomes
			// "0".
			code = System.Text.RegularExpressions.Regex.Replace (code, "\\*.", System.String.Empty);
			result = System.Text.RegularExpressions.Regex.Replace (code, "_.", System.String.Empty);
		}
		return result;
	}

	internal static bool IsGeneralFormat (string code)
	{
		// A code without text counts as general, as does "general" in any letter case.
		return !CharacterClassifier.HasText (code) || CharacterClassifier.EqualsIgnoreCase (code, "general");
	}

	internal FormattedText Clone ()
	{
		return (FormattedText)base.MemberwiseClone ();
	}

	internal string GetNormalizedFormatCode ()
	{
		return this.normalizedFormatCode;
	}

	internal void SetFormatCode (string code)
	{
		this.formatCode = code;
		this.normalizedFormatCode = FormattedText.NormalizeFormatCode (code);
	}

	internal bool GetApplyFormat ()
	{
		return this.applyFormat;
	}

	internal void SetApplyFormat (bool value)
	{
		this.applyFormat = value;
	}

	internal string GetFormatCode ()
	{
		return this.formatCode;
	}
}
