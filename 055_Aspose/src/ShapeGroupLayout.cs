/*
 * Renders one RowLayout row by visiting each of its shapes as a ColumnLayout2 cell through
 * CellMergeLayout, between span enter and leave calls. Rows with no positive height emit only the
 * span pair. X and Y are measured from the anchor of the first row in the chain, fetched once from
 * CellLayout2.GetAnchorPoint and cached. GetTransform2 fetches the anchor source's chart group
 * once and appends an upward translation by its top offset.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Render item that represents a table row and renders its cells.
/// </summary>
internal sealed class ShapeGroupLayout : RenderItem
{
    private ChartShapeGroup shapeGroup;

    /// <summary>
    /// int.MinValue in X marks the anchor as not yet computed.
    /// </summary>
    private Point anchorPoint = new Point(int.MinValue, int.MinValue);

    internal ShapeGroupLayout(LayoutNode node)
        : base(node)
    { }

    #region Overrides

    internal override void Accept(RenderVisitor visitor)
    {
        // Height is checked before entering so cells are skipped for zero or negative height.
        bool hasHeight = GetHeight() > 0f;

        visitor.VisitSpanEnter(this);

        if (hasHeight)
        {
            ShapeEnumerator shapes = ShapeEnumerator.Create(GetShape());
            while (shapes.MoveNext())
            {
                CellMergeLayout cell = new CellMergeLayout((ColumnLayout2)shapes.GetCurrent());
                cell.Accept(visitor);
            }
        }

        visitor.VisitSpanLeave(this);
    }

    internal override float GetX()
    {
        return UnitConverter.ToPoints(GetShape().HorizontalOffset() - GetAnchorPoint().X);
    }

    internal override float GetY()
    {
        // With shape offset 2000, anchor Y 1500 and shift 100, the result is 600 converted to
        // points.
        return UnitConverter.ToPoints(GetShape().VerticalOffset() - GetAnchorPoint().Y + GetShape().GetVerticalShift());
    }

    #endregion

    internal ChartShapeGroup GetTransform2()
    {
        if (shapeGroup == null)
        {
            // Because the group is cached, the translation is appended only on the first call.
            shapeGroup = GetShape().GetAnchor().GetSource().GetChartGroup();
            float offset = UnitConverter.ToPoints(GetShape().GetAnchor().GetSource().GetTopOffset());
            shapeGroup.GetMatrix().Translate(0f, -offset, MatrixOrder.Append);
        }
        return shapeGroup;
    }

    internal RowLayout GetShape()
    {
        return (RowLayout)Node;
    }

    private Point GetAnchorPoint()
    {
        if (anchorPoint.X == int.MinValue)
            anchorPoint = CellLayout2.GetAnchorPoint(GetShape());
        return anchorPoint;
    }
}
