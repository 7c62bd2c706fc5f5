/// <summary>
/// Turns text into a KeyParameter using a new ScriptParser for each call. The string constructors
/// convert the text to a char array and forward it to the char[] overloads. Parse sets up the
/// parser with ScriptTables.smethod_0 applied to the stored chars, together with byte_0 and int_0,
/// and then casts vmethod_5's result.
/// </summary>
internal sealed class PrimaryScriptConverter : ScriptConverterBase
{
	[System.Obsolete("Use version taking 'char[]' instead")]
	public PrimaryScriptConverter(string text, byte[] data, int count) : this(text.ToCharArray(), data, count)
	{
	}

	[System.Obsolete("Use version taking 'char[]' instead")]
	public PrimaryScriptConverter(string text, ParseOptions options) : this(text.ToCharArray(), options)
	{
	}

	public PrimaryScriptConverter(char[] chars, byte[] data, int count) : base(chars, data, count)
	{
	}

	public PrimaryScriptConverter(char[] chars, ParseOptions options) : base(chars, options)
	{
	}

	internal override KeyParameter Parse(string text)
	{
		ScriptParser obj = new ScriptParser();
		obj.vmethod_0(ScriptTables.smethod_0(char_0), byte_0, int_0);
		return (KeyParameter)obj.vmethod_5(text, ScriptRegistry.class2339_0.method_4(text));
	}
}
