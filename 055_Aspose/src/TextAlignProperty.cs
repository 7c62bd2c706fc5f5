/// <summary>
/// Defines the text-align property from a name, true and StyleNode.class2375_50, and accepts a node
/// only if method_0 holds for one of class2375_43 to class2375_46.
/// </summary>
internal sealed class TextAlignProperty : StrokeStyleBase
{
	// Constructors
	internal TextAlignProperty() : base("text-align", true, StyleNode.class2375_50)
	{
	}

	// Methods
	protected override bool Accepts(StyleNode node)
	{
		return node.method_0(StyleNode.class2375_43) || node.method_0(StyleNode.class2375_44) || node.method_0(StyleNode.class2375_45) || node.method_0(StyleNode.class2375_46);
	}
}
