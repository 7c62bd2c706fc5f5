/*
 * Math-to-shape conversion for RTF output that turns only the outermost OfficeMath of a nested
 * group into a shape. nestingLevel counts open math nodes. At level one, TryCaptureMath stores a
 * new shape in the method_2 map, and ExitOfficeMath later passes that shape to the visitor.
 */
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Math;

internal sealed class RtfMathShapeConverter : OfficeMathShapeConverterBase
{
	private int nestingLevel;

	internal RtfMathShapeConverter(Document document)
		: base(document, SaveFormat.Rtf)
	{
	}

	internal override VisitorAction EnterOfficeMath(OfficeMath officeMath, OfficeMathVisitor visitor)
	{
		nestingLevel++;
		return base.EnterOfficeMath(officeMath, visitor);
	}

	internal override VisitorAction ExitOfficeMath(OfficeMath officeMath, OfficeMathVisitor visitor)
	{
		// Checked before the decrement, so a value of 1 means the outermost math node is closing.
		if (nestingLevel == 1)
		{
			((Shape)method_2()[officeMath]).Accept(visitor);
		}
		nestingLevel--;
		return base.ExitOfficeMath(officeMath, visitor);
	}

	protected override void OnMathShapeCreated(OfficeMath officeMath, Shape shape)
	{
	}

	protected override bool TryCaptureMath(OfficeMath officeMath, OfficeMathVisitor visitor)
	{
		if (nestingLevel == 1)
		{
			Shape shape = OfficeMathShapeConverterBase.smethod_2(officeMath);
			method_2().Add(officeMath, shape);
			shape.SetShapeAttr(780, string.Empty);
		}
		return false;
	}
}
