/// <summary>
/// A string style node that keeps its raw value for GetValue and writes it in single quotes after
/// CssEscaper.smethod_1 processes it.
/// </summary>
internal sealed class QuotedValueToken : StyleNode
{
	// Fields
	private readonly string value;

	// Constructors
	internal QuotedValueToken(string value) : base(NodeType2.String, value)
	{
		this.value = value;
	}

	// Methods
	internal override void AppendTo(System.Text.StringBuilder builder)
	{
		builder.AppendFormat("'{0}'", CssEscaper.smethod_1(this.value));
	}

	internal string GetValue()
	{
		return this.value;
	}
}
