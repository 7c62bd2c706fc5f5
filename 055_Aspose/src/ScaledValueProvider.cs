/// <summary>
/// Measures text with the font metrics of the item's source, scaled by a fixed factor. MeasureStart
/// returns the scaled width. MeasureEnd spreads the extra width over the code points: width 100,
/// scale 1.2 and 5 code points give 4. It returns 0 when HasSpacing is false.
/// </summary>
internal sealed class ScaledValueProvider : IMeasureCalculator
{
	private readonly double scale;
	public ScaledValueProvider(double scale)
	{
		this.scale = scale;
	}
	public double MeasureStart(TextItem textItem)
	{
		string text = textItem.ToString();
		FontMetrics metrics = textItem.GetSource().GetGeometry().GetOrigin();
		double width = metrics.MeasureWidth(text);
		width *= scale;
		return width;
	}
	public double MeasureEnd(TextItem textItem)
	{
		string text = textItem.ToString();
		if (!CharacterClassifier.HasSpacing(text))
		{
			return 0.0;
		}
		FontMetrics metrics = textItem.GetSource().GetGeometry().GetOrigin();
		double width = metrics.MeasureWidth(text);
		int count = CodePointEnumerator.CountCodePoints(text);
		return width * (scale - 1.0) / count;
	}
}
