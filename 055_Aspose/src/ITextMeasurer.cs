/// <summary>
/// Measures a string to a double value.
/// </summary>
internal interface ITextMeasurer
{
	double MeasureText(string text);
}
