/// <summary>
/// Splits a string into trimmed tokens at a delimiter, which is a comma unless given. A double
/// quote toggles a quoted mode in which delimiters are kept as text. A backslash escapes the next
/// character, and quotes are dropped unless escaped. position keeps the index where the last token
/// ended, so HasMoreTokens and ReadToken share it across calls.
/// </summary>
internal sealed class DelimitedTextReader
{
	private string text;

	private int position;

	private char delimiter;

	private System.Text.StringBuilder builder = new System.Text.StringBuilder();

	public DelimitedTextReader(string text) : this(text, ',')
	{
	}

	public DelimitedTextReader(string text, char delimiter)
	{
		this.text = text;
		// Starting one before index 0 lets the first read begin at the first character.
		position = -1;
		this.delimiter = delimiter;
	}

	public bool HasMoreTokens()
	{
		return position != text.Length;
	}

	public string ReadToken()
	{
		if (position == text.Length)
		{
			return null;
		}
		int num = position + 1;
		bool inQuotes = false;
		bool escaped = false;
		// The builder is reused, so it is cleared before each token.
		builder.Remove(0, builder.Length);
		while (num != text.Length)
		{
			char c = text[num];
			if (c == '"')
			{
				if (!escaped)
				{
					inQuotes = !inQuotes;
				}
				else
				{
					builder.Append(c);
					escaped = false;
				}
			}
			else
			{
				if (escaped || inQuotes)
				{
					// Inside quotes or after an escape, a '#' that follows '=' gets a backslash
					// added before it.
					if (c == '#' && builder.Length > 0 && builder[builder.Length - 1] == '=')
					{
						builder.Append('\\');
					}
					else if (c == '+' && delimiter != '+')
					{
						builder.Append('\\');
					}
					builder.Append(c);
					escaped = false;
					num++;
					continue;
				}
				if (c == '\\')
				{
					escaped = true;
				}
				else
				{
					if (c == delimiter)
					{
						break;
					}
					builder.Append(c);
				}
			}
			num++;
		}
		// position lands on the delimiter, or on text.Length once the text is used up. For "a,b"
		// the first call stops at 1 and the second at 3, so HasMoreTokens then returns false.
		position = num;
		return builder.ToString().Trim();
	}
}
