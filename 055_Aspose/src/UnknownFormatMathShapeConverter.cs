/*
 * Math-to-shape conversion with SaveFormat.Unknown; shape creation adds nothing, and
 * TryCaptureMath returns false, so no math is captured here.
 */
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Math;

internal sealed class UnknownFormatMathShapeConverter : OfficeMathShapeConverterBase
{
	internal UnknownFormatMathShapeConverter(Document document)
		: base(document, SaveFormat.Unknown)
	{
	}

	protected override void OnMathShapeCreated(OfficeMath officeMath, Shape shape)
	{
	}

	protected override bool TryCaptureMath(OfficeMath officeMath, OfficeMathVisitor visitor)
	{
		return false;
	}
}
