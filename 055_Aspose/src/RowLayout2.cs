/*
 * Renders a chain of Paragraph2 parts by walking from the first part along GetNextNode and
 * rendering each as a LineLayout2 with this node's origin, until a part is last or the chain ends.
 * It also gives renderers the paragraph's shading, borders, tab stops, outline entries and
 * geometry in points. Most results are computed lazily on first request and kept for the item's
 * lifetime without invalidation. Border and edge values come from the first part, except the right
 * border, bottom and some bounds, which come from the last part. Break info, outline levels and
 * identity come from the section LineBox of the first part.
 */
using System;
using System.Collections;
using System.Drawing;

using Aspose.Words;

/// <summary>
/// Render item that represents a chain of paragraph parts in the rendering layout.
/// </summary>
internal sealed class RowLayout2 : RenderItem
{
    /// <summary>
    /// Caches GetLastPart of the first part.
    /// </summary>
    private Paragraph2 lastCell;
    /// <summary>
    /// Each border is converted on first request; top, bottom and left come from the first part.
    /// </summary>
    private Aspose.Words.Border topBorder;
    private Aspose.Words.Border bottomBorder;
    private Aspose.Words.Border leftBorder;
    private Aspose.Words.Border rightBorder;
    /// <summary>
    /// Stays null when there is no outline or no texts, so those cases are recomputed on each call.
    /// </summary>
    private ArrayList outlineEntries;

    /// <summary>
    /// Any negative value counts as unset, so a negative computed bottom is recomputed on each
    /// call.
    /// </summary>
    protected float cachedBottom = float.MinValue;

    // May be equal to RectangleF.Empty
    private RectangleF cachedBounds = RectangleF.Empty;

    /// <summary>
    /// An empty list means not built yet, so a chain yielding no regions is rebuilt each call.
    /// </summary>
    private RegionList regions = new RegionList();

    internal RowLayout2(LayoutNode node)
        : base(node)
    { }

    #region Overrides

    internal override void Accept(RenderVisitor visitor)
    {
        visitor.VisitLineEnter(this);

        bool isLast = false;
        Next = GetRowNode();
        while (!isLast)
        {
            if (Next == null)
                break;

            // Every line uses this node's origin so all parts share one coordinate base.
            LineLayout2 layoutLine = new LineLayout2(Next, Node.GetOrigin());
            layoutLine.Accept(visitor);

            isLast = Next.IsLast();
            Next = Next.GetNextNode();
        }

        visitor.VisitLineLeave(this);
    }
    #endregion

    #region Internals (Public)

    /// <summary>
    /// Color of the background.
    /// </summary>
    internal Aspose.Words.Shading GetShading()
    {
        return ShapeFactory.ToShading(GetBreakInfo().GetShading());
    }

    /// <summary>
    /// Outline entries of the paragraph, or null when there are none.
    /// </summary>
    internal ArrayList GetOutlineEntries()
    {
        // Entries are built once; the early null return leaves the cache unset.
        if (outlineEntries == null && HasOutline())
        {
            ArrayList texts = GetSection().GetDocument().GetOutlineTexts(GetSection());
            if (texts == null || texts.Count == 0)
                return null;

            outlineEntries = new ArrayList();
            for (int i = 0; i < texts.Count; i++)
            {
                OutlineLevel level;
                // With its own level, the paragraph's level goes to the first text and section
                // levels shift by one; for level 2, section levels [3,4] and three texts the
                // result is 2, 3, 4.
                if (GetBreakInfo().GetOutlineLevel() != OutlineLevel.BodyText)
                    level = i == 0 ? GetBreakInfo().GetOutlineLevel() : (OutlineLevel)GetSection().GetOutlineLevels()[i - 1];
                else
                    level = (OutlineLevel)GetSection().GetOutlineLevels()[i];
                outlineEntries.Add(new OutlineEntry((int)level, (string)texts[i]));
            }
        }
        return outlineEntries;
    }

    internal bool HasBorders()
    {
        // Parts in a continued section report no borders at all.
        if (GetRowNode().GetSection().IsContinued())
            return false;
        if (GetRowNode().GetBorders().GetTop().IsVisible())
            return true;
        if (GetRowNode().GetBorders().GetBottom().IsVisible())
            return true;
        if (GetRowNode().GetBorders().GetLeft().IsVisible())
            return true;
        // The right border is taken from the last part, the other three from the first.
        if (GetLastCell().GetBorders().GetRight().IsVisible())
            return true;
        return false;
    }

    internal bool HasOwnBorders()
    {
        return GetLastCell().GetBorders().HasAny(true);
    }

    /// <summary>
    /// Specifies a collection of <see cref="TabStop"/> objects.
    /// </summary>
    internal Aspose.Words.TabStopCollection GetTabStops()
    {
        // Positions are converted to points first; with no tabs an empty collection is returned.
        TabStopCollection TabStops = new TabStopCollection();
        LineBreakInfo info = GetBreakInfo();
        if (info.GetTabs().GetCount() > 0)
        {
            int[] positions = info.GetTabs().GetPositions();
            float[] rightTabsPositionsConverted = new float[positions.Length];
            for (int tabNo = 0; tabNo < positions.Length; tabNo++)
            {
                rightTabsPositionsConverted[tabNo] = UnitConverter.ToPoints(positions[tabNo]);
            }

            TabLeader[] leaders = info.GetTabs().GetLeaders();
            TabAlignment[] alignments = info.GetTabs().GetAlignments();

            // Positions, alignments and leaders are parallel arrays indexed by the same tab
            // number.
            for (int tabNo = 0; tabNo < info.GetTabs().GetCount(); tabNo++)
            {
                TabStops.Add(rightTabsPositionsConverted[tabNo],
                    alignments[tabNo],
                    leaders[tabNo]);
            }
        }
        return TabStops;
    }

    internal Aspose.Words.Border GetTopBorder()
    {
        if (topBorder == null)
            topBorder = ShapeFactory.ToBorder(GetRowNode().GetBorders().GetTop());
        return topBorder;
    }

    internal Aspose.Words.Border GetBottomBorder()
    {
        if (bottomBorder == null)
            bottomBorder = ShapeFactory.ToBorder(GetRowNode().GetBorders().GetBottom());
        return bottomBorder;
    }

    internal Aspose.Words.Border GetLeftBorder()
    {
        if (leftBorder == null)
            leftBorder = ShapeFactory.ToBorder(GetRowNode().GetBorders().GetLeft());
        return leftBorder;
    }

    internal Aspose.Words.Border GetRightBorder()
    {
        if (rightBorder == null)
            rightBorder = ShapeFactory.ToBorder(GetLastCell().GetBorders().GetRight());
        return rightBorder;
    }

    #endregion

    internal RectangleF GetBounds3()
    {
        // GetBottom is already a span from the first part's top, so it serves as the rectangle's
        // height.
        return new RectangleF(GetLeft(), GetTop(), GetWidth2(), GetBottom());
    }

    internal float GetBottom()
    {
        // With the first part at 1000 and the last part at 3000 and 400 high, the cached value is
        // 2400 converted to points.
        if (IsBottomUnset())
            cachedBottom = UnitConverter.ToPoints(GetLastCell().VerticalOffset() + GetLastCell().GetMetrics().GetHeight()
                - GetRowNode().VerticalOffset());
        return cachedBottom;
    }

    protected bool IsBottomUnset()
    { return cachedBottom < 0f; }

    internal float GetLeft()
    {
        int originalX = GetRowNode().HorizontalOffset();
        // A part with no own position starts at the section's left indent plus the parent's
        // content left.
        if (!GetRowNode().HasOwnPosition())
            originalX = GetRowNode().GetSection().GetLeftIndent() + GetRowNode().GetParentNode().GetContentLeft();
        // The left border's effective width is subtracted so the box includes that border.
        return UnitConverter.ToPoints(originalX) - GetLeftBorder().GetEffectiveWidth();
    }

    internal float GetTop()
    {
        int paddingTop = GetRowNode().VerticalOffset() + GetRowNode().GetMetrics().TopPadding;
        return UnitConverter.ToPoints(paddingTop);
    }

    internal float GetWidth2()
    {
        // Uses the wider of the first part and the section's last node, then adds the right
        // border's effective width.
        int originalWidth = Math.Max(GetRowNode().GetRightEdge(), GetSection().GetLastNode().GetRightEdge());
        return (UnitConverter.ToPoints(originalWidth) - GetLeft()) + GetRightBorder().GetEffectiveWidth();
    }

    /// <summary>
    /// Cached regions for each part of the chain.
    /// </summary>
    internal RegionList GetRegions()
    {
        if (regions.GetCount() == 0)
            regions = BuildRegions();
        return regions;
    }

    internal RectangleF GetCachedBounds()
    {
        if (cachedBounds.IsEmpty)
            cachedBounds = ComputeBounds();
        return cachedBounds;
    }

    internal bool HasCellFlag()
    {
        return GetRowNode().IsInCell();
    }

    internal bool HasFrame()
    {
        // True when the last part reports IsLast.
        return GetLastCell().IsLast();
    }

    internal Paragraph2 GetLastCell()
    {
        if (lastCell == null)
            lastCell = GetRowNode().GetLastPart();
        return lastCell;
    }

    internal OutlineLevel GetOutlineLevel()
    {
        return GetBreakInfo().GetOutlineLevel();
    }

    internal int GetLeftMargin()
    {
        return GetBreakInfo().GetIndents().GetLeft();
    }

    internal int GetRightMargin()
    {
        return GetBreakInfo().GetIndents().GetRight();
    }

    internal int GetIdentity()
    {
        // Parts sharing one section share this value.
        return GetSection().GetHashCode();
    }

    internal bool IsKeepWithNext()
    {
        return GetBreakInfo().IsKeepWithNext();
    }

    private bool HasOutline()
    {
        if (!GetRowNode().IsHidden())
        {
            // Only visible parts in a cell or heading candidates qualify, and they also need a
            // non-body level or at least one section level.
            if (GetRowNode().IsInCell() || GetRowNode().IsHeadingCandidate())
                return GetOutlineLevel() != OutlineLevel.BodyText || GetSection().GetOutlineLevels().Count > 0;
        }
        return false;
    }

    private LineBreakInfo GetBreakInfo()
    {
        return GetSection().GetBreakInfo();
    }

    internal Paragraph2 GetRowNode()
    {
        return (Paragraph2)Node;
    }

    internal LineBox GetSection()
    {
        return GetRowNode().GetSection();
    }

    private RectangleF ComputeBounds()
    {
        // Border bounds are local, so each part's offsets are added before they are combined.
        Rectangle first = GetRowNode().GetBorders().GetOuterBounds();
        first = new Rectangle(first.X + GetRowNode().HorizontalOffset(), first.Y + GetRowNode().VerticalOffset(), first.Width, first.Height);
        Rectangle last = GetLastCell().GetBorders().GetOuterBounds();
        last = new Rectangle(last.X + GetLastCell().HorizontalOffset(), last.Y + GetLastCell().VerticalOffset(), last.Width, last.Height);
        last = ExtendToTextBox(last, GetLastCell());
        // Left and right take the union of both parts; top comes from the first part and bottom
        // from the last.
        int left = Math.Min(first.Left, last.Left);
        int top = first.Top;
        int right = Math.Max(first.Right, last.Right);
        int bottom = last.Bottom;
        int shift = GetRowNode().GetVerticalShift();
        // The first part's vertical shift is applied to both top and bottom.
        return UnitConverter.ToPointsRect(Rectangle.FromLTRB(left, top + shift, right, bottom + shift));
    }

    private RegionList BuildRegions()
    {
        RegionList list = new RegionList();
        // Walks the chain through the last part inclusive; if that part is never reached the walk
        // ends at null.
        for (Paragraph2 paragraph = GetRowNode(); paragraph != null; paragraph = paragraph.GetNextInChain())
        {
            Rectangle bounds = paragraph.GetBorders().GetInnerBounds();
            bounds = new Rectangle(bounds.X + paragraph.HorizontalOffset(), bounds.Y + paragraph.VerticalOffset(), bounds.Width, bounds.Height);
            // Each region uses inner border bounds, and each part's own vertical shift is added.
            bounds = ExtendToTextBox(bounds, paragraph);
            int left = bounds.Left;
            int top = bounds.Top + paragraph.GetVerticalShift();
            int right = bounds.Right;
            int bottom = bounds.Bottom + paragraph.GetVerticalShift();
            list.Add(UnitConverter.ToPointsRect(Rectangle.FromLTRB(left, top, right, bottom)));
            if (paragraph == GetLastCell())
                break;
        }
        return list;
    }

    private Rectangle ExtendToTextBox(Rectangle rectangle, Paragraph2 paragraph)
    {
        // Applies only to the last child of a TextBox whose linked node is null or empty.
        if (paragraph.IsLastChild() && paragraph.GetParentNode().Kind() == NodeKind.TextBox)
        {
            if (paragraph.GetParentNode().GetLinkedNode() == null || paragraph.GetParentNode().GetLinkedNode().IsEmpty())
            {
                int orderIndex = ((TextBoxShape)GetLastCell().GetParentNode()).GetOrderIndex();
                // With Y 100, height 50, bottom padding 10 and order index 300, the rectangle
                // stretches to height 200; if Y plus height plus padding exceeds the index, it is
                // unchanged.
                if (rectangle.Y + rectangle.Height + GetLastCell().GetMetrics().BottomPadding <= orderIndex)
                    rectangle = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, orderIndex - rectangle.Y);
            }
        }
        return rectangle;
    }
}
