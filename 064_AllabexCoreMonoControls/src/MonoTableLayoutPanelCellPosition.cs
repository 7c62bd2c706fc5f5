/*
 * A value type holding a column and a row for a table layout panel. The constructor takes the
 * column first and rejects values below -1, so -1 is the lowest allowed. The property setters do
 * no such check. Equals and the == operator both compare row and column.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Provides position information of a row and column in a MonoTableLayoutPanel
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct MonoTableLayoutPanelCellPosition
	{
		private int m_row;
		private int m_column;

		public MonoTableLayoutPanelCellPosition(int column, int row)
		{
			// The row is checked before the column, so if both are invalid the row error is
			// thrown.
			if (row < -1) throw new ArgumentOutOfRangeException("row InvalidArgument row " + row.ToString(CultureInfo.CurrentCulture));
			if (column < -1) throw new ArgumentOutOfRangeException("column InvalidArgument column " + column.ToString(CultureInfo.CurrentCulture));
			m_row = row;
			m_column = column;
		}

		public int Row
		{
			get => m_row;
			set => m_row = value;
		}

		public int Column
		{
			get => m_column;
			set => m_column = value;
		}

		
		public override bool Equals(object other)
		{
			if (!(other is MonoTableLayoutPanelCellPosition)) return false;
			MonoTableLayoutPanelCellPosition pos = (MonoTableLayoutPanelCellPosition)other;
			return (pos.m_row == m_row && pos.m_column == m_column);
		}

		public static bool operator ==(MonoTableLayoutPanelCellPosition p1, MonoTableLayoutPanelCellPosition p2)
		{
			return (p1.Row == p2.Row && p1.Column == p2.Column);
		}

		public static bool operator !=(MonoTableLayoutPanelCellPosition p1, MonoTableLayoutPanelCellPosition p2)
		{
			return !(p1 == p2);
		}

		public override string ToString()
		{
			// Column first, then row: column 2 and row 5 gives "2,5", formatted with the current
			// culture.
			return Column.ToString(CultureInfo.CurrentCulture) + "," + Row.ToString(CultureInfo.CurrentCulture);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
