// Stands in for Infragistics.Win.UltraWinGrid.UltraGridCell and CellsCollection (Infragistics WinForms,
// commercial, not available here): the cells of a row, by column index or key.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridCell
    {
        private readonly UltraGridBase m_grid;
        private readonly UltraGridRow m_row;
        private readonly DataGridViewCell m_cell;
        private Appearance m_appearance;

        internal UltraGridCell(UltraGridBase grid, UltraGridRow row, DataGridViewCell cell)
        {
            m_grid = grid;
            m_row = row;
            m_cell = cell;
        }

        public UltraGridRow Row { get { return m_row; } }

        public UltraGridColumn Column { get { return m_grid.Wrap(m_cell.OwningColumn); } }

        public object Value
        {
            get { return m_cell.Value; }
            set { m_cell.Value = value; }
        }

        public string Text { get { return System.Convert.ToString(m_cell.FormattedValue); } }

        /// <summary>
        /// Gives the cell's current value, unlike Infragistics, where OriginalValue is the value
        /// the cell had before it was edited.
        /// </summary>
        public object OriginalValue { get { return m_cell.Value; } }

        public bool Selected
        {
            get { return m_cell.Selected; }
            set { m_cell.Selected = value; }
        }

        public Activation Activation
        {
            get { return m_cell.ReadOnly ? Activation.NoEdit : Activation.AllowEdit; }
            set { m_cell.ReadOnly = value != Activation.AllowEdit; }
        }

        public Appearance Appearance
        {
            // A lazily made Appearance that is not tied to the cell style, so changing its colours
            // in place repaints nothing; only assigning a whole Appearance applies its colours,
            // unlike Infragistics, where cell.Appearance.BackColor = x colours the cell.
            get { return m_appearance ?? (m_appearance = new Appearance()); }
            set
            {
                m_appearance = value;
                if (value == null)
                    return;
                if (value.HasBackColor) m_cell.Style.BackColor = value.BackColor;
                if (value.HasForeColor) m_cell.Style.ForeColor = value.ForeColor;
            }
        }

        public string ToolTipText
        {
            get { return m_cell.ToolTipText; }
            set { m_cell.ToolTipText = value; }
        }

        public void Activate()
        {
            m_grid.CurrentCell = m_cell;
        }
    }

    public class CellsCollection : IEnumerable<UltraGridCell>
    {
        private readonly UltraGridBase m_grid;
        private readonly UltraGridRow m_row;

        internal CellsCollection(UltraGridBase grid, UltraGridRow row)
        {
            m_grid = grid;
            m_row = row;
        }

        public int Count { get { return m_row.GridRow.Cells.Count; } }

        public UltraGridCell this[int index] { get { return new UltraGridCell(m_grid, m_row, m_row.GridRow.Cells[index]); } }

        public UltraGridCell this[string key] { get { return this[m_grid.DisplayLayout.Bands[0].Columns[key].Index]; } }

        public UltraGridCell this[UltraGridColumn column] { get { return this[column.Index]; } }

        public bool Exists(string key)
        {
            return m_grid.DisplayLayout.Bands[0].Columns.Exists(key);
        }

        public int IndexOf(string key)
        {
            return m_grid.DisplayLayout.Bands[0].Columns.IndexOf(key);
        }

        public IEnumerator<UltraGridCell> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
