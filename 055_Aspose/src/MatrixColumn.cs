/*
 * Holds one row of cells for a MatrixLayout, with at most one cell per owner column. Arrange
 * reports each cell to the owner's TrackCellExtents. Layout then uses the shared column widths to
 * compute each cell's x, and computes y as the row's method_9 minus the cell's; both are passed to
 * method_12. Rows of a MatrixRow element flagged by method_44 centre their cells instead of using
 * the alignment.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Words;
using Aspose.Words.Math;

internal sealed class MatrixColumn : LayoutBox
{
	private float offset;

	private int childCount;

	private MatrixAlignment alignment;

	private readonly MatrixLayout matrix;

	private readonly bool centered;

	internal MatrixColumn(MatrixLayout owner, OfficeMath officeMath)
		: base(officeMath)
	{
		matrix = owner;
		if (officeMath.method_48().vmethod_17() == ElementKind.MatrixRow)
		{
			centered = ((MatrixRowElement)(object)officeMath.method_48()).method_44();
		}
	}

	internal override void Arrange()
	{
		for (int i = 0; i < method_15().Count; i++)
		{
			LayoutBox cell = (LayoutBox)method_15()[i];
			cell.method_0();
			matrix.TrackCellExtents(cell, i);
			method_3(cell);
		}
	}

	protected override void Layout()
	{
		float maxWidth = 0f;
		if (IsCentered())
		{
			for (int i = 0; i < method_15().Count; i++)
			{
				maxWidth = Math.Max(maxWidth, matrix.GetColumnWidth(i));
			}
		}
		for (int j = 0; j < method_15().Count; j++)
		{
			LayoutBox cell = (LayoutBox)method_15()[j];
			method_14().method_5(cell.method_14());
			float columnWidth = matrix.GetColumnWidth(j);
			// In a centred row each cell's x is half the difference between the widest column and
			// its own column: widths 10 and 20 give x = 5 and 0.
			float x = ((!IsCentered()) ? GetCellOffset(j, cell) : ((maxWidth - columnWidth) / 2f));
			float y = method_9() - cell.method_9();
			if (cell.method_14().imethod_0() == null)
			{
				cell.method_14().method_13(new ClipRegion());
			}
			cell.method_14().imethod_0().method_12(x, y, MatrixOrder.Append);
			// The offset advances by each column width, plus the gap only between columns. From 0,
			// widths 10 and 20 with a gap of 3 put the second column at 13 and make the row 33
			// wide.
			offset += columnWidth;
			if (j < method_15().Count - 1)
			{
				offset += matrix.GetColumnGap();
			}
		}
		rectangleF_0 = new RectangleF(rectangleF_0.X, rectangleF_0.Y, IsCentered() ? maxWidth : offset, rectangleF_0.Height);
		method_1();
	}

	private float GetCellOffset(int column, LayoutBox cell)
	{
		float columnWidth = matrix.GetColumnWidth(column);
		switch (alignment)
		{
		case MatrixAlignment.Center:
			return offset + columnWidth / 2f - cell.rectangleF_0.Width / 2f;
		case MatrixAlignment.Left:
			return offset;
		case MatrixAlignment.Right:
			return offset + columnWidth - cell.rectangleF_0.Width;
		// The default alignment lines up anchors: a left extent of 7 and an anchor of 3 give x =
		// offset + 4. A NaN from method_12 uses half the cell width instead.
		default:
		{
			float leftExtent = matrix.GetLeftExtent(column);
			float anchor = (float.IsNaN(cell.method_12()) ? (cell.rectangleF_0.Width / 2f) : cell.method_12());
			return offset + leftExtent - anchor;
		}
		}
	}

	internal override void AddChild(LayoutBox child)
	{
		// A cell beyond the owner's column count throws IndexOutOfRangeException.
		if (childCount >= matrix.GetColumnCount())
		{
			throw new IndexOutOfRangeException("Cannot add column at this index");
		}
		base.AddChild(child);
		childCount++;
	}

	internal override bool IsStretchable()
	{
		return false;
	}

	internal MatrixLayout GetMatrix()
	{
		return matrix;
	}

	internal MatrixAlignment GetAlignment()
	{
		return alignment;
	}

	internal void SetAlignment(MatrixAlignment value)
	{
		alignment = value;
	}

	internal bool IsCentered()
	{
		return centered;
	}
}
