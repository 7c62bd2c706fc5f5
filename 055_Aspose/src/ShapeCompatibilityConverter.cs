/*
 * Adjusts a document's shapes to the save format and compatibility options before saving.
 * ConvertDocument must run first for each document: it stores the shape tracker, creates the state
 * tracker used by ConvertLists and VisitDmlShape, builds a fallback map in SkipBackgrounds mode
 * and fixes the background shape. Visitor callbacks then handle each shape: DrawingML shapes are
 * kept, given fallbacks or replaced by them, VML shapes may get DrawingML fallbacks when saving
 * OOXML, and non-DrawingML shapes are normalized. ExecuteConversion applies the order helper and
 * merges linked text box content.
 */
using System.Collections;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Lists;
using Aspose.Words.Saving;

internal sealed partial class ShapeCompatibilityConverter
{
	private readonly SaveContext saveContext;

	private readonly CompatibilityOptions options;

	private readonly DocumentVisitor visitor;

	private ShapeTracker shapeTracker;

	private readonly ShapeOrderHelper orderHelper;

	private readonly ShapeStyleHelper styleHelper;

	private ShapeStateTracker stateTracker;

	/// <summary>
	/// Maps each DrawingML shape replaced during conversion to its fallback, which may be null;
	/// Hashtable.Add throws if one shape is recorded twice.
	/// </summary>
	private readonly Hashtable shapeMap;

	/// <summary>
	/// Assigned only when ConvertDocument runs in SkipBackgrounds mode.
	/// </summary>
	private FallbackShapeMap fallbackShapeMap;

	internal ShapeCompatibilityConverter(SaveContext context, CompatibilityOptions compatibilityOptions, DocumentVisitor documentVisitor)
	{
		saveContext = context;
		options = compatibilityOptions;
		visitor = documentVisitor;
		orderHelper = new ShapeOrderHelper(context);
		styleHelper = new ShapeStyleHelper();
		shapeMap = new Hashtable();
	}

	/// <summary>
	/// The fallback map is built before the background is converted, so candidates are collected
	/// before ConvertBackgroundShape attaches any fallback.
	/// </summary>
	internal void ConvertDocument(DocumentBase document, ShapeTracker tracker)
	{
		shapeTracker = tracker;
		stateTracker = new ShapeStateTracker();
		if (GetCompatibilityMode() == CompatibilityMode.SkipBackgrounds)
		{
			fallbackShapeMap = BuildFallbackShapeMap(document);
		}
		ConvertBackgroundShape(document);
	}

	/// <summary>
	/// Only backgrounds with a fill or image are converted. Every existing background then has fill
	/// forced on, its stroke removed and its flip cleared.
	/// </summary>
	private void ConvertBackgroundShape(DocumentBase document)
	{
		Shape shape = document.BackgroundShape;
		if (shape == null)
		{
			return;
		}
		if (Shape.HasFillOrImage(shape))
		{
			if (IsVmlToDmlCandidate(shape))
			{
				AttachFallback(ShapeHelper.smethod_3(shape), shape);
			}
			else if (IsDmlUnsupportedFormat() || (saveContext.method_13() && GetCompatibilityMode() == CompatibilityMode.None))
			{
				ReplaceBackgroundWithFallback(document);
				// Re-read because the replacement may install a different shape as the document
				// background.
				shape = document.BackgroundShape;
			}
		}
		shape.method_89(1025);
		if (shape.MarkupLanguage == ShapeMarkupLanguage.Dml && ((IShapeFormat)shape.method_147()).imethod_8() != null)
		{
			((IShapeFormat)shape.method_147()).imethod_8().imethod_17(shape);
		}
		shape.Filled = true;
		shape.StrokeWeight = 0.0;
		shape.Stroked = false;
		shape.FlipOrientation = FlipOrientation.None;
	}

	/// <summary>
	/// A DrawingML background is swapped for its existing VML fallback, or for a fallback built by
	/// the factory. A VML background that carries a DrawingML fallback stays in place.
	/// </summary>
	private void ReplaceBackgroundWithFallback(DocumentBase document)
	{
		Shape shape = document.BackgroundShape;
		ShapeBase fallback = shape.method_139();
		if (shape.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			if (fallback != null && fallback.MarkupLanguage == ShapeMarkupLanguage.Vml)
			{
				// Detached first so the fallback node has no parent when it becomes the
				// background.
				fallback.Remove();
				document.method_66((Shape)fallback);
				return;
			}
			ShapeBase createdFallback = ShapeFallbackFactory.smethod_2(shape, saveContext, HasOption(CompatibilityOptions.FallbackBackgroundShape));
			document.method_66((Shape)createdFallback);
		}
		else if (fallback != null && fallback.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			shape.method_113().vmethod_11(790);
		}
	}

	/// <summary>
	/// Needs the stateTracker created by ConvertDocument; calling it earlier throws
	/// NullReferenceException.
	/// </summary>
	internal void ConvertLists(DocumentBase document)
	{
		ConvertListBullets(document.Lists);
		stateTracker.method_1();
	}

	/// <summary>
	/// Same decision as for the background, applied to each list bullet shape from index 0 to
	/// method_19() - 1.
	/// </summary>
	private void ConvertListBullets(ListCollection lists)
	{
		for (int i = 0; i < lists.method_19(); i++)
		{
			Shape shape = lists.method_26(i);
			if (IsVmlToDmlCandidate(shape))
			{
				ConvertLegacyListBullet(shape);
			}
			else if (IsDmlUnsupportedFormat() || (saveContext.method_13() && GetCompatibilityMode() == CompatibilityMode.None))
			{
				ReplaceListBulletWithFallback(lists, i);
			}
		}
	}

	/// <summary>
	/// Same swap rules as ReplaceBackgroundWithFallback; the result is written back into list slot
	/// index through method_27.
	/// </summary>
	private void ReplaceListBulletWithFallback(ListCollection lists, int index)
	{
		Shape shape = lists.method_26(index);
		ShapeBase fallback = shape.method_139();
		if (shape.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			if (fallback != null && fallback.MarkupLanguage == ShapeMarkupLanguage.Vml)
			{
				fallback.Remove();
				lists.method_27(index, (Shape)fallback);
				return;
			}
			ShapeBase createdFallback = ShapeFallbackFactory.smethod_2(shape, saveContext, HasOption(CompatibilityOptions.FallbackBackgroundShape));
			lists.method_27(index, (Shape)createdFallback);
		}
		else if (fallback != null && fallback.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			shape.method_113().vmethod_11(790);
		}
	}

	private void ConvertLegacyListBullet(Shape shape)
	{
		// The converted bullet is forced inline before it is attached as the fallback.
		ShapeBase converted = ShapeHelper.smethod_2(shape);
		converted.WrapType = WrapType.Inline;
		AttachFallback(converted, shape);
	}

	/// <summary>
	/// Unsigned signature lines get method_1 first. DrawingML shapes go through VisitDmlShape and
	/// skip the normalization below.
	/// </summary>
	internal VisitorAction VisitShape(Shape shape, StoryType storyType, bool isInline)
	{
		if (shape.IsSignatureLine && !shape.SignatureLine.IsSigned)
		{
			shape.SignatureLine.method_1();
		}
		if (shape.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			return VisitDmlShape(shape, isInline);
		}
		if (IsVmlToDmlCandidate(shape))
		{
			method_8(shape);
			// A shape left without a parent has been taken out of the tree, so SkipThisNode stops
			// the visitor from descending into it.
			if (shape.ParentNode == null)
			{
				return VisitorAction.SkipThisNode;
			}
		}
		EnsureTrailingParagraph(shape);
		NormalizeShape(shape, storyType, isInline);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Wraps the fallback in a new paragraph inside a ShapeParagraphHolder and passes it to the
	/// owner's method_194; a null fallback attaches nothing.
	/// </summary>
	private static void AttachFallback(ShapeBase fallback, ShapeBase owner)
	{
		if (fallback == null)
		{
			return;
		}
		Paragraph paragraph = new Paragraph(owner.Document);
		paragraph.AppendChild(fallback);
		ShapeParagraphHolder holder = new ShapeParagraphHolder();
		holder.method_1(paragraph);
		owner.method_113().method_194(holder);
	}

	/// <summary>
	/// The new node is inserted while the old one still marks the position, and only then removed.
	/// A null newShape leaves oldShape in place and returns null.
	/// </summary>
	internal static ShapeBase ReplaceShapeNode(ShapeBase oldShape, ShapeBase newShape)
	{
		if (newShape != null)
		{
			InsertNodeAfter(newShape, oldShape);
			oldShape.Remove();
		}
		return newShape;
	}

	/// <summary>
	/// True only for a VML shape that has no DrawingML fallback yet, saved with OoxmlSaveOptions in
	/// SkipBackgrounds mode. Example: a VML shape that already carries a DrawingML fallback returns
	/// false, so no second fallback is made.
	/// </summary>
	private bool IsVmlToDmlCandidate(ShapeBase shapeBase)
	{
		if (shapeBase.MarkupLanguage != ShapeMarkupLanguage.Vml || (shapeBase.method_139() != null && shapeBase.method_139().MarkupLanguage == ShapeMarkupLanguage.Dml))
		{
			return false;
		}
		if (!(saveContext.saveOptions_0 is OoxmlSaveOptions))
		{
			return false;
		}
		return GetCompatibilityMode() == CompatibilityMode.SkipBackgrounds;
	}

	private bool IsSpecialVmlToDmlCandidate(ShapeBase shapeBase)
	{
		return IsVmlToDmlCandidate(shapeBase) && (shapeBase.IsSignatureLine || shapeBase.method_92() || shapeBase.ShapeType == ShapeType.TextBox);
	}

	/// <summary>
	/// For each candidate where method_122 holds, method_123(false) is applied while fallbacks are
	/// built with smethod_5, then method_123(true) is restored. When the target is a Document,
	/// method_126 runs after each such change and again at the end. With no candidates the map is
	/// returned empty and nothing is toggled.
	/// </summary>
	private FallbackShapeMap BuildFallbackShapeMap(DocumentBase document)
	{
		FallbackShapeMap map = new FallbackShapeMap();
		ArrayList candidates = CollectVmlToDmlCandidates(document);
		if (candidates.Count == 0)
		{
			return map;
		}
		ArrayList disabledShapes = new ArrayList();
		foreach (ShapeBase item in candidates)
		{
			if (item.method_122())
			{
				disabledShapes.Add(item);
				item.method_123(false);
				if (document is Document)
				{
					((Document)document).method_126();
				}
			}
		}
		foreach (ShapeBase item2 in candidates)
		{
			map.method_0(item2, ShapeFallbackFactory.smethod_5(item2, saveContext));
		}
		foreach (ShapeBase item3 in disabledShapes)
		{
			item3.method_123(true);
		}
		if (document is Document)
		{
			((Document)document).method_126();
		}
		return map;
	}

	private ArrayList CollectVmlToDmlCandidates(DocumentBase document)
	{
		// The list holds all Shape nodes followed by all GroupShape nodes, not document order.
		ArrayList shapes = document.GetChildNodes(NodeType.Shape, isDeep: true).method_0();
		ArrayList groupShapes = document.GetChildNodes(NodeType.GroupShape, isDeep: true).method_0();
		shapes.AddRange(groupShapes);
		ArrayList candidates = new ArrayList();
		foreach (ShapeBase item in shapes)
		{
			if (IsVmlToDmlCandidate(item))
			{
				candidates.Add(item);
			}
		}
		return candidates;
	}

	private static void EnsureTrailingParagraph(CompositeNode compositeNode)
	{
		// Appends an empty paragraph when the last child is neither a paragraph nor a structured
		// document tag; a node with no children is left as is.
		if (compositeNode.LastChild != null && compositeNode.LastChild.NodeType != NodeType.Paragraph && compositeNode.LastChild.NodeType != NodeType.StructuredDocumentTag)
		{
			compositeNode.AppendChild(new Paragraph(compositeNode.Document));
		}
	}

	/// <summary>
	/// For DrawingML shapes this calls shapeTracker.method_3, matching the method_2 call made in
	/// VisitDmlShape.
	/// </summary>
	internal VisitorAction VisitLegacyShape(Shape shape)
	{
		if (shape.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			return EndDmlShape();
		}
		return VisitorAction.Continue;
	}

	internal VisitorAction VisitGroupShape(GroupShape groupShape, StoryType storyType, bool isInline)
	{
		if (groupShape.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			return VisitDmlShape(groupShape, isInline);
		}
		if (IsVmlToDmlCandidate(groupShape))
		{
			method_8(groupShape);
			if (groupShape.ParentNode == null)
			{
				return VisitorAction.SkipThisNode;
			}
		}
		// Group shapes for which method_30 fails are removed, and SkipThisNode keeps the visitor
		// out of the detached subtree.
		if (groupShape.method_30())
		{
			NormalizeShape(groupShape, storyType, isInline);
			return VisitorAction.Continue;
		}
		groupShape.Remove();
		return VisitorAction.SkipThisNode;
	}

	/// <summary>
	/// Repeats the DrawingML and method_30 checks of VisitGroupShape, calling EndDmlShape for
	/// DrawingML groups.
	/// </summary>
	internal VisitorAction VisitGroupShapeBefore(GroupShape groupShape)
	{
		if (groupShape.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			return EndDmlShape();
		}
		if (groupShape.method_30())
		{
			return VisitorAction.Continue;
		}
		groupShape.Remove();
		return VisitorAction.SkipThisNode;
	}

	private void NormalizeShape(ShapeBase shapeBase, StoryType storyType, bool isInline)
	{
		// In endnote, comment and text box stories every shape is made inline.
		switch (storyType)
		{
		case StoryType.Endnotes:
		case StoryType.Comments:
		case StoryType.Textbox:
			if (shapeBase.WrapType != WrapType.Inline)
			{
				shapeBase.WrapType = WrapType.Inline;
			}
			break;
		}
		shapeBase.method_57();
		if (shapeBase.ShapeType != ShapeType.CustomShape && shapeBase.NodeType != NodeType.GroupShape)
		{
			shapeBase.method_52();
		}
		EnsureMinimalSize(shapeBase);
		orderHelper.method_1(shapeBase, isInline);
		saveContext.method_4(shapeBase, isInline);
		styleHelper.method_0(shapeBase);
		if (shapeBase.method_92())
		{
			ProcessOleObject((Shape)shapeBase);
		}
		// A custom shape without attribute 326 gets an empty path segment array.
		if (shapeBase.ShapeType == ShapeType.CustomShape && shapeBase.method_111().method_17(326) == null)
		{
			shapeBase.method_111().method_22(326, new PathSegment[0]);
		}
		if (HasOption(CompatibilityOptions.MsWordCompatible) && shapeBase.VerticalAlignment == VerticalAlignment.Outside && shapeBase.RelativeVerticalPosition == RelativeVerticalPosition.Paragraph)
		{
			shapeBase.VerticalAlignment = VerticalAlignment.None;
		}
		// Under MsWordCompatible, attributes 385 and 448 are both passed to smethod_3.
		if (HasOption(CompatibilityOptions.MsWordCompatible))
		{
			smethod_3(shapeBase.method_111(), 385);
			smethod_3(shapeBase.method_111(), 448);
		}
		ProcessImageData(shapeBase);
	}

	/// <summary>
	/// Under MsWordCompatible, a value of zero or less from method_104 or method_105 is replaced
	/// with 1; for example, a reading of 0 from method_104 causes method_59(1).
	/// </summary>
	private void EnsureMinimalSize(ShapeBase shapeBase)
	{
		if (HasOption(CompatibilityOptions.MsWordCompatible))
		{
			int num = 1;
			if (shapeBase.method_104() <= 0.0)
			{
				shapeBase.method_59(num);
			}
			if (shapeBase.method_105() <= 0.0)
			{
				shapeBase.method_60(num);
			}
		}
	}

	/// <summary>
	/// Only Shape nodes are processed. Byte array values stored directly in attributes 4111 and
	/// 4110 are rewritten through ImageBytesProcessor.
	/// </summary>
	private void ProcessImageData(ShapeBase shapeBase)
	{
		if (shapeBase.NodeType != NodeType.Shape)
		{
			return;
		}
		Shape shape = (Shape)shapeBase;
		int[] array = new int[2] { 4111, 4110 };
		foreach (int num in array)
		{
			if (shapeBase.GetDirectShapeAttr(num) is byte[] attr)
			{
				shapeBase.SetShapeAttr(num, ImageBytesProcessor.smethod_1(attr));
			}
		}
		if (!shape.HasNativeImageSize())
		{
			return;
		}
		byte[] imageBytes = (shape.ImageData.ImageBytes = ImageBytesProcessor.smethod_1(shape.ImageData.ImageBytes));
		// Under MsWordCompatible, a shape with native image size whose type is not image,
		// rectangle, custom or non-primitive, and for which method_92 fails, has its image moved
		// into a picture fill. Its ImageData is then cleared; for example, an ellipse with an
		// image ends up as a picture-filled ellipse.
		if (!HasOption(CompatibilityOptions.MsWordCompatible) || shape.ShapeType == ShapeType.Image || shape.ShapeType == ShapeType.Rectangle || shape.ShapeType == ShapeType.CustomShape || shape.ShapeType == ShapeType.NonPrimitive || shape.method_92())
		{
			return;
		}
		shape.Fill.method_0(imageBytes);
		shape.Fill.method_19(FillType.Picture);
		shape.ImageData.ImageBytes = null;
	}

	private void ProcessOleObject(Shape shape)
	{
		// Chart documents with this ProgId and no image go to OleChartFixer unless the output is
		// ODT or OTT.
		if (shape.OleFormat.ProgId == "opendocument.ChartDocument.1" && !shape.ImageData.HasImage && saveContext.method_0() != SaveFormat.Odt && saveContext.method_0() != SaveFormat.Ott)
		{
			OleChartFixer.smethod_0(shape);
		}
		if (saveContext.saveOptions_0.method_0())
		{
			RefreshOleEmbedding(shape);
		}
		// Everything below runs only when saveContext.method_1 holds.
		if (!saveContext.method_1())
		{
			return;
		}
		System.Guid guid = new System.Guid(ProgIdGuidConverter.smethod_3(shape.OleFormat.ProgId));
		// An unknown ProgId only raises a warning; processing continues with an empty Guid.
		if (guid == System.Guid.Empty)
		{
			Warn(WarningType.UnexpectedContent, WarningSource.Shapes, string.Format("Unknown ProgId value '{0}'. This might cause inaccessible OLE embedding.", shape.OleFormat.ProgId));
		}
		OleObjectEntry entry = null;
		OleStorageHolder storageHolder = shape.OleFormat.method_3() as OleStorageHolder;
		if (storageHolder != null)
		{
			// A storage holder yields an entry built with the icon unless the shape has an OLE
			// object; that case only warns, leaves the entry null and returns below.
			if (!shape.HasOleObject())
			{
				entry = OleIconFactory.smethod_1(shape.OleFormat.ProgId, storageHolder, shape.OleFormat.OleIcon);
			}
			else
			{
				Warn(WarningType.DataLoss, WarningSource.Doc, "OOXML control is not supported in DOC and will be converted to image.");
			}
		}
		else if (shape.OleFormat.method_3() is OleEmbeddingAdapter embeddingAdapter)
		{
			entry = embeddingAdapter.method_12();
			// An entry from the embedding adapter with an empty class id takes the Guid derived
			// from the ProgId.
			if (entry.method_6() == System.Guid.Empty)
			{
				entry.method_7(guid);
			}
		}
		if (entry == null)
		{
			return;
		}
		// The indexer overwrites any entry already stored under the same key.
		saveContext.class1816_0[shape.OleFormat.method_3().method_2()] = entry;
		switch (shape.GetShapeKind())
		{
		// Ole1 entries are also stored in class1816_1, Ole1Preview sets bool_2, and any other kind
		// throws InvalidOperationException.
		default:
			throw new System.InvalidOperationException("Unexpected OLE object type.");
		case OleObjectType.Ole2:
			break;
		case OleObjectType.Ole1:
			saveContext.class1816_1[shape.OleFormat.method_3().method_2()] = entry;
			break;
		case OleObjectType.Ole1Preview:
			saveContext.bool_2 = true;
			break;
		}
	}

	/// <summary>
	/// When a cache exists for the embedded entry, a new cache built from cache.method_1() is
	/// applied to that entry.
	/// </summary>
	private static void RefreshOleEmbedding(Shape shape)
	{
		if (shape.method_91() && shape.OleFormat.method_5() != null)
		{
			OleObjectEntry entry = shape.OleFormat.method_5().method_12();
			OleEmbeddingCache cache = OleEmbeddingCache.smethod_0(entry);
			if (cache != null)
			{
				new OleEmbeddingCache(cache.method_1()).method_0(entry);
			}
		}
	}

	/// <summary>
	/// Every DrawingML shape is tracked, has its chart size and title font updated and is recorded
	/// in stateTracker; only top-level shapes are converted.
	/// </summary>
	private VisitorAction VisitDmlShape(ShapeBase shapeBase, bool isInline)
	{
		shapeTracker.method_2(shapeBase);
		shapeBase.method_57();
		UpdateChartSize(shapeBase);
		UpdateChartTitleFont(shapeBase);
		stateTracker.method_0(shapeBase);
		if (!shapeBase.IsTopLevel)
		{
			return VisitorAction.Continue;
		}
		ConvertDmlShape(shapeBase);
		// Conversion can detach the shape, so method_4 runs only if it is still in the tree.
		if (shapeBase.ParentNode != null)
		{
			saveContext.method_4(shapeBase, isInline);
		}
		return VisitorAction.Continue;
	}

	private void ConvertDmlShape(ShapeBase shapeBase)
	{
		// In HTML-like formats, shapes for which method_44 holds are left unchanged.
		if (shapeBase.method_44() && IsHtmlLikeFormat())
		{
			return;
		}
		if (shapeBase.method_61() && shapeBase.method_139() != null)
		{
			shapeBase.method_139().Remove();
		}
		shapeBase.method_63();
		bool fallbackBackground = HasOption(CompatibilityOptions.FallbackBackgroundShape);
		// DrawingML stays when the format supports it and either method_140 holds or
		// FallbackBackgroundShape is off; otherwise the shape is converted into a fallback below.
		if (!IsDmlUnsupportedFormat() && (shapeBase.method_140() || !fallbackBackground))
		{
			if (saveContext.method_13())
			{
				if (shapeBase.method_150())
				{
					EnableCompatibilitySetting();
				}
				if (shapeBase.method_139() != null)
				{
					// An existing fallback that is itself a VML-to-DrawingML candidate is removed;
					// any other existing fallback is passed to ProcessExistingFallback.
					if (IsVmlToDmlCandidate(shapeBase.method_139()))
					{
						shapeBase.method_139().Remove();
					}
					else
					{
						ProcessExistingFallback(shapeBase);
					}
				}
				else if (ShapeFallbackFactory.smethod_0(shapeBase, GetCompatibilityMode()))
				{
					ShapeBase fallback = ShapeFallbackFactory.smethod_2(shapeBase, saveContext, true);
					if (fallback != null)
					{
						Paragraph paragraph = new Paragraph(shapeBase.Document);
						paragraph.AppendChild(fallback);
						ShapeParagraphHolder holder = new ShapeParagraphHolder();
						holder.method_1(paragraph);
						shapeBase.method_113().method_194(holder);
					}
					if (shapeBase.method_139() != null)
					{
						ProcessExistingFallback(shapeBase);
					}
				}
			}
			else if (!saveContext.saveOptions_0.vmethod_2())
			{
				switch (saveContext.saveOptions_0.DmlRenderingMode)
				{
				case DmlRenderingMode.Fallback:
					ReplaceWithFallbackUnlessMailMerge(shapeBase);
					break;
				case DmlRenderingMode.DrawingML:
					if (FallbackRequirementChecker.smethod_0(shapeBase))
					{
						ReplaceWithFallbackUnlessMailMerge(shapeBase);
					}
					break;
				}
			}
			return;
		}
		// The fallback is passed to the visitor so it gets the same handling as other shapes. The
		// mapping is recorded even when the factory returns null.
		ShapeBase fallbackShape = ShapeFallbackFactory.smethod_1(shapeBase, saveContext, fallbackBackground);
		if (fallbackShape != null)
		{
			fallbackShape.Accept(visitor);
		}
		shapeMap.Add(shapeBase, fallbackShape);
		Warn(WarningType.MinorFormattingLossCategory, WarningSource.DrawingML, string.Format("DrawingML is not supported in {0} format and will be converted to shape.", FileFormatUtil.smethod_1(saveContext.method_0())));
	}

	private void EnableCompatibilitySetting()
	{
		// Compatibility settings are created and attached first if the document has none.
		CompatibilitySettings settings = saveContext.document_0.method_122();
		if (settings == null)
		{
			settings = new CompatibilitySettings();
			saveContext.document_0.method_123(settings);
		}
		settings.method_9(true);
	}

	/// <summary>
	/// True for RTF, ODT, EPUB, HTML, MHTML, WordML and both XamlFlow formats, or whenever
	/// method_16 holds; for example, DOCX output gives false unless method_16 holds.
	/// </summary>
	private bool IsDmlUnsupportedFormat()
	{
		SaveFormat saveFormat = saveContext.method_0();
		switch (saveFormat)
		{
		case SaveFormat.Rtf:
		case SaveFormat.Odt:
			return true;
		default:
			return saveFormat == SaveFormat.Epub || saveFormat == SaveFormat.Html || saveFormat == SaveFormat.Mhtml || saveContext.method_16() || saveFormat == SaveFormat.WordML || saveFormat == SaveFormat.XamlFlow || saveFormat == SaveFormat.XamlFlowPack;
		}
	}

	/// <summary>
	/// The subset of formats in which ConvertDocument leaves method_44 shapes untouched.
	/// </summary>
	private bool IsHtmlLikeFormat()
	{
		SaveFormat saveFormat = saveContext.method_0();
		return saveFormat == SaveFormat.Epub || saveFormat == SaveFormat.Html || saveFormat == SaveFormat.Mhtml || saveFormat == SaveFormat.XamlFlow || saveFormat == SaveFormat.XamlFlowPack;
	}

	private void ReplaceWithFallbackUnlessMailMerge(ShapeBase shapeBase)
	{
		if (!saveContext.document_0.MailMerge.method_8())
		{
			ReplaceWithFallback(shapeBase);
		}
	}

	/// <summary>
	/// Only for charts: the first text formatter of the first item in the title's nested list gets
	/// the document's vmethod_14 value. A null or empty step returns without a change.
	/// </summary>
	private static void UpdateChartTitleFont(ShapeBase shapeBase)
	{
		if (shapeBase.method_147().vmethod_65() != ShapeKind.Chart)
		{
			return;
		}
		Aspose.Words.Drawing.Charts.ChartTitle chartTitle = ((ChartContainer2)shapeBase.method_147()).method_25().imethod_3();
		if (chartTitle == null || chartTitle.method_6() == null || chartTitle.method_6().method_8() == null || chartTitle.method_6().method_8().method_6().Count <= 0)
		{
			return;
		}
		ChartSeriesItem seriesItem = (ChartSeriesItem)chartTitle.method_6().method_8().method_6()[0];
		if (seriesItem.method_3().Count > 0)
		{
			ChartTextFormatter formatter = (ChartTextFormatter)seriesItem.method_3()[0];
			formatter.method_1().method_12(shapeBase.Document.vmethod_14());
		}
	}

	private void ProcessExistingFallback(ShapeBase shapeBase)
	{
		// In mode None the DrawingML shape is replaced; otherwise the fallback is visited and kept
		// alongside it.
		if (GetCompatibilityMode() == CompatibilityMode.None)
		{
			ReplaceWithFallback(shapeBase);
		}
		else
		{
			shapeBase.method_139().Accept(visitor);
		}
	}

	private void ReplaceWithFallback(ShapeBase shapeBase)
	{
		// The fallback is read before smethod_11 runs, because the replacement can change what
		// method_139 returns. The mapping and warning are added only when smethod_11 reports
		// success.
		ShapeBase fallback = shapeBase.method_139();
		if (ShapeFallbackFactory.smethod_11(shapeBase, visitor))
		{
			Warn(WarningType.MinorFormattingLoss, WarningSource.DrawingML, "DrawingML shape is replaced with fallback Shape, some formatting might be lost.");
			shapeMap.Add(shapeBase, fallback);
		}
	}

	private VisitorAction EndDmlShape()
	{
		shapeTracker.method_3();
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Runs only when method_137 holds. Top-level sizes are converted with smethod_46, nested ones
	/// are used as is, and a dimension for which AngleUtils.smethod_9 is true is not applied.
	/// </summary>
	private static void UpdateChartSize(ShapeBase shapeBase)
	{
		if (!shapeBase.method_137())
		{
			return;
		}
		double width = (shapeBase.IsTopLevel ? UnitConverter.smethod_46(shapeBase.Width) : shapeBase.Width);
		double height = (shapeBase.IsTopLevel ? UnitConverter.smethod_46(shapeBase.Height) : shapeBase.Height);
		Position chart = shapeBase.method_147().imethod_0();
		if (!AngleUtils.smethod_9(width))
		{
			chart.method_9(width);
		}
		if (!AngleUtils.smethod_9(height))
		{
			chart.method_11(height);
		}
	}

	internal static void InsertNodeAfter(Node newNode, Node referenceNode)
	{
		// If a parent rejects newNode, the reference moves up to that parent, so newNode lands
		// right after the nearest ancestor whose parent accepts it. Reaching the root throws.
		while (referenceNode.ParentNode != null && !referenceNode.ParentNode.CanAcceptChild(newNode))
		{
			referenceNode = referenceNode.ParentNode;
		}
		if (referenceNode.ParentNode == null)
		{
			throw new System.NullReferenceException("Parent cannot be null.");
		}
		referenceNode.ParentNode.InsertAfter(newNode, referenceNode);
	}

	/// <summary>
	/// A name that passes smethod_3 and appears twice sets bool_4. Each chain head gets a paragraph
	/// if it is empty. Then every linked shape reached through method_120 has its content moved
	/// into the head's last composite child.
	/// </summary>
	private void MergeLinkedTextBoxes()
	{
		Hashtable namedShapes = new Hashtable();
		ShapeCollectionIndex.ShapeCollectionEnumerator enumerator = saveContext.class860_1.method_5();
		while (enumerator.method_0())
		{
			ShapeBase shapeBase = method_30(enumerator.method_4());
			if (CharacterClassifier.smethod_3(shapeBase.Name))
			{
				if (namedShapes[shapeBase.Name] != null)
				{
					saveContext.bool_4 = true;
				}
				else
				{
					namedShapes[shapeBase.Name] = shapeBase;
				}
			}
			if (!IsChainHead(shapeBase))
			{
				continue;
			}
			if (shapeBase.ChildNodes.Count == 0)
			{
				shapeBase.method_35(new Paragraph(saveContext.document_0));
			}
			for (ShapeBase linkedShape = GetNextLinkedShape(shapeBase); linkedShape != null; linkedShape = GetNextLinkedShape(linkedShape))
			{
				if (linkedShape.ChildNodes.Count > 0)
				{
					MoveChildNodes(linkedShape, GetLastCompositeChild(shapeBase));
				}
			}
		}
	}

	private ShapeBase GetNextLinkedShape(ShapeBase shapeBase)
	{
		return method_30(shapeBase.method_120());
	}

	private static void MoveChildNodes(CompositeNode source, CompositeNode target)
	{
		// A snapshot is needed because appending a node to target removes it from source during
		// the loop.
		Node[] array = source.ChildNodes.ToArray();
		foreach (Node node in array)
		{
			// A composite node the target rejects is flattened: its children move and the emptied
			// node is removed. A leaf node the target rejects stays in source.
			if (node.IsComposite && !target.CanAcceptChild(node))
			{
				MoveChildNodes((CompositeNode)node, target);
				node.Remove();
			}
			else if (target.CanAcceptChild(node))
			{
				target.AppendChild(node);
			}
		}
	}

	/// <summary>
	/// Returns null when there is no composite child.
	/// </summary>
	private static CompositeNode GetLastCompositeChild(CompositeNode compositeNode)
	{
		Node node = null;
		foreach (Node childNode in compositeNode.ChildNodes)
		{
			if (childNode.IsComposite)
			{
				node = childNode;
			}
		}
		return (CompositeNode)node;
	}

	/// <summary>
	/// A shape is a chain head when no shape's method_120 equals its method_88.
	/// </summary>
	private bool IsChainHead(ShapeBase shapeBase)
	{
		ShapeCollectionIndex.ShapeCollectionEnumerator enumerator = saveContext.class860_1.method_5();
		while (enumerator.method_0())
		{
			if (method_30(enumerator.method_4()).method_120() == shapeBase.method_88())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True only when every bit of option is set.
	/// </summary>
	private bool HasOption(CompatibilityOptions option)
	{
		return (options & option) == option;
	}

	internal void ExecuteConversion()
	{
		orderHelper.method_0();
		MergeLinkedTextBoxes();
	}

	private void Warn(WarningType warningType, WarningSource warningSource, string message)
	{
		// Without a warning callback, warnings are dropped.
		if (GetWarningCallback() != null)
		{
			GetWarningCallback().Warning(new WarningInfo(warningType, warningSource, message));
		}
	}

	internal Hashtable GetShapeMap()
	{
		return shapeMap;
	}

	private IWarningCallback GetWarningCallback()
	{
		return saveContext.document_0.WarningCallback;
	}

	/// <summary>
	/// The save options cast gives null for non-OOXML formats.
	/// </summary>
	private CompatibilityMode GetCompatibilityMode()
	{
		return CompatibilitySettings.smethod_0(saveContext.document_0.method_122(), saveContext.saveOptions_0 as OoxmlSaveOptions);
	}
}
