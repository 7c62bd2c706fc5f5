/// <summary>
/// ParseOptions built from a data source, or from a context and a stage.
/// </summary>
internal sealed class DirectProvider
	: ParseOptions
{
	internal DirectProvider(
		DataSource seq)
		: base(seq)
	{
	}

	public DirectProvider(SourceContext class5051_1, Stage class5034_1) : base(class5051_1, class5034_1) {
    }
}
