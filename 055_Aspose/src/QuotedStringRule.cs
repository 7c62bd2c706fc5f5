/*
 * Builds a String token from a match of TokenPatterns.string_8, keeping the raw match text and a
 * value with its delimiters removed and escapes handled by CssEscaper.smethod_4.
 */
using System.Text.RegularExpressions;

internal sealed class QuotedStringRule : TokenRuleBase
{
	// Constructors
	internal QuotedStringRule() : base(TokenKind2.String, TokenPatterns.string_8)
	{
	}

	// Methods
	protected override Token CreateToken(Match match)
	{
		string text = match.Value;
		if (text.Length >= 0)
		{
			// The first and last characters are dropped, so the match "'ab'" gives "ab".
			text = text.Substring(1, checked(text.Length - 2));
		}
		text = CssEscaper.smethod_4(text, true);
		return new StringToken(match.Value, text, this.method_0());
	}
}
