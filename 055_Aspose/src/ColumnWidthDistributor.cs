/*
 * Shares an available width among a collection's columns using integer arithmetic on one running
 * surplus, remainingWidth. Distribute first resets the totals and sets every column to its
 * MinWidth. Then, while the surplus stays positive, it runs growth passes one after another,
 * ending with an even spread. While the surplus is negative, it runs shrink passes that take width
 * back from columns above their MinWidth. Each pass reads and updates remainingWidth and the
 * per-type totals, so later passes see what earlier ones left.
 */
using System;
using Aspose.Words.Tables;

internal sealed class ColumnWidthDistributor
{
	private int remainingWidth;

	private int autoCount;

	private int fixedCount;

	private int percentCount;

	private int autoMinTotal;

	private int autoMaxTotal;

	private int fixedMaxTotal;

	private int percentTotal;

	internal void Distribute(ColumnCollection columns, bool growPercent, int availableWidth)
	{
		// ComputeTotals must run first, because every later pass relies on the reset totals and on
		// AllocatedWidth starting at MinWidth.
		this.ComputeTotals(columns, availableWidth);
		if (0 < this.remainingWidth && 0 < this.percentCount)
		{
			this.ApplyPercentWidths(columns, availableWidth);
		}
		if (0 < this.remainingWidth)
		{
			this.ApplyFixedWidths(columns);
		}
		if (0 < this.remainingWidth && 0 < this.autoCount)
		{
			this.GrowAutoColumns(columns);
		}
		if (0 < this.remainingWidth && growPercent && 5000 > this.percentTotal)
		{
			this.GrowPercentColumns(columns);
		}
		if (0 < this.remainingWidth && 0 < this.fixedCount)
		{
			this.GrowFixedColumns(columns);
		}
		if (0 < this.remainingWidth)
		{
			this.SpreadEvenly(columns);
		}
		if (0 > this.remainingWidth)
		{
			this.ShrinkAutoColumns(columns);
		}
		if (0 > this.remainingWidth)
		{
			this.ShrinkFixedColumns(columns);
		}
		if (0 > this.remainingWidth)
		{
			this.ShrinkPercentColumns(columns);
		}
	}

	private void ComputeTotals(ColumnCollection columns, int availableWidth)
	{
		// The surplus is availableWidth less columns.int_1 and every MinWidth; for example, 1000 -
		// 100 - (200 + 300) leaves 400.
		this.remainingWidth = availableWidth - columns.int_1;
		// The totals are instance fields, so they are zeroed on each call to keep an earlier run's
		// figures out.
		this.autoCount = (this.fixedCount = (this.percentCount = (this.autoMinTotal = (this.autoMaxTotal = (this.fixedMaxTotal = (this.percentTotal = 0))))));
		int i = 0;
		while (i < columns.method_4())
		{
			ColumnSpec column = columns.method_1(i);
			// Raising MaxWidth to at least MinWidth keeps it a weight no smaller than the minimum
			// when columns are later grown by MaxWidth.
			column.MaxWidth = Math.Max(column.MaxWidth, column.MinWidth);
			column.AllocatedWidth = column.MinWidth;
			this.remainingWidth -= column.MinWidth;
			switch (column.CellWidth.Type)
			{
			case PreferredWidthType.Auto:
				this.autoCount++;
				this.autoMinTotal += column.MinWidth;
				this.autoMaxTotal += column.MaxWidth;
				break;
			case PreferredWidthType.Points:
				this.fixedCount++;
				this.fixedMaxTotal += column.MaxWidth;
				break;
			case PreferredWidthType.Percent:
				this.percentCount++;
				this.percentTotal += column.CellWidth.method_1();
				break;
			}
			i++;
		}
	}

	private void ApplyPercentWidths(ColumnCollection columns, int availableWidth)
	{
		// Percent widths are taken of the width net of int_1, not of the surplus; for example,
		// Value 50 of 900 gives 450, or MinWidth if that is larger.
		int num = availableWidth - columns.int_1;
		for (int i = 0; i < columns.method_4(); i++)
		{
			ColumnSpec column = columns.method_1(i);
			if (column.CellWidth.method_6())
			{
				int num2 = Math.Max(column.MinWidth, (int)((double)column.CellWidth.Value * (double)num / 100.0));
				// The surplus moves by the difference between the old and new allocation, so it
				// stays equal to the width not yet given out.
				this.remainingWidth += column.AllocatedWidth - num2;
				column.AllocatedWidth = num2;
			}
		}
	}

	private void ApplyFixedWidths(ColumnCollection columns)
	{
		for (int i = 0; i < columns.method_4(); i++)
		{
			ColumnSpec column = columns.method_1(i);
			// Only raises a column to its method_2() width; a column already wider is left alone.
			if (column.CellWidth.method_5() && column.CellWidth.method_2() > column.AllocatedWidth)
			{
				this.remainingWidth += column.AllocatedWidth - column.CellWidth.method_2();
				column.AllocatedWidth = column.CellWidth.method_2();
			}
		}
	}

	private void GrowAutoColumns(ColumnCollection columns)
	{
		int num = this.autoMaxTotal;
		// Adding autoMinTotal back puts those minimums into the pool shared by MaxWidth weight; no
		// share falls below a column's current allocation.
		this.remainingWidth += this.autoMinTotal;
		for (int i = 0; i < columns.method_4(); i++)
		{
			ColumnSpec column = columns.method_1(i);
			if (column.CellWidth.method_4() && num != 0)
			{
				// The divisor num shrinks by each column's weight, so the last weighted column
				// takes all that is left; for example, a pool of 600 with weights 100 and 200
				// gives 200, then 400.
				int num2 = Math.Max(column.AllocatedWidth, this.remainingWidth * column.MaxWidth / num);
				this.remainingWidth -= num2;
				num -= column.MaxWidth;
				column.AllocatedWidth = num2;
			}
		}
	}

	private void GrowPercentColumns(ColumnCollection columns)
	{
		for (int i = 0; i < columns.method_4(); i++)
		{
			ColumnSpec column = columns.method_1(i);
			if (column.CellWidth.method_6())
			{
				// Each share is the surplus times this column's method_1() over what remains of
				// percentTotal, which is used up here, so the last column gets the rest; the loop
				// stops once surplus or total reaches zero.
				int num = this.remainingWidth * column.CellWidth.method_1() / this.percentTotal;
				this.remainingWidth -= num;
				this.percentTotal -= column.CellWidth.method_1();
				column.AllocatedWidth += num;
				if (this.remainingWidth == 0 || this.percentTotal == 0)
				{
					break;
				}
			}
		}
	}

	private void GrowFixedColumns(ColumnCollection columns)
	{
		for (int i = 0; i < columns.method_4(); i++)
		{
			ColumnSpec column = columns.method_1(i);
			if (column.CellWidth.method_5())
			{
				// This is the same consuming proportional split, weighted by MaxWidth against
				// fixedMaxTotal.
				int num = this.remainingWidth * column.MaxWidth / this.fixedMaxTotal;
				this.remainingWidth -= num;
				this.fixedMaxTotal -= column.MaxWidth;
				column.AllocatedWidth += num;
			}
		}
	}

	private void SpreadEvenly(ColumnCollection columns)
	{
		int num = columns.method_4();
		int i = num;
		// Walks from the last column to the first, giving each the surplus divided by the columns
		// left, so truncation leftovers pass to earlier columns; for example, 10 over three gives
		// 3, 3, then 4.
		while (0 < i--)
		{
			int num2 = this.remainingWidth / num;
			this.remainingWidth -= num2;
			num--;
			columns.method_1(i).AllocatedWidth += num2;
		}
	}

	private void ShrinkAutoColumns(ColumnCollection columns)
	{
		// First sums the slack above MinWidth of matching columns; the second loop then takes
		// shares of the deficit in proportion to each column's slack.
		int num = 0;
		for (int i = columns.method_4() - 1; i >= 0; i--)
		{
			ColumnSpec column = columns.method_1(i);
			if (column.CellWidth.method_4())
			{
				num += column.AllocatedWidth - column.MinWidth;
			}
		}
		int j;
		for (j = columns.method_4() - 1; j >= 0; j--)
		{
			if (num <= 0)
			{
				break;
			}
			ColumnSpec column2 = columns.method_1(j);
			if (column2.CellWidth.method_4())
			{
				int num2 = column2.AllocatedWidth - column2.MinWidth;
				// The deficit is negative, so each share shrinks the column; integer division
				// truncates toward zero and the divisor shrinks, so the last column handled takes
				// the rest, for example a deficit of -60 with slacks 200 then 100 gives -40, then
				// -20.
				int num3 = this.remainingWidth * num2 / num;
				column2.AllocatedWidth += num3;
				this.remainingWidth -= num3;
				num -= num2;
				// Stops as soon as the deficit is covered.
				if (this.remainingWidth >= 0)
				{
					break;
				}
			}
		}
	}

	private void ShrinkFixedColumns(ColumnCollection columns)
	{
		// Uses the same slack-proportional shrink as ShrinkAutoColumns, over columns passing
		// method_5.
		int num = 0;
		for (int i = columns.method_4() - 1; i >= 0; i--)
		{
			ColumnSpec column = columns.method_1(i);
			if (column.CellWidth.method_5())
			{
				num += column.AllocatedWidth - column.MinWidth;
			}
		}
		int j;
		for (j = columns.method_4() - 1; j >= 0; j--)
		{
			if (num <= 0)
			{
				break;
			}
			ColumnSpec column2 = columns.method_1(j);
			if (column2.CellWidth.method_5())
			{
				int num2 = column2.AllocatedWidth - column2.MinWidth;
				int num3 = this.remainingWidth * num2 / num;
				column2.AllocatedWidth += num3;
				this.remainingWidth -= num3;
				num -= num2;
				if (this.remainingWidth >= 0)
				{
					break;
				}
			}
		}
	}

	private void ShrinkPercentColumns(ColumnCollection columns)
	{
		// The last shrink pass, using the same pattern over columns passing method_6.
		int num = 0;
		for (int i = columns.method_4() - 1; i >= 0; i--)
		{
			ColumnSpec column = columns.method_1(i);
			if (column.CellWidth.method_6())
			{
				num += column.AllocatedWidth - column.MinWidth;
			}
		}
		int j;
		for (j = columns.method_4() - 1; j >= 0; j--)
		{
			if (num <= 0)
			{
				break;
			}
			ColumnSpec column2 = columns.method_1(j);
			if (column2.CellWidth.method_6())
			{
				int num2 = column2.AllocatedWidth - column2.MinWidth;
				int num3 = this.remainingWidth * num2 / num;
				column2.AllocatedWidth += num3;
				this.remainingWidth -= num3;
				num -= num2;
				if (this.remainingWidth >= 0)
				{
					break;
				}
			}
		}
	}
}
