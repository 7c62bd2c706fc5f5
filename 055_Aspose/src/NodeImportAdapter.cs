/// <summary>
/// Wraps a NodeImporter behind the INodeImportStep interface. A single importer is built from the
/// source document, the destination document and a format mode. Import then hands the source node,
/// the children flag and the clone context to that importer.
/// </summary>
internal sealed class NodeImportAdapter : INodeImportStep
{
	private readonly Aspose.Words.NodeImporter nodeImporter;

	/// <summary>
	/// When no format mode is given, KeepSourceFormatting is used.
	/// </summary>
	internal NodeImportAdapter(Aspose.Words.DocumentBase sourceDocument, Aspose.Words.DocumentBase destinationDocument) : this(sourceDocument, destinationDocument, Aspose.Words.ImportFormatMode.KeepSourceFormatting)
	{
	}

	internal NodeImportAdapter(Aspose.Words.DocumentBase sourceDocument, Aspose.Words.DocumentBase destinationDocument, Aspose.Words.ImportFormatMode importFormatMode)
	{
		this.nodeImporter = new Aspose.Words.NodeImporter(sourceDocument, destinationDocument, importFormatMode);
	}

	Aspose.Words.Node INodeImportStep.Import(Aspose.Words.Node parentNode, Aspose.Words.Node sourceNode, bool isImportChildren, ICloneContext cloneContext)
	{
		return this.nodeImporter.ImportNode(sourceNode, isImportChildren, cloneContext);
	}
}
