/// <summary>
/// Turns text into a KeyParameter in the same way as PrimaryScriptConverter, except that the parser
/// table comes from ScriptTables.smethod_2. Each Parse call creates its own ScriptParser, sets it
/// up from the stored char_0, byte_0 and int_0, and casts vmethod_5's result. The string
/// constructors convert the text and forward it.
/// </summary>
internal sealed class SecondaryScriptConverter : ScriptConverterBase
{
	[System.Obsolete("Use version taking 'char[]' instead")]
	public SecondaryScriptConverter(string text, byte[] data, int count) : this(text.ToCharArray(), data, count)
	{
	}

	[System.Obsolete("Use version taking 'char[]' instead")]
	public SecondaryScriptConverter(string text, ParseOptions options) : this(text.ToCharArray(), options)
	{
	}

	public SecondaryScriptConverter(char[] chars, byte[] data, int count) : base(chars, data, count)
	{
	}

	public SecondaryScriptConverter(char[] chars, ParseOptions options) : base(chars, options)
	{
	}

	internal override KeyParameter Parse(string text)
	{
		ScriptParser obj = new ScriptParser();
		obj.vmethod_0(ScriptTables.smethod_2(char_0), byte_0, int_0);
		return (KeyParameter)obj.vmethod_5(text, ScriptRegistry.class2339_0.method_4(text));
	}
}
