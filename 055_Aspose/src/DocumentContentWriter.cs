/*
 * Adapts an Aspose.Words document to the untyped IContentOperations contract: each operation casts
 * its object arguments to Node, Shape or Document and delegates to helpers such as NodeComparer,
 * NodeContentCopier, NodeContentMover and ChartSeriesHelper. Text, HTML and whole documents are
 * written through a DocumentBuilder moved to the start node, after which the start/end relation is
 * reset with NodeImportOption.None. Image operations treat the start node as a Shape, replace its
 * picture and optionally rescale it. Charts follow a call protocol over shared fields:
 * PrepareChart stores the shape, its series and per-series options, data points are then loaded
 * per series index, and either the load or the failure method finishes and clears that state.
 */
using System;
using System.Drawing;
using System.IO;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Drawing.Charts;

/// <summary>
/// Реализует <see cref="IContentOperations"/>.
/// </summary>
/// 
/// <seealso cref="DocumentSession"/>
//--########################################################################
internal sealed class DocumentContentWriter : IContentOperations
{
	//--########################################################################

	/// <summary>
	/// Конструктор.
	/// </summary>
	/// 
	/// <param name="document">
	/// Объект, представляющий документ. Не может быть <c>null</c>.
	/// </param>
	/// 
	/// <param name="session">
	/// Из этого объекта извлекается основной строитель документов, а также новые строители.
	/// Не может быть <c>null</c>.
	/// </param>
	internal DocumentContentWriter(Document document, DocumentSession session)
	{
		// The main builder is bound to the document given here; GetBuilder reuses it only for
		// nodes whose Document is this same object.
		mainBuilder = new DocumentBuilder(document);
		this.session = session;
	}
	//--*********************************************************************

	bool IContentOperations.IsAncestorNodeNeeded(object startNode, object endNode)
	{
		// The casts throw InvalidCastException if the arguments are not Aspose nodes.
		return NodeComparer.IsAncestorNeeded((Node) startNode, (Node) endNode);
	}
	//--*********************************************************************

	string IContentOperations.GetErrorOfNodesRelation(object startNode, object endNode)
	{
		// A null result means the pair is acceptable; every relation except Incompatible passes.
		if (NodeComparer.GetRelation((Node) startNode, (Node) endNode)!=NodeRelation.Incompatible)
			return null;
		return "Can not copy or remove document contents between different stories or cells of different tables.";
	}
	//--*********************************************************************

	void IContentOperations.CopyContentOfImportanceFromNodeToNode(object startNode, object endNode,
		System.Collections.IDictionary variables, object extra)
	{
		// The extra argument is not used; variables and the session are handed to the copier.
		NodeContentCopier.CopyContent((Node) startNode, (Node) endNode, variables, session);
	}
	//--*********************************************************************

	void IContentOperations.InsertHtmlTextToWordsDocumentNodeInOuterCollectionOfCompositeOperation(object startNode,
		object endNode, string text, bool isHtml)
	{
		Node node = (Node) startNode;
		Node node2 = (Node) endNode;
		DocumentBuilder documentBuilder = this.GetBuilder(node);
		// The builder must be positioned at the start node before writing, because the text is
		// inserted at the builder's current position.
		documentBuilder.MoveTo(node);

		if (isHtml)
		{
			// The true argument makes the inserted HTML take the builder's current formatting.
			documentBuilder.InsertHtml(text, true);
		}
		else
		{
			documentBuilder.Write(text);
		}
		// After the insert the start/end relation is reset with None; the helper's return value is
		// discarded here.
		NodeContentMover.ChangeRelation(node, node2, NodeImportOption.None);
	}
	//--*********************************************************************

	private DocumentBuilder GetBuilder(Node node)
	{
		DocumentBase document=node.Document;

		// Reference comparison: only nodes of the document given to the constructor use the main
		// builder, any other node gets a new builder from the session on each call.
		if (document==mainBuilder.Document)
			return mainBuilder;

		return session.CreateDocumentBuilder();
	}
	//--*********************************************************************

	void IContentOperations.SetBytesOfImageOnWordsDocumentNodeInOuterCollectionOfCompositeOperation(object startNode, object endNode,
		ImageFitMode fitMode, byte[] imageBytes)
	{
		var shape = GetShape(startNode, endNode);
		var imageData = shape.ImageData;

		// The end node plays no part in image operations; only the start shape is changed.
		imageData.ImageBytes = imageBytes;

		FitImage(shape, fitMode);
	}
	//--*********************************************************************

	[AbstractMarker(true)]
	void IContentOperations.SetStreamOfImageOnWordsDocumentNodeInOuterCollectionOfCompositeOperation(object startNode,
		object endNode, ImageFitMode fitMode, Stream imageStream)
	{
		var shape = GetShape(startNode, endNode);
		var imageData = shape.ImageData;

		if (imageStream!=null)
		{
			// The stream is disposed here, so the caller gives up ownership of it once it is
			// passed in.
			using (imageStream)
			{
				imageData.SetImage(StreamImageReader.ReadImageStream(imageStream));
			}
		}
		else
		{
			// The cast selects the Stream overload of SetImage for the null case.
			imageData.SetImage((Stream) null);
		}

		FitImage(shape, fitMode);
	}
	//--*********************************************************************

	void IContentOperations.SetObjectOfImageOnWordsDocumentNodeInOuterCollectionOfCompositeOperation(object startNode, object endNode,
		ImageFitMode fitMode, Image image)
	{
		var shape=GetShape(startNode, endNode);
		var imageData = shape.ImageData;

		imageData.SetImage(image);

		FitImage(shape, fitMode);
	}
	//--*********************************************************************

	void IContentOperations.SetImageFromFilePathOnWordsDocumentNodeInOuterCollectionOfCompositeOperation(object startNode,
		object endNode, ImageFitMode fitMode, string path)
	{
		var shape = GetShape(startNode, endNode);
		var imageData = shape.ImageData;

		imageData.SetImage(path);

		FitImage(shape, fitMode);
	}
	//--*********************************************************************

	private static Shape GetShape(object startNode, object endNode)
	{
		Node node = (Node) startNode;
		// The end node is ignored; the cast throws if the start node is not a Shape.
		return (Shape) node;
	}
	//--*********************************************************************

	private static void FitImage(Shape shape,
		ImageFitMode fitMode)
	{
		// With None, or when the shape holds no image, the shape size is left as it is.
		if (fitMode!=ImageFitMode.None)
		{
			var imageData = shape.ImageData;

			if (imageData.HasImage)
			{
				var imageSize = imageData.ImageSize;

				switch (fitMode)
				{
					default:
						// Any enum value not handled below ends in an exception rather than a
						// silent no-op.
						throw new InvalidOperationException();

					case ImageFitMode.FixedWidth:
						// Ширина фиксирована, установить высоту пропорционально:
						shape.Height=(shape.Width/imageSize.WidthPoints)*imageSize.HeightPoints;
						break;

					case ImageFitMode.FixedHeight:
						// Высота фиксирована, установить ширину пропорционально:
						shape.Width=(shape.Height/imageSize.HeightPoints)*imageSize.WidthPoints;
						break;

					case ImageFitMode.FixedSize:
						// Обе размерности фиксированы, привести изображение к правильным пропорциям:
						shape.FitToImageProportions(imageSize.WidthPoints, imageSize.HeightPoints);
						break;
				}
			}
		}
	}
	//--*********************************************************************

	void IContentOperations.PrepareChart(object startNode, object endNode, ChartDataOption[] loadingBehaviors)
	{
		// This state stays set until the load or failure method clears it, so PrepareChart must be
		// called first and only one chart can be in progress per instance.
		chartShape = GetShape(startNode, endNode);
		chartSeries = ChartSeriesHelper.GetSeries(chartShape);
		chartDataOptions = loadingBehaviors;

		// The options array is read in parallel with the series array, one option per series
		// index.
		ChartSeriesHelper.PrepareSeries(chartSeries, chartDataOptions);
	}
	//--*********************************************************************

	void IContentOperations.LoadDataPointsFromEnumerableToChartSeriesBetweenIndexes(int seriesIndex, object tree,
		object idName, object idNameSequence)
	{
		// The same index selects both the series and its option; an index outside the prepared
		// arrays throws, and calling before PrepareChart dereferences null.
		ChartSeriesHelper.LoadDataPoints(chartSeries[seriesIndex], chartDataOptions[seriesIndex], tree, idName, idNameSequence);
	}
	//--*********************************************************************

	void IContentOperations.LoadChartOntoWordsDocumentNodeInOuterCollectionOfCompositeOperation()
	{
		// Series are completed before the session is told the chart is loaded, and the state is
		// cleared only afterwards.
		ChartSeriesHelper.CompleteSeries(chartSeries, chartDataOptions);
		session.OnChartLoaded(chartShape);

		ResetChartState();
	}
	//--*********************************************************************

	void IContentOperations.ThrowExceptionDuringPreparationOfNodeInOuterCollectionOfCompositeOperation()
	{
		// The session is notified while the shape is still in the document, then the shape is
		// removed from its parent.
		session.OnShapeRemoving(chartShape);
		chartShape.Remove();

		ResetChartState();
	}
	//--*********************************************************************

	private void ResetChartState()
	{
		// Clearing the fields keeps a finished or failed chart from being reused by later
		// data-point calls.
		chartShape=null;
		chartSeries=null;
		chartDataOptions=null;
	}
	//--*********************************************************************

	object IContentOperations.ChangeKindOfWordsDocumentNodeRelationInOuterCollectionOfCompositeOperation(
		object startNode, object endNode, NodeImportOption importOption)
	{
		// Unlike the other relation calls, the helper's result is returned to the caller.
		return NodeContentMover.ChangeRelation((Node) startNode, (Node) endNode, importOption);
	}
	//--*********************************************************************

	void IContentOperations.ResetKindOfWordsDocumentNodeRelationOnCompositeOperation(
		object startNode, object endNode, object extra)
	{
		// The extra argument is not used; the relation always returns to None.
		NodeContentMover.ChangeRelation((Node) startNode, (Node) endNode, NodeImportOption.None);
	}
	//--*********************************************************************

	void IContentOperations.UpdateFieldsOfOuterCollectionOfCompositeOperation()
	{
		session.UpdateFields();
	}
	//--*********************************************************************

	void IContentOperations.InsertDocumentWithPlaceholdersWithFormattingWorkaroundFromByteArrayToWordsDocumentNodeInOuterCollectionOfCompositeOperation(
		object startNode, object endNode, byte[] documentBytes)
	{
		ArgumentChecker.CheckNotNull(documentBytes, "documentBytes");
		// The MemoryStream is disposed by InsertDocumentFromStream after loading.
		this.InsertDocumentFromStream(startNode, endNode, new MemoryStream(documentBytes));
	}
	//--*********************************************************************

	[AbstractMarker(true)]
	void IContentOperations.InsertDocumentWithPlaceholdersWithFormattingWorkaroundFromStreamToWordsDocumentNodeInOuterCollectionOfCompositeOperation(
		object startNode, object endNode, Stream documentStream)
	{
		ArgumentChecker.CheckNotNull(documentStream, "documentStream");
		this.InsertDocumentFromStream(startNode, endNode, documentStream);
	}
	//--*********************************************************************

	private void InsertDocumentFromStream(object startNode, object endNode, Stream documentStream)
	{
		Document word;

		// The stream is disposed even if loading throws, so any stream passed here is consumed.
		using (documentStream)
		{
			// The document is fully loaded before the stream is closed, so later insertion does
			// not need the stream.
			word = new Document(documentStream);
		}

		this.InsertDocument(startNode, endNode, word);
	}
	//--*********************************************************************

	void IContentOperations.InsertDocumentWithPlaceholdersWithFormattingWorkaroundFromWordsDocumentObjectToWordsDocumentNodeInOuterCollectionOfCompositeOperation(object startNode,
		object endNode, object document)
	{
		ArgumentChecker.CheckNotNull(document, "document");
		InsertDocument(startNode, endNode, (Document) document);
	}
	//--*********************************************************************

	void IContentOperations.InsertDocumentWithPlaceholdersWithFormattingWorkaroundFromByFileUriToWordsDocumentNodeInOuterCollectionOfCompositeOperation(object startNode,
		object endNode, string documentUri)
	{
		ArgumentChecker.CheckNotNullOrEmpty(documentUri, "documentUri");
		// The string overload of the Document constructor loads from the given path.
		InsertDocument(startNode, endNode, new Document(documentUri));
	}
	//--*********************************************************************

	private void InsertDocument(object startNode, object endNode, Document document)
	{
		Node node = (Node) startNode;
		Node node2 = (Node) endNode;
		DocumentBuilder documentBuilder = this.GetBuilder(node);

		documentBuilder.MoveTo(node);

		// UseDestinationStyles makes inserted content use the target document's style definitions
		// where style names clash.
		documentBuilder.InsertDocument(document, ImportFormatMode.UseDestinationStyles);
		NodeContentMover.ChangeRelation(node, node2, NodeImportOption.None);
	}
	//--*********************************************************************

	IContentReplacementEngine IContentOperations.GetContentReplacementEngine()
	{
		// No replacement engine is provided by this implementation.
		return null;
	}
	//--*********************************************************************

	Type IContentOperations.GetDocumentType()
	{
		return typeof (Document);
	}
	//--*********************************************************************

	private readonly DocumentBuilder mainBuilder;
	private readonly DocumentSession session;

	/// <summary>
	/// The three chart fields are meaningful only between PrepareChart and the load or failure call
	/// that resets them.
	/// </summary>
	private Shape chartShape;

	private ChartSeries[] chartSeries;

	private ChartDataOption[] chartDataOptions;
}
//####################################################################
