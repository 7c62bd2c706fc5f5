/// <summary>
/// A "border-collapse" style property that accepts a node when node.method_0 is true for
/// class2375_85 or for class2375_86.
/// </summary>
internal sealed class BorderCollapseProperty : StrokeStyleBase
{
	internal BorderCollapseProperty() : base("border-collapse", true, StyleNode.class2375_86)
	{
	}

	protected override bool Accepts(StyleNode node)
	{
		if (!node.method_0(StyleNode.class2375_85))
		{
			return node.method_0(StyleNode.class2375_86);
		}
		return true;
	}
}
