/*
 * Renders a chain of RowLayout nodes by walking from Node along GetNextNode and passing each row
 * to a ShapeGroupLayout, stopping once a row's owner node reports IsLast or the chain runs out.
 * The walk uses the inherited Next property as its cursor. Floating rows take their starting X and
 * Y from the matching positioned item of the enclosing cell or page. GetX and GetY keep the base
 * position until SetLayoutKind picks a coordinate space. When the first cell has visible borders,
 * the walk tracks the chain's horizontal extent and may set a clip on the last row.
 */
using System;
using System.Drawing;

using Aspose.Words;

/// <summary>
/// Render item that represents a chain of table rows.
/// </summary>
internal sealed class CellLayout2 : RenderItem
{
    /// <summary>
    /// Zero, the field's default, keeps the base position; any other value selects the space passed
    /// to LayoutNode.TranslatePoint.
    /// </summary>
    private NodeKind layoutKind;

    internal CellLayout2(LayoutNode node) : base(node)
    {
        RowLayout row = (RowLayout)node;
        // Only floating rows are placed here; for others X and Y stay as the base constructor set
        // them.
        if (NodeUtils.IsFloating(row))
        {
            // A row whose parent is a cell looks in that column's positioned items, and any other
            // row looks in its page's.
            PositionedCollection items = node.GetParentNode().Kind() == NodeKind.Cell
                ? ((ColumnLayout2)node.GetParentNode()).GetPositionedItems(false)
                : node.GetPage().GetPositionedItems(false);
            if (items != null)
            {
                LayoutItemBase item = items.Find(row.GetAnchor().GetSource());
                // If no collection or no item matches the anchor's source, the position is left
                // unchanged.
                if (item != null)
                {
                    SetX(item.GetPosition().GetX());
                    SetY(item.GetPosition().GetY());
                }
            }
        }
    }

    internal override float GetX()
    {
        if (layoutKind == 0)
            return base.GetX();
        Point origin = Point.Empty;
        // Translates the node's (0,0) origin into the chosen space and converts the X to points.
        return UnitConverter.ToPoints(LayoutNode.TranslatePoint(Node, origin, layoutKind, true, false).X);
    }

    internal override float GetY()
    {
        if (layoutKind == 0)
            return base.GetY();
        // Unlike GetX, the row's vertical shift is subtracted before the value is converted to
        // points.
        return UnitConverter.ToPoints(LayoutNode.TranslatePoint(Node, Point.Empty, layoutKind, true, false).Y - ((RowLayout)Node).GetVerticalShift());
    }

    #region Overrides

    internal override void Accept(RenderVisitor visitor)
    {
        visitor.VisitElementEnter(this);

        RowLayout row;
        int left, right;
        bool isLast = false;
        Next = Node;
        ColumnLayout2 firstColumn, lastColumn;
        // Only the first row's first cell decides whether borders are tracked for the whole chain.
        bool hasBorders = BorderMetrics.HasVisibleBorders(((RowLayout)Node).GetFirstCell());
        // Extreme starting values let the first Min and Max calls take that row's edges.
        left = int.MaxValue;
        right = int.MinValue;
        // The first row's offset is later negated to give the clip's top.
        int top = Next.VerticalOffset();
        // The clip stays empty unless the overflow case below sets it.
        SetClip(RectangleF.Empty);

        while (!isLast)
        {
            // A null link ends the walk even if no owner node reported last.
            if (Next == null)
                break;

            new ShapeGroupLayout(Next).Accept(visitor);
            isLast = Next.GetOwnerNode().IsLast();

            if (hasBorders)
            {
                row = (RowLayout)Next;
                firstColumn = row.GetFirstCell();
                lastColumn = (ColumnLayout2)row.GetCellList().GetLastNode();
                // Half the border width widens the extent; for example an offset of 1000 with a
                // left border 20 wide gives 990, using integer division.
                left = Math.Min(left, firstColumn.HorizontalOffset() - BorderMetrics.GetBorderWidth(firstColumn.GetCellFormat(), BorderType.Left) / 2);
                right = Math.Max(right, lastColumn.GetRightEdge() + BorderMetrics.GetBorderWidth(lastColumn.GetCellFormat(), BorderType.Right) / 2);

                // The clip is considered only for the final row in the chain.
                if (Next.GetNextNode() == null)
                {
                    // The clip is set only when the row's bottom (Y plus row height) passes the
                    // bottom edge of the Column node found from the row.
                    if (row.GetLocation().Y + row.GetRowHeight() > row.FindNodeOfKind(NodeKind.Column).GetBottomEdge())
                    {
                        int bottom = row.GetBottomEdge() - row.GetFirstCell().VerticalOffset() + row.GetVerticalShift();
                        RectangleF clip = UnitConverter.ToPointsRect(Rectangle.FromLTRB(left, -top, right, bottom));
                        // Grows the clip by one point on each side, so a 10 by 20 rectangle at
                        // (5,5) becomes 12 by 22 at (4,4).
                        clip = new RectangleF(clip.X - 1f, clip.Y - 1f, clip.Width + 2f, clip.Height + 2f);
                        SetClip(clip);
                    }
                }
            }

            Next = Next.GetNextNode();
        }

        visitor.VisitElementLeave(this);
    }
    #endregion

    /// <summary>
    /// Every row of a chain gets the first row's offsets, so ShapeGroupLayout measures all rows
    /// from one shared point.
    /// </summary>
    internal static Point GetAnchorPoint(RowLayout row)
    {
        RowLayout first = row.GetFirstInChain();
        return new Point(first.HorizontalOffset(), first.VerticalOffset());
    }

    internal Aspose.Words.Drawing.WrapType GetWrapType()
    {
        return ((RowLayout)Node).GetAnchor().GetSource().GetShapeNode().GetWrapping().GetWrapType();
    }

    internal string GetShapeName()
    {
        return ((RowLayout)Node).GetAnchor().GetSource().GetShapeNode().GetName();
    }

    internal RowLayout GetCellNode()
    {
        return (RowLayout)Node;
    }

    /// <summary>
    /// Follows GetNextInChain to its end and returns Node itself when there is no successor.
    /// </summary>
    internal RowLayout GetLastInChain()
    {
        RowLayout last = GetCellNode();
        for (RowLayout row = GetCellNode(); row != null; row = row.GetNextInChain())
        {
            last = row;
        }
        return last;
    }

    /// <summary>
    /// Must be called before GetX or GetY for them to return translated coordinates.
    /// </summary>
    internal void SetLayoutKind(NodeKind kind)
    {
        layoutKind = kind;
    }
}
