/// <summary>
/// Stores a PropertyKind and accepts any node marked class2375_111, 112 or 113. Any other node must
/// be a Number, be marked class2375_8, or be a Variable for InverseTrigonometric, and have
/// vmethod_2() of at least zero.
/// </summary>
internal abstract class FunctionNameStyle : StrokeStyleBase
{
	private readonly PropertyKind kind;

	protected FunctionNameStyle(string name, PropertyKind kind)
		: base(name, false, StyleNode.class2375_111)
	{
		this.kind = kind;
	}

	protected override bool Accepts(StyleNode node)
	{
		if (!node.method_0(StyleNode.class2375_111) && !node.method_0(StyleNode.class2375_112) && !node.method_0(StyleNode.class2375_113))
		{
			return (node.method_3() == NodeType2.Number || node.method_0(StyleNode.class2375_8) || (kind == PropertyKind.InverseTrigonometric && node.method_3() == NodeType2.Variable)) && node.vmethod_2() >= 0d;
		}
		return true;
	}
}
