/*
 * Lays out the rows (MatrixColumn objects) of a matrix-like element. The column and row gaps come
 * from the element's spacing rules, and callers can override them with the setters. Arrange runs
 * in two passes so every row's cells feed the per-column arrays before any row's method_0 runs.
 * Layout then stacks the rows downward, and for matrices and arrays it passes a value to method_10
 * based on vertical justification.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Words;
using Aspose.Words.Math;

internal class MatrixLayout : LayoutBox
{
	private readonly int columnCount;

	/// <summary>
	/// These three arrays are written only in TrackCellExtents through Math.Max, so each holds the
	/// largest value seen for its column.
	/// </summary>
	private readonly float[] columnWidths;

	private readonly float[] leftExtents;

	private readonly float[] rightExtents;

	private float columnGap;

	private float rowGap;

	internal MatrixLayout(OfficeMath officeMath)
		: this(officeMath, ((MatrixElement)(object)officeMath.method_48()).method_58().method_6())
	{
	}

	internal MatrixLayout(OfficeMath officeMath, int columns)
		: base(officeMath)
	{
		columnCount = columns;
		columnWidths = new float[columnCount];
		rightExtents = new float[columnCount];
		leftExtents = new float[columnCount];
		columnGap = ComputeColumnGap(officeMath);
		rowGap = ComputeRowGap(officeMath);
	}

	private static float ComputeColumnGap(OfficeMath officeMath)
	{
		if (officeMath.method_48().vmethod_17() != ElementKind.Matrix)
		{
			return officeMath.method_49().method_110();
		}
		MatrixElement matrix = (MatrixElement)(object)officeMath.method_48();
		// Multiple halves the spacing factor, so a value of 3 gives 1.5 times method_110(), the
		// same as OneAndHalf.
		switch (matrix.method_48())
		{
		case LineSpacingRule.OneAndHalf:
			return officeMath.method_49().method_110() * 1.5f;
		case LineSpacingRule.Double:
			return officeMath.method_49().method_110() * 2f;
		case LineSpacingRule.Exactly:
			return (float)UnitConverter.smethod_37(matrix.method_46());
		case LineSpacingRule.Multiple:
			return officeMath.method_49().method_110() * matrix.method_46() / 2f;
		default:
			return officeMath.method_49().method_110();
		}
	}

	private static float ComputeRowGap(OfficeMath officeMath)
	{
		LineSpacingRule rule = LineSpacingRule.Single;
		float spacing = 0f;
		switch (officeMath.method_48().vmethod_17())
		{
		case ElementKind.Array:
		{
			ArrayElement array = (ArrayElement)(object)officeMath.method_48();
			rule = array.method_50();
			spacing = array.method_52();
			break;
		}
		case ElementKind.Fraction:
		{
			FractionElement fraction = (FractionElement)(object)officeMath.method_48();
			// Only NoBar and Undefined fractions get the OneAndHalf gap. Other fractions, like
			// kinds not listed here, keep Single and get a gap of 0.
			if (fraction.method_44() == FractionType.Undefined || fraction.method_44() == FractionType.NoBar)
			{
				rule = LineSpacingRule.OneAndHalf;
			}
			break;
		}
		case ElementKind.OMathPara:
			rule = LineSpacingRule.OneAndHalf;
			break;
		case ElementKind.Matrix:
		{
			MatrixElement matrix = (MatrixElement)(object)officeMath.method_48();
			rule = matrix.method_54();
			spacing = matrix.method_56();
			break;
		}
		}
		switch (rule)
		{
		case LineSpacingRule.OneAndHalf:
			return officeMath.method_49().method_110() * 0.5f;
		case LineSpacingRule.Double:
			return officeMath.method_49().method_110();
		case LineSpacingRule.Exactly:
			return (float)UnitConverter.smethod_38(spacing);
		// In Multiple, a spacing of 2 adds nothing: 4 gives one method_110(), 3 gives half of it
		// and 1 gives minus half. The result is 0 when AngleUtils.smethod_9(spacing) is true.
		case LineSpacingRule.Multiple:
			if (!AngleUtils.smethod_9(spacing))
			{
				return officeMath.method_49().method_110() * (spacing / 2f - 1f);
			}
			return 0f;
		default:
			return 0f;
		}
	}

	protected override void Layout()
	{
		Arrange();
		float width = rectangleF_0.Width;
		float height = rectangleF_0.Height;
		for (int i = 0; i < method_15().Count; i++)
		{
			LayoutBox row = (LayoutBox)method_15()[i];
			method_14().method_5(row.method_14());
			if (row.method_14().imethod_0() == null)
			{
				row.method_14().method_13(new ClipRegion());
			}
			// The row gap is added only before rows after the first. From 0, rows 10 and 12 high
			// with a gap of 2 put the second row at 12 and end at 24. The width ends as the last
			// row's width.
			height += ((i > 0) ? rowGap : 0f);
			row.method_14().imethod_0().method_12(0f, height, MatrixOrder.Append);
			height += row.rectangleF_0.Height;
			width = row.rectangleF_0.Width;
		}
		rectangleF_0 = new RectangleF(rectangleF_0.X, rectangleF_0.Y, width, height);
		method_1();
		AlignBaseline();
	}

	private void AlignBaseline()
	{
		if (method_17().method_48().vmethod_17() == ElementKind.Matrix || method_17().method_48().vmethod_17() == ElementKind.Array)
		{
			// Top passes the first row's method_9 value to method_10. Bottom passes the total
			// height minus the last row's height below its method_9. Any other value makes no call
			// here.
			switch ((VerticalJustification)method_17().method_48().method_20(15230))
			{
			case VerticalJustification.Top:
			{
				LayoutBox firstRow = (LayoutBox)method_15()[0];
				method_10(firstRow.method_9());
				break;
			}
			case VerticalJustification.Bottom:
			{
				LayoutBox lastRow = (LayoutBox)method_15()[method_15().Count - 1];
				method_10(rectangleF_0.Height - (lastRow.rectangleF_0.Height - lastRow.method_9()));
				break;
			}
			}
		}
	}

	internal override void Arrange()
	{
		// This loop must finish before the next one, so that every row's cells are in the column
		// arrays before any row's method_0 runs.
		foreach (MatrixColumn item in method_15())
		{
			item.Arrange();
		}
		foreach (MatrixColumn item2 in method_15())
		{
			item2.method_0();
		}
	}

	internal void TrackCellExtents(LayoutBox cell, int column)
	{
		// A cell with no anchor (NaN) splits its width evenly. A cell with an anchor has the
		// anchor as its left extent: width 10 anchored at 3 gives 3 and 7. A later cell 6 wide
		// anchored at 5 raises the left extent to 5, making the column 12, wider than either cell.
		if (float.IsNaN(cell.method_12()))
		{
			leftExtents[column] = Math.Max(leftExtents[column], cell.rectangleF_0.Width / 2f);
			rightExtents[column] = Math.Max(rightExtents[column], cell.rectangleF_0.Width / 2f);
		}
		else
		{
			leftExtents[column] = Math.Max(leftExtents[column], cell.method_12());
			rightExtents[column] = Math.Max(rightExtents[column], cell.rectangleF_0.Width - cell.method_12());
		}
		columnWidths[column] = Math.Max(columnWidths[column], leftExtents[column] + rightExtents[column]);
	}

	internal float GetColumnWidth(int column)
	{
		return columnWidths[column];
	}

	internal float GetLeftExtent(int column)
	{
		return leftExtents[column];
	}

	internal override bool IsStretchable()
	{
		return false;
	}

	internal float GetColumnGap()
	{
		return columnGap;
	}

	internal void SetColumnGap(float value)
	{
		columnGap = value;
	}

	internal float GetRowGap()
	{
		return rowGap;
	}

	internal void SetRowGap(float value)
	{
		rowGap = value;
	}

	internal int GetColumnCount()
	{
		return columnCount;
	}
}
