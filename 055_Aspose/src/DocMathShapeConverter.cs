/*
 * Math-to-shape conversion for DOC output: each created shape gets attribute 780 set from
 * smethod_3 with false.
 */
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Math;

internal sealed class DocMathShapeConverter : OfficeMathShapeConverterBase
{
	internal DocMathShapeConverter(Document document)
		: base(document, SaveFormat.Doc)
	{
	}

	protected override void ApplyMathAttribute(OfficeMath officeMath, Shape shape)
	{
		shape.SetShapeAttr(780, OfficeMathShapeConverterBase.smethod_3(officeMath, false));
	}
}
