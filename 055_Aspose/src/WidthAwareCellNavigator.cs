/*
 * Moves the cursor one row up or down per TryAdvance call, then selects the cell whose running
 * width total first reaches the start cell's right edge. If that fails on the row next to the
 * start, it falls back once to the start's cell index.
 */
using System;

using Aspose.Words.Tables;

internal sealed class WidthAwareCellNavigator : CellNavigator
{
	private readonly int rowStep;

	private readonly double cellRightEdge;

	private bool hasWrapped;

	internal WidthAwareCellNavigator(NavigationContext navigationContext)
		: base(navigationContext)
	{
		switch (navigationContext.GetMode())
		{
			default:
				CellNavigator.ReportInvalidMode();
				break;
			case NavigationMode.Up:
				rowStep = -1;
				break;
			case NavigationMode.Down:
				rowStep = 1;
				break;
		}
		cellRightEdge = GetCellRightEdge(cursor.GetCell());
	}

	/// <summary>
	/// Widths 100, 50, 80 at index 1 give edge 150.
	/// </summary>
	private static double GetCellRightEdge(Cell cell)
	{
		double num = 0.0;
		Row parentRow = cell.ParentRow;

		for (int i = 0; i <= cell.GetCellIndex(); i++)
		{
			num += parentRow.Cells[i].CellFormat.Width;
		}

		return num;
	}

	protected override bool TryAdvance()
	{
		if (hasWrapped)
		{
			return false;
		}

		bool flag = cursor.TryMoveRows(rowStep);

		if (flag)
		{
			flag = TrySnapToColumn();

			if (!flag && Math.Abs(cursor.GetRowIndex() - context.GetStartCursor().GetRowIndex()) == 1)
			{
				cursor.SetCellIndex(0);
				flag = cursor.TryMoveCells(context.GetStartCursor().GetCellIndex());
				// Blocks all later advances, so the fallback happens at most once.
				hasWrapped = true;
			}
		}

		return flag;
	}

	private bool TrySnapToColumn()
	{
		CellCollection cells = context.GetStartCursor().GetCell().GetParentTable().Rows[cursor.GetRowIndex()].Cells;

		double num = 0.0;

		int i;

		bool result = false;

		for (i = 0; i < cells.Count; i++)
		{
			double num2 = num + cells[i].CellFormat.Width;

			// The 1E-13 tolerance absorbs floating-point rounding when edges line up.
			if (result = (num2 >= cellRightEdge - 1E-13))
			{
				break;
			}

			num = num2;
		}

		if (result)
		{
			cursor = new CellCursor(cells[i]);
		}

		return result;
	}
}
