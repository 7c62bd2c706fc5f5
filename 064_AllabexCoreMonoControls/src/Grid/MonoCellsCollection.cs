using System.Collections;
using System.Collections.Generic;

namespace Allabex.Core.MonoControls.Grid
{
	/// <summary>
	/// The cells of a row, one per column of the grid, made when first asked for.
	/// </summary>
	public class MonoCellsCollection : IEnumerable
	{
		private readonly MonoGridRow row;
		private readonly Dictionary<MonoGridColumn, MonoGridCell> cells = new Dictionary<MonoGridColumn, MonoGridCell>();

		public MonoCellsCollection(MonoGridRow row)
		{
			this.row = row;
		}

		public MonoGridRow Row
		{
			get { return this.row; }
		}

		/// <summary>
		/// The number of columns of the grid.
		/// </summary>
		public int Count
		{
			get { return this.row.Control.Columns.Count; }
		}

		public MonoGridCell this[MonoGridColumn column]
		{
			get
			{
				MonoGridCell cell;
				if (!this.cells.TryGetValue(column, out cell))
				{
					cell = this.row.CreateCell(column);
					this.cells[column] = cell;
				}

				return cell;
			}
		}

		public MonoGridCell this[int index]
		{
			get { return this[this.row.Control.Columns[index]]; }
		}

		public MonoGridCell this[string key]
		{
			get { return this[this.row.Control.Columns[key]]; }
		}

		/// <summary>
		/// The index of the cell of the column with the key (the column's index), -1 when the grid has no such column.
		/// </summary>
		public int IndexOf(string key)
		{
			return this.row.Control.Columns.IndexOf(key);
		}

		/// <summary>
		/// True when the cell of the column has been made.
		/// </summary>
		public bool HasCell(MonoGridColumn column)
		{
			return column != null && this.cells.ContainsKey(column);
		}

		public bool HasCell(int index)
		{
			return index >= 0 && index < this.Count && this.HasCell(this.row.Control.Columns[index]);
		}

		public bool HasCell(string key)
		{
			return this.row.Control.Columns.Exists(key) && this.HasCell(this.row.Control.Columns[key]);
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < this.Count; i++)
				yield return this[i];
		}
	}
}
