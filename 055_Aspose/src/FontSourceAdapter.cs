/// <summary>
/// Wraps a font source with an on/off flag that starts false and is only stored, and supplies an
/// error sink taken from an optional document holder.
/// </summary>
internal sealed class FontSourceAdapter : IDocumentHolder
{
	private bool enabled;

	private readonly IFontSource fontSource;

	private readonly IDocumentHolder documentHolder;

	/// <summary>
	/// Passes a null holder, so GetLogger uses the fallback sink.
	/// </summary>
	public FontSourceAdapter(IFontSource fontSource)
		: this(fontSource, (IDocumentHolder)null)
	{
	}

	public FontSourceAdapter(IFontSource fontSource, IDocumentHolder documentHolder)
	{
		this.fontSource = fontSource;
		this.documentHolder = documentHolder;
	}

	public bool GetEnabled()
	{
		return this.enabled;
	}

	public void SetEnabled(bool value)
	{
		this.enabled = value;
	}

	public IFontSource GetContext()
	{
		return this.fontSource;
	}

	public IErrorSink GetLogger()
	{
		if (this.documentHolder != null)
		{
			return this.documentHolder.GetLogger();
		}
		// Reached when no holder was given.
		return EmptyResolution.Instance;
	}
}
