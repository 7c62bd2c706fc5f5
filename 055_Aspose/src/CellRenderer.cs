/*
 * Renders one column by wrapping each of its rows in a CellContentRenderer that shares the
 * column's origin and index, between the visitor's cell enter and leave calls.
 */
using System;
using System.Collections;

internal sealed class CellRenderer : RenderItem
{
	/// <summary>
	/// int.MinValue marks the index as not yet computed.
	/// </summary>
	private int columnIndex = int.MinValue;
	
	internal CellRenderer(LayoutNode column) : base(column)
	{
	}

	internal override void Accept(RenderVisitor visitor)
	{
		ColumnLayout column = (ColumnLayout) this.Node;
		visitor.VisitCellEnter(this);
		
		// rows
		System.Collections.ArrayList rows = column.GetRows();
		foreach (ColumnLayout row in rows)
		{
			CellContentRenderer rb = new CellContentRenderer(row, 
					this.Node.GetOrigin(),
					this.GetColumnIndex());
			rb.Accept(visitor);
		}
		
		visitor.VisitCellLeave(this);
	}
	
	/// <summary>
	/// Column index.
	/// </summary>
	internal int GetColumnIndex()
	{
		if (this.columnIndex == int.MinValue)
		{
			// The index is computed on first use and cached, so every row of this column reuses
			// it.
			this.columnIndex = ColumnLayout.IndexOf((ColumnLayout) Node);
		}
		return this.columnIndex;
	}			
}
