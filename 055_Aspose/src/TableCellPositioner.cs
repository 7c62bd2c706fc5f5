/*
 * Places a table row inside its column or cell by asking a LineBreaker, through method_11, which
 * area is free at the row's height. It then moves the row there or below it. The constructor takes
 * a snapshot of insets, content width, indent, border width and cell offset. Layout adjusts the
 * shared TableContext, checks ShouldPosition, finds the parent's LineBreaker and calls
 * PositionRow. PositionRow loops, each pass storing the free area in availableArea before
 * ComputeForwardPosition (rows with method_63) or ComputeReversePosition reads it, until the row's
 * y stops changing.
 */
using System;
using System.Drawing;

internal sealed class TableCellPositioner
{
    private readonly RowLayout row;
    private readonly TableContext tableContext;
    private readonly bool isColumn;
    private readonly int left;
    private readonly int right;
    private readonly int indent;
    private readonly int borderWidth;
    private readonly int cellOffset;
    /// <summary>
    /// Set at the start of each PositionRow pass; the position and gap helpers all read it.
    /// </summary>
    private Rectangle availableArea;

    internal TableCellPositioner(RowLayout rowLayout)
    {
        this.row = rowLayout;
        this.tableContext = rowLayout.method_42().method_24();
        this.isColumn = rowLayout.vmethod_12().vmethod_11() == NodeKind.Column;
        this.left = rowLayout.vmethod_12().GetLeftInset();
        this.right = rowLayout.vmethod_12().GetContentWidth();
        this.indent = BorderMetrics.smethod_2(this.tableContext.method_24().method_22()) -
                      this.tableContext.method_22().method_13();
        this.borderWidth = BorderMetrics.smethod_3(this.row.method_42().method_23().method_27());
        CellFormat cellFormat = this.row.method_43().method_54().method_28();
        this.cellOffset = cellFormat.method_19();
    }

    internal LayoutResult Layout()
    {
        // Before any positioning, a method_63 row resets the context span to left..right, and a
        // method_2 row sets method_57 from method_54.
        if (this.row.method_63())
        {
            this.tableContext.method_58(this.left, this.right);
        }
        else if (this.row.method_2())
        {
            this.tableContext.method_57(this.tableContext.method_54());
        }
        if (!this.ShouldPosition())
        {
            return LayoutResult.Done;
        }
        LayoutContent parent = this.row.vmethod_12();
        // The parent is cast to ColumnLayout when isColumn is true and to ColumnLayout2 otherwise.
        // A null breaker ends layout with Done and the row left where it is.
        LineBreaker lineBreaker = this.isColumn
                                      ? ((ColumnLayout)parent).method_61().method_65(false)
                                      : ((ColumnLayout2)parent).method_59(false);
        if (lineBreaker == null)
        {
            return LayoutResult.Done;
        }
        return this.PositionRow(lineBreaker);
    }

    private bool ShouldPosition()
    {
        if (this.row.method_36() != null)
        {
            return false;
        }
        // && binds tighter than ||, so vmethod_39 alone is enough, while vmethod_40 also needs the
        // parent to be of kind Cell.
        return this.row.vmethod_3().vmethod_39() ||
               this.row.vmethod_3().vmethod_40() &&
               this.row.vmethod_12().vmethod_11() == NodeKind.Cell;
    }

    private LayoutResult PositionRow(LineBreaker lineBreaker)
    {
        // Kept so that a method_2 row can be put back when it ends up at or below the parent's
        // height.
        int originalX = this.row.vmethod_27();
        int originalY = this.row.vmethod_29();
        LayoutResult result = LayoutResult.Done;
        TableContext context = this.row.method_42().method_24();
        bool moved;
        do
        {
            moved = false;
            this.SetAvailableArea(this.ComputeAvailableArea(lineBreaker, this.row.vmethod_12()));
            // When the area's height is 1073741823 or more, the row is not moved on this pass.
            if (this.GetAvailableArea().Height < 1073741823)
            {
                if (this.row.method_63() && context.method_36())
                {
                    return LayoutResult.NoRoom;
                }
                Point position =
                    this.row.method_63() ? this.ComputeForwardPosition() : this.ComputeReversePosition();
                int y = position.Y;
                // ComputeAvailableArea moved the area's top up by this same spacing, so it is
                // added back. Example: row y 500, spacing 20, area top 480 gives y 500, no move,
                // and the loop ends.
                if (this.row.method_64())
                {
                    y += this.tableContext.method_42();
                }
                // A new y gives the breaker a different band, so the loop runs again until y
                // settles.
                moved = y != this.row.vmethod_29();
                if (moved)
                {
                    result = LayoutResult.Moved;
                }
                this.row.vmethod_28(position.X);
                this.row.vmethod_30(y);
            }
            // int.MinValue means the parent has no height. Once y reaches the parent's height the
            // loop stops, and a method_2 row returns to its original place with Done.
            if (this.row.vmethod_12().Height() != int.MinValue &&
                this.row.vmethod_29() >= this.row.vmethod_12().Height())
            {
                moved = false;
                if (this.row.method_2())
                {
                    this.row.vmethod_28(originalX);
                    this.row.vmethod_30(originalY);
                    result = LayoutResult.Done;
                }
            }
        }
        while (moved);
        return result;
    }

    private Point ComputeForwardPosition()
    {
        bool fits;
        Rectangle area = this.GetAvailableArea();
        int y = area.Y;
        int x;
        if (!this.row.IsFixedSize())
        {
            // Example: width 600, indent 10 and border 4 need an area at least 586 wide.
            int requiredWidth = this.row.Width() - this.indent - this.borderWidth;
            if ((fits = requiredWidth <= this.GetAvailableArea().Width) &&
                this.row.method_42().method_29().method_23() == Aspose.Words.Tables.TableAlignment.Right)
            {
                int cellWidth = this.row.method_43().method_54().method_28().method_15();
                int tableWidth =
                    this.row.method_42().method_23().method_27().method_28().method_19();
                fits = cellWidth <= tableWidth;
            }
            x = PageUtils.smethod_4(this.row, this.GetAvailableArea().X, this.GetAvailableArea().Right);
        }
        else
        {
            x = this.GetAlignedX();
            int rowRight = x + this.row.Width();
            // A fixed-size row fits when its right edge, less cellOffset, stays within
            // GetMaxRight.
            fits = rowRight - this.cellOffset <= this.GetMaxRight();
        }
        // When the row fits, the context span becomes the area. Otherwise the row drops to the
        // area's bottom at the x from smethod_0, and the span resets to left..right.
        if (fits)
        {
            this.tableContext.method_58(this.GetAvailableArea().X, this.GetAvailableArea().Right);
        }
        else
        {
            y = this.GetAvailableArea().Bottom;
            x = PageUtils.smethod_0(this.row);
            this.tableContext.method_58(this.left, this.right);
        }
        return new Point(x, y);
    }

    private Point ComputeReversePosition()
    {
        Rectangle area = this.GetAvailableArea();
        int y = area.Y;
        int indentWidth = PageUtils.smethod_7(this.row);
        int x;
        if (!this.row.IsFixedSize())
        {
            Rectangle startArea = this.GetAvailableArea();
            int start = startArea.X;
            // The start is never left of the context's method_56.
            start = Math.Max(start, this.tableContext.method_56());
            x = start + indentWidth;
            int rowRight = x + this.row.Width();
            bool fits;
            // A fit also needs the area to have a positive width.
            if (rowRight - this.borderWidth <= this.GetAvailableArea().Right)
            {
                Rectangle widthArea = this.GetAvailableArea();
                fits = widthArea.Width > 0;
            }
            else
            {
                fits = false;
            }
            if (fits)
            {
                this.tableContext.method_57(start);
            }
            else
            {
                Rectangle bottomArea = this.GetAvailableArea();
                y = bottomArea.Bottom;
                x = this.left + indentWidth;
                this.tableContext.method_57(this.left);
            }
        }
        else
        {
            // Example: right 1000, indentWidth 20, start 50 gives rowRight 1030; a width of 400
            // then puts x at 630.
            int start = Math.Max(this.tableContext.method_56(), this.GetRightGap());
            int rowRight = this.right - indentWidth + start;
            if (rowRight - this.cellOffset <= this.GetMaxRight())
            {
                x = rowRight - this.row.Width();
                this.tableContext.method_57(start);
            }
            else
            {
                y = this.GetAvailableArea().Bottom;
                x = PageUtils.smethod_1(this.row, indentWidth);
                this.tableContext.method_57(this.left);
            }
        }
        return new Point(x, y);
    }

    private int GetAlignedX()
    {
        Aspose.Words.Tables.TableAlignment alignment =
            this.row.method_42().method_29().method_23();
        int result;
        // Alignments other than Left and Center add the left gap and twice the right gap. Left
        // adds the right gap once. Center starts from smethod_5, adds twice the right gap and the
        // difference between the context and table offsets.
        switch (alignment)
        {
            default:
                result = PageUtils.smethod_0(this.row);
                result += this.GetLeftGap();
                result += this.GetRightGap()*2;
                break;
            case Aspose.Words.Tables.TableAlignment.Left:
                result = PageUtils.smethod_0(this.row);
                result += this.GetRightGap();
                break;
            case Aspose.Words.Tables.TableAlignment.Center:
                result = PageUtils.smethod_5(this.tableContext, Aspose.Words.Tables.TableAlignment.Center,
                                             this.GetAvailableArea().X, this.GetAvailableArea().Right);
                result += this.GetRightGap()*2;
                int contextOffset = PageUtils.smethod_14(this.tableContext);
                int tableOffset = PageUtils.smethod_15(this.row.method_42());
                result += contextOffset - tableOffset;
                break;
        }
        return result;
    }

    private Rectangle ComputeAvailableArea(LineBreaker lineBreaker, LayoutContent parent)
    {
        // Inside a column, the parent's x and y are added before the query and subtracted from the
        // result, so the returned area is relative to the parent.
        Point origin = this.isColumn
                           ? new Point(parent.vmethod_27(), parent.vmethod_29())
                           : Point.Empty;
        int top = this.row.vmethod_29();
        int height = PageUtils.smethod_20(this.row);
        if (this.row.method_64())
        {
            int spacing = this.row.method_42().method_24().method_42();
            top -= spacing;
            height += spacing;
        }
        Rectangle bounds = new Rectangle(origin.X + parent.GetLeftInset(),
                                         origin.Y + top, parent.GetInnerWidth(),
                                         height);
        Rectangle rectangle = lineBreaker.method_11(bounds);
        if (!origin.IsEmpty)
        {
            return new Rectangle(rectangle.X - origin.X, rectangle.Y - origin.Y, rectangle.Width, rectangle.Height);
        }
        return rectangle;
    }

    private Rectangle GetAvailableArea()
    {
        return this.availableArea;
    }

    private void SetAvailableArea(Rectangle area)
    {
        this.availableArea = area;
    }

    /// <summary>
    /// Example: left 0, right 1000 and an area from 100 to 900 give a left gap of 100, a right gap
    /// of 100 and a GetMaxRight of 900.
    /// </summary>
    private int GetRightGap()
    {
        return this.right - this.GetAvailableArea().Right;
    }

    private int GetLeftGap()
    {
        return this.GetAvailableArea().X - this.left;
    }

    private int GetMaxRight()
    {
        return this.right - this.GetLeftGap();
    }
}
