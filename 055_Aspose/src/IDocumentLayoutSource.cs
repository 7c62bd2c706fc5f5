/// <summary>
/// Exposes a document layout together with a NodeRange.
/// </summary>
internal interface IDocumentLayoutSource
{
	[AbstractMarker(true)]
	DocumentLayout GetLayout();

	NodeRange GetRange();
}
