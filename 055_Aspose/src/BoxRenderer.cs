/*
 * Drives the rendering of one page-level layout node. Accept feeds a RenderVisitor the page's
 * decorations, borders, shapes and columns in a fixed order, and hands each column to
 * CellRenderer. A second path, LayoutRows, arranges the page's area shapes in a strip beside the
 * content: it sorts them, measures each one's extent, shrinks those above an equal share from the
 * end until they fit, then places them one after another. GetChildItems and the Has checks read
 * the same per-node shape lists from the document layout and gate them on document options.
 */
using System;
using System.Collections;
using System.Drawing;
using Aspose.Words;

internal sealed class BoxRenderer : RenderItem
{
	/// <summary>
	/// Source of the layout and render options that HasVisibleItems and HasRowItems consult.
	/// </summary>
	internal readonly Document document;
	private LayoutContext2 layoutContext;
	
	internal BoxRenderer(Document document, LayoutNode page) : base(page)
	{
		this.document = document;
	}
	
	internal LayoutContext2 GetLayoutContext()
	{
		// The context is created from the section on first request and cached for the life of this
		// renderer.
		if (this.layoutContext == null)
		{
			this.layoutContext = ShapeFactory.CreateContext(this.GetSection());
		}
		return this.layoutContext;
	}
	
	internal int GetLineMeasure()
	{
		FontInfo ph = this.GetSection().GetPageSetup().GetFont();
		// A vertical section measures a line by its width, a horizontal one by its height.
		return this.GetSection().IsVertical()
			? ph.GetLineWidth()
			: ph.GetLineHeight();
	}
	
	internal override float GetX()
	{
		// The box is the coordinate origin for everything it renders, so its own position is zero.
		return 0;
	}
	
	internal override float GetY()
	{
		return 0;
	}
	
	internal PageLayout GetSection()
	{
		// The cast throws if this renderer was built on a node that is not a PageLayout.
		return (PageLayout) this.Node;
	}
	
	internal override void Accept(RenderVisitor visitor)
	{
		visitor.VisitBoxEnter(this);
		
		ArrayList bordersAbove;
		ArrayList bordersBelow;
		// Borders are split before anything is drawn because the two halves are emitted at
		// different points: those below text come before the shapes and columns, those above come
		// after them. Either list may stay null, which RenderLines ignores.
		this.SplitBorders(out bordersAbove, out bordersBelow);
		
		// The visitor receives items in call order, so a painter that draws in that order puts
		// each later step on top of the earlier ones.
		this.RenderDrawingObjects(this.GetSection().GetColorObjects(), visitor);
		
		if (this.GetSection().GetHeader() != null)
		{
			FrameItem borderBlock = new FrameItem(this.GetSection().GetHeader(), this.GetSection());
			borderBlock.Accept(visitor);
		}
		
		if (this.GetSection().GetFooter() != null)
		{
			FrameItem borderBlock = new FrameItem(this.GetSection().GetFooter(), this.GetSection());
			borderBlock.Accept(visitor);
		}
		
		// Draw the borders behind drawing objects.
		RenderItem.RenderLines(visitor, bordersBelow);
		
		this.RenderDrawingObjects(this.GetSection().GetBackgroundShapes(), visitor);
		
		this.RenderDrawingObjects(this.GetSection().GetFloatingShapes(), visitor);
		
		// columns
		ArrayList columns = this.GetSection().GetColumns(null, null);
		// Each column is rendered by its own CellRenderer, which walks that column's rows.
		foreach (ColumnLayout column in columns)
		{
			CellRenderer cb = new CellRenderer(column);
			cb.Accept(visitor);
		}
		
		RenderItem.RenderLines(visitor, bordersAbove);
		// Footnote objects come last, after the above-text borders.
		this.RenderDrawingObjects(this.GetSection().GetFootnoteObjects(), visitor);
		visitor.VisitBoxLeave(this);
	}
	
	private void RenderDrawingObjects(ArrayList drawingObjects, RenderVisitor visitor)
	{			
		foreach (RenderContext drawingObject in drawingObjects)
		{
			if (drawingObject.IsSuppressed() == false)
			{
				ParagraphIndexLayout sb;
				// A floating object whose page is not this section is drawn with the offset it
				// reports for this section; every other unsuppressed object uses its own position.
				if (drawingObject.IsFloating()
					&& this.GetSection() != drawingObject.GetPage())
				{
					sb = new ParagraphIndexLayout((LayoutNode)drawingObject, 
						drawingObject.GetOffsetFor(this.GetSection()));
				}
				else
				{
					sb = new ParagraphIndexLayout((LayoutNode)drawingObject);
				}
				sb.Accept(visitor);
			}
		}
	}
	
	private ArrayList GetAreaShapeList()
	{
		// Looks up this node's list in the layout's area-shape map; a missing entry yields a new
		// empty list, so callers never get null.
		ArrayList retValue = (ArrayList) this.Node.GetDocumentLayout().GetAreaShapeMap()[this.Node];
		return retValue != null
			?  retValue
			: new ArrayList();
	}
	
	private ArrayList GetLineShapeList()
	{
		ArrayList retValue = (ArrayList) this.Node.GetDocumentLayout().GetLineShapeMap()[this.Node];
		return retValue != null
			?  retValue
			: new ArrayList();
	}
	
	internal System.Collections.IEnumerable GetChildItems()
	{
		ArrayList shapes = new ArrayList();
		// Nothing is returned unless visible shapes or row items exist. Past this guard, line
		// shapes are added unconditionally.
		if (this.HasVisibleItems(false) == false && this.HasRowItems() == false)
		{
			return shapes;
		}
		
		foreach (FlowNode areaShape in this.GetAreaShapeList())
		{
			ItemInfo ab = new ItemInfo(areaShape);
			
			// An area shape is included only when its kind is enabled: row items need HasRowItems,
			// all others need HasVisibleItems(false).
			if (ab.IsRowItem() && this.HasRowItems())
			{
				shapes.Add(ab);
			}
			if (ab.IsRowItem() == false && this.HasVisibleItems(false))
			{
				shapes.Add(ab);
			}
		}
		foreach (FlowNode lineShape in this.GetLineShapeList())
		{
			shapes.Add(new ItemInfo(lineShape));
		}
		return shapes;
	}
	
	internal void LayoutRows(RenderVisitor visitor)
	{
		// Both checks require a non-empty area-shape list, so past this guard shapes.Count is at
		// least one and the division in ShrinkShapes is defined.
		if (this.HasVisibleItems(true) == false && this.HasRowItems() == false)
		{
			return;
		}
		
		ArrayList shapes = this.GetAreaShapeList();
		shapes.Sort(new ItemComparer());
		
		BoxRenderer.MeasureShapes(shapes);
		int totalCurrentWidth = BoxRenderer.SumShapeWidths(shapes);
		// Gaps sit only between shapes, so three shapes get two Spacing gaps.
		int currentDistance = (shapes.Count - 1) * FlowNode.Spacing;
		// The available extent is the section's area span minus those gaps, so ShrinkShapes
		// compares bare shape extents.
		int totalAvailableWidth = 
				this.GetSection().GetAreaRight() 
				- this.GetSection().GetAreaLeft()
				- currentDistance;
		totalCurrentWidth = 
				BoxRenderer.ShrinkShapes(shapes, totalCurrentWidth, totalAvailableWidth);
		// Shapes go into the column just right of the content, at content width plus offset and
		// padding, and the span passed in includes the gaps.
		BoxRenderer.PositionShapes(shapes, 
				this.GetSection().GetContentWidth() 
				+ FlowNode.AreaOffset
				+ FlowNode.AreaPadding, 
				totalCurrentWidth + currentDistance, 
				this.GetSection().GetAreaRight());
	}
	
	internal bool HasVisibleItems(bool blockExists)
	{
		// With the area-shapes option off, no item counts as visible, whatever the lists hold.
		if (this.document.GetLayoutOptions().areaShapes == false)
		{
			return false;
		}
		// blockExists true counts only area shapes; false also counts line shapes.
		return blockExists 
				? this.GetAreaShapeList().Count > 0
				: this.GetAreaShapeList().Count > 0 || this.GetLineShapeList().Count > 0;
	}
	
	internal bool HasRowItems()
	{
		bool retValue = this.document.GetRenderOptions().GetParser().IsEnabled();
		return retValue &&
			this.GetAreaShapeList() != null && this.GetAreaShapeList().Count > 0;
	}
	
	internal System.Drawing.RectangleF GetFrameBounds()
	{
		// The frame is a strip to the right of the content area, AreaWidth wide and as tall as the
		// page node, converted by UnitConverter.
		int left = this.GetSection().GetContentWidth() + FlowNode.AreaOffset;
		int width = FlowNode.AreaWidth;
		int height = this.Node.Height();
		
		System.Drawing.Rectangle emfRect = new System.Drawing.Rectangle(left, 0, width, height);
		return UnitConverter.ToRectangleF(emfRect);
	}
	
	private void SplitBorders(out ArrayList bordersAbove, out ArrayList bordersBelow)
	{
		bordersAbove = null;
		bordersBelow = null;
		
		PositionedCollection bordersAndFormatMarks = this.GetSection().GetBorderItems(false);
		if (bordersAndFormatMarks != null)
		{
			foreach (LayoutItemBase borderShape in bordersAndFormatMarks)
			{
				// The story of a border's first node decides its side: above-text stories go to
				// bordersAbove, all others to bordersBelow. Each list is created only on first
				// use.
				if (borderShape.GetFirstNode().GetStory().IsAboveText())
				{
					if (bordersAbove == null)
					{
						bordersAbove = new ArrayList();
					}
					bordersAbove.Add(borderShape);
				}
				else
				{
					if (bordersBelow == null)
					{
						bordersBelow = new ArrayList();
					}
					bordersBelow.Add(borderShape);
				}
			}
		}
	}
	
	private static void MeasureShapes(ArrayList shapes)
	{
		LineSpacer engine = new LineSpacer();			
		foreach (FlowNode shape in shapes)
		{
			engine.Measure(shape, 1073741823, true, false);
			// Each shape's stored extent becomes its measured extent plus the bottom inset;
			// SumShapeWidths recomputes it afterwards from the piece total.
			shape.SetHeight(engine.GetExtent() + shape.GetBottomInset());
		}
	}
	
	private static int SumShapeWidths(ArrayList shapes)
	{
		int totalCurrentWidth = 0;
		foreach (FlowNode shape in shapes)
		{
			ItemMeasurer shaper = new ItemMeasurer(shape);
			shaper.MeasureAll();
			// The extent is recomputed as ItemMeasurer's piece total plus the bottom inset. This
			// stored Height is what the fitting steps treat as the shape's width.
			shape.SetHeight(shaper.GetTotal() + shape.GetBottomInset());
			totalCurrentWidth += shape.Height();
		}
		return totalCurrentWidth;
	}
	
	private static void PositionShapes(ArrayList shapes, int xLeft, int availableWidth, int maxRight)
	{
		int previousRight = 0;
		for (int shapeIdx = 0; shapeIdx < shapes.Count; ++shapeIdx)
		{
			FlowNode shape = (FlowNode) shapes [shapeIdx];
			
			// A shape starts at its preferred position, but never before the end of the previous
			// shape plus its spacing.
			int shapeLeft = Math.Max(shape.GetPreferredPosition(), previousRight);
			
			// Needs adjustment if the shape would otherwise
			// be positioned past the right edge.
			//
			int shapeRight = shapeLeft + availableWidth;
			if (shapeRight > maxRight)
			{
				// availableWidth is the remaining extent of this shape and all later ones, so
				// pulling left keeps that whole run inside maxRight where possible. Example:
				// availableWidth 300, maxRight 500 and preferred position 400 give a right edge of
				// 700, so shapeLeft becomes max(400 - 200, previousRight).
				shapeLeft = Math.Max(shapeLeft - (shapeRight - maxRight), previousRight);
			}
			
			int width = shape.Height() + FlowNode.Spacing;
			availableWidth -= width;
			previousRight = (shapeLeft + width);
			// The run position is stored in Y and the fixed column start in X, so the shapes stack
			// along the strip at one horizontal offset.
			shape.SetY(shapeLeft);
			shape.SetX(xLeft);
		}
	}
	
	private static int ShrinkShapes(ArrayList shapes, int currentWidth, int availableWidth)
	{
		// Shapes above the equal share are shrunk, last first, until the total fits. Example: 300
		// available over three shapes gives a share of 100. With extents 50, 120 and 200 (total
		// 370), the last shape's limit is max(100 - 200, 300 - 370) = -70, so it is capped at 130.
		// If it lands on 130, the total drops to 300 and the loop stops before reaching the 120
		// shape.
		int equalWidthEstimate = availableWidth / shapes.Count;
		
		for (int shapeIndex = shapes.Count - 1; shapeIndex >= 0; --shapeIndex)
		{
			if (currentWidth <= availableWidth)
			{
				break;
			}
			
			FlowNode shape = (FlowNode) shapes [shapeIndex];
			int shapeWidth = shape.Height();
			
			if (shapeWidth > equalWidthEstimate)
			{
				// Both candidate reductions are negative, so Max picks the smaller cut: either
				// bring the shape down to the share, or remove just the overflow.
				int shapeWidthLimit = Math.Max(equalWidthEstimate - shapeWidth, availableWidth - currentWidth);
				BoxRenderer.ShrinkShape(shape, shapeWidth + shapeWidthLimit);
			}
			
			// The actual change is used because ShrinkShape may leave the shape larger than
			// requested.
			currentWidth += shape.Height() - shapeWidth;
		}
		return currentWidth;
	}
	
	private static void ShrinkShape(FlowNode shape, int maxWidth)
	{
		// A shape that already fits is left unchanged.
		if (shape.Height() <= maxWidth)
		{
			return;
		}
		
		int borderedWidthBound = -1;
		ItemMeasurer shaper = new ItemMeasurer(shape);
		while (shaper.MoveNext())
		{
			Paragraph2 piece = shaper.GetCurrent();
			// borderedWidth is the extent if the shape ended after this piece, including the
			// bottom inset. borderedWidthBound holds the same value, without the inset, for the
			// last piece that fit. If no piece overflows, the shape is left as is.
			int borderedWidth = shaper.GetOffset() + piece.Height() + shape.GetBottomInset();
			if (borderedWidth > maxWidth)
			{
				// If even the first piece overflows, it is kept whole: the break moves to the next
				// piece (null if there is none) and the shape keeps the overflowing extent.
				// Otherwise the break is the overflowing piece and the extent ends at the last
				// piece that fit. Example: with maxWidth 130, inset 10 and pieces ending at 50,
				// 110 and 150, the third overflows at 160, so the break is there and the extent is
				// 110 + 10 = 120.
				if (borderedWidthBound == -1)
				{
					shape.SetBreakParagraph(shaper.MoveNext() ? shaper.GetCurrent() : null);
					shape.SetHeight(borderedWidth);
				}
				else
				{
					shape.SetBreakParagraph(piece);
					shape.SetHeight(borderedWidthBound + shape.GetBottomInset());
				}
				return;
			}
			borderedWidthBound = shaper.GetOffset() + piece.Height();
		}
	}
}
