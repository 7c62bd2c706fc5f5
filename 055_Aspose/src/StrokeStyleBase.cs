/// <summary>
/// Abstract border line whose constructor wraps a non-null style node in a FormatContext, while
/// CreateContext does so only for nodes that Accepts allows.
/// </summary>
internal abstract class StrokeStyleBase : BorderLine
{
	protected abstract bool Accepts(StyleNode node);

	protected StrokeStyleBase(string name, bool flag, StyleNode node)
		: base(name, flag, (node != null) ? new FormatContext(node) : null)
	{
	}

	private FormatContext CreateContext(StyleNode node)
	{
		if (!Accepts(node))
		{
			return null;
		}
		return new FormatContext(node);
	}
}
