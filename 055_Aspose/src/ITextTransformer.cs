/// <summary>
/// Transforms one string into another.
/// </summary>
internal interface ITextTransformer
{
	[AbstractMarker(true)]
	string Transform(string value);
}
