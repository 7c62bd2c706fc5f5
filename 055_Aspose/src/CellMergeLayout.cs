/*
 * Renders one ColumnLayout2 table cell and classifies it by vertical merge state. The one-argument
 * constructor derives the kind from the cell format's merge type and whether the parent row is the
 * last child. The two-argument constructor marks the cell Shifted and moves it by the offset
 * between the origin cell's row and this cell's parent. Accept renders content only for
 * merge-start kinds, so continued and last cells emit just the marker pair. Clip and bounds all
 * come from BorderMetrics.GetCellBounds.
 */
using System;
using System.Drawing;

using Aspose.Words;

/// <summary>
/// Render item that represents a table cell, taking vertical merging into account.
/// </summary>
internal sealed class CellMergeLayout : RenderItem
{
    /// <summary>
    /// Set once in a constructor and not changed afterwards.
    /// </summary>
    private MergeKind mergeKind;

    internal CellMergeLayout(ColumnLayout2 cell)
        : base(cell)
    {
        DetermineMergeKind();
    }

    internal CellMergeLayout(ColumnLayout2 cell, ColumnLayout2 origin)
        : base(cell)
    {
        mergeKind = MergeKind.Shifted;
        // If the origin's row is at 5000 and this cell's parent is at 3000, X moves back by 2000
        // converted to points; Y is handled the same way.
        SetX(GetX() - UnitConverter.ToPoints(origin.GetOwnerRow().HorizontalOffset() - Node.GetParentNode().HorizontalOffset()));
        SetY(GetY() - UnitConverter.ToPoints(origin.GetOwnerRow().VerticalOffset() - Node.GetParentNode().VerticalOffset()));
    }

    #region Overrides

    internal override void Accept(RenderVisitor visitor)
    {
        visitor.VisitMarkerEnter(this);

        // Child nodes and positioned lines are rendered only for Single or Shifted cells.
        if (IsMergeStart())
        {
            RenderItem.RenderNodes(visitor, GetCell().GetFirstChild());
            RenderItem.RenderLines(visitor, GetCell().GetPositionedItems(false));
        }

        visitor.VisitMarkerLeave(this);
    }

    internal override RectangleF GetClip()
    {
        RectangleF bounds = BorderMetrics.GetCellBounds(GetCell());
        // The clip is the cell bounds grown by one point on every side.
        return new RectangleF(bounds.X - 1f, bounds.Y - 1f, bounds.Width + 2f, bounds.Height + 2f);
    }

    #endregion

    internal RectangleF GetBounds2()
    {
        return BorderMetrics.GetCellBounds(GetCell());
    }

    internal bool HasShadingPattern()
    {
        return GetCell().GetCellFormat().HasShading();
    }

    internal Aspose.Words.Shading GetShading()
    {
        ShadingSource source = GetCell().GetCellFormat().GetShadingInfo().GetSource();
        Aspose.Words.Shading shading = new Aspose.Words.Shading();
        shading.SetBackgroundColor(source.GetBackgroundColor());
        shading.SetForegroundColor(source.GetForegroundColor());
        shading.Texture = source.GetTexture();
        return shading;
    }

    internal RectangleF GetOffsetBoundsWithLayout()
    {
        RectangleF bounds = BorderMetrics.GetCellBounds(GetCell());
        // Same size as the cell bounds, moved by this item's own X and Y.
        return new RectangleF(bounds.X + GetX(), bounds.Y + GetY(), bounds.Width, bounds.Height);
    }

    internal ColumnLayout2 GetCell()
    {
        return (ColumnLayout2)Node;
    }

    internal MergeKind GetMergeKind()
    {
        return mergeKind;
    }

    internal bool IsMergeStart()
    {
        return GetMergeKind() == MergeKind.Single || GetMergeKind() == MergeKind.Shifted;
    }

    /// <summary>
    /// Single counts as both start and continuation, while Shifted counts only as a start.
    /// </summary>
    internal bool IsMergeContinuation()
    {
        switch (GetMergeKind())
        {
            case MergeKind.Single:
            case MergeKind.Continued:
            case MergeKind.Last:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Adds the cell's own offset in points to the position of a new ShapeGroupLayout for its row,
    /// which is measured from the chain's anchor.
    /// </summary>
    internal static RectangleF GetCellOffset(ColumnLayout2 cell)
    {
        RectangleF bounds = BorderMetrics.GetOuterCellBounds(cell);
        ShapeGroupLayout group = new ShapeGroupLayout(cell.GetOwnerRow());
        float x = UnitConverter.ToPoints(cell.HorizontalOffset()) + group.GetX();
        float y = UnitConverter.ToPoints(cell.VerticalOffset()) + group.GetY();
        return new RectangleF(bounds.X + x, bounds.Y + y, bounds.Width, bounds.Height);
    }

    private void DetermineMergeKind()
    {
        switch (GetCell().GetCellFormat().GetMergeType())
        {
            case CellMergeType.None:
                mergeKind = MergeKind.Single;
                return;
            case CellMergeType.First:
                // A First cell in the parent's last row has nothing below it, so it renders as
                // Single; otherwise it is Shifted.
                mergeKind = GetCell().GetParentNode().IsLastChild() ? MergeKind.Single : MergeKind.Shifted;
                return;
            case CellMergeType.Previous:
                // A Previous cell in the last row ends the merge; elsewhere it continues it.
                mergeKind = GetCell().GetParentNode().IsLastChild() ? MergeKind.Last : MergeKind.Continued;
                return;
            case CellMergeType.Last:
                mergeKind = MergeKind.Last;
                return;
            default:
                // Any merge type not listed above throws.
                throw new InvalidOperationException("Unexpected cell merge type.");
        }
    }
}
