/// <summary>
/// Builds a DocumentLayout from a document and a string lookup.
/// </summary>
internal interface IDocumentLayoutBuilder
{
	[AbstractMarker(true)]
	DocumentLayout Build(Aspose.Words.Document document, IStringLookup lookup);
}
