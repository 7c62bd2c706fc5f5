/*
 * Fraction math element: it reports the kind Fraction, accepts only numerator or denominator
 * children, and stores its fraction type under key 15460.
 */
using Aspose.Words;
using Aspose.Words.Math;

internal sealed class FractionElement : MathNodeFilterBase
{
	internal override bool vmethod_16(Node node)
	{
		// It returns true only for OfficeMath nodes whose method_48().vmethod_17() is Numerator or
		// Denominator. Any other node gives false.
		if (node.NodeType == NodeType.OfficeMath)
		{
			ElementKind kind = ((OfficeMath)(object)node).method_48().vmethod_17();
			if (kind == ElementKind.Numerator || kind == ElementKind.Denominator)
			{
				return true;
			}
		}
		return false;
	}

	internal override ElementKind vmethod_17()
	{
		return ElementKind.Fraction;
	}

	internal FractionType GetFractionType()
	{
		return (FractionType)method_20(15460);
	}

	internal void SetFractionType(FractionType fractionType)
	{
		// The third argument is false only for FractionType.Bar.
		method_25(15460, fractionType, fractionType != FractionType.Bar);
	}
}
