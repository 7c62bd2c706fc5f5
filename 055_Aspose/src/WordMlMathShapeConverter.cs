/*
 * Math-to-shape conversion for WordML output; it differs from the DOC variant only by passing true
 * to smethod_3.
 */
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Math;

internal sealed class WordMlMathShapeConverter : OfficeMathShapeConverterBase
{
	internal WordMlMathShapeConverter(Document document)
		: base(document, SaveFormat.WordML)
	{
	}

	protected override void ApplyMathAttribute(OfficeMath officeMath, Shape shape)
	{
		shape.SetShapeAttr(780, OfficeMathShapeConverterBase.smethod_3(officeMath, true));
	}
}
