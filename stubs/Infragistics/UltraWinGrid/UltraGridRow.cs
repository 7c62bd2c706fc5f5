// Stands in for Infragistics.Win.UltraWinGrid.UltraGridRow (Infragistics WinForms, commercial, not available
// here): a row of a grid over the DataGridView's row.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridRow
    {
        private readonly UltraGridBase m_grid;
        private readonly DataGridViewRow m_row;
        private readonly CellsCollection m_cells;
        private Appearance m_appearance;

        internal UltraGridRow(UltraGridBase grid, DataGridViewRow row)
        {
            m_grid = grid;
            m_row = row;
            m_cells = new CellsCollection(grid, this);
        }

        internal DataGridViewRow GridRow { get { return m_row; } }

        public CellsCollection Cells { get { return m_cells; } }

        public int Index { get { return m_row.Index; } }

        public int VisibleIndex { get { return m_row.Index; } }

        public UltraGridBand Band { get { return m_grid.DisplayLayout.Bands[0]; } }

        /// <summary>The object of the data source the row shows (a DataRowView for a DataTable).</summary>
        public object ListObject { get { return m_row.DataBoundItem; } }

        public bool Selected
        {
            get { return m_row.Selected; }
            set { m_row.Selected = value; }
        }

        public bool Hidden
        {
            get { return !m_row.Visible; }
            set
            {
                // The DataGridView cannot hide the row of the current position: the binding is
                // suspended while the row is hidden.
                CurrencyManager manager = null;
                if (value && m_grid.DataSource != null && m_grid.BindingContext != null)
                    manager = m_grid.BindingContext[m_grid.DataSource, m_grid.DataMember] as CurrencyManager;
                if (value && m_grid.CurrentRow == m_row)
                    m_grid.CurrentCell = null;
                if (manager != null && manager.Position == m_row.Index)
                {
                    // The position moves to another shown row first.
                    foreach (DataGridViewRow other in m_grid.GridRows)
                    {
                        if (other != m_row && other.Visible && !other.IsNewRow)
                        {
                            manager.Position = other.Index;
                            break;
                        }
                    }
                }
                m_row.Visible = !value;
            }
        }

        public bool IsDataRow { get { return !m_row.IsNewRow; } }

        /// <summary>Whether the row shows an expansion indicator (a DataGridView row has no child rows to show).</summary>
        public ShowExpansionIndicator ExpansionIndicator { get; set; }

        /// <summary>Commits the edits of the row to its data source.</summary>
        public bool Update()
        {
            if (m_grid.CurrentRow == m_row && m_grid.IsCurrentCellInEditMode)
                m_grid.EndEdit();
            var view = m_row.DataBoundItem as System.Data.DataRowView;
            if (view != null)
                view.EndEdit();
            return true;
        }

        public bool IsFilteredOut { get { return !m_row.Visible; } }

        public bool IsActiveRow { get { return m_grid.CurrentRow == m_row; } }

        public object Tag
        {
            get { return m_row.Tag; }
            set { m_row.Tag = value; }
        }

        public Appearance Appearance
        {
            get { return m_appearance ?? (m_appearance = new Appearance()); }
            set
            {
                m_appearance = value;
                if (value == null)
                    return;
                if (value.HasBackColor) m_row.DefaultCellStyle.BackColor = value.BackColor;
                if (value.HasForeColor) m_row.DefaultCellStyle.ForeColor = value.ForeColor;
            }
        }

        public Activation Activation
        {
            get { return m_row.ReadOnly ? Activation.NoEdit : Activation.AllowEdit; }
            set { m_row.ReadOnly = value != Activation.AllowEdit; }
        }

        /// <summary>Makes the row the active one.</summary>
        public bool Activate()
        {
            m_grid.ActiveRow = this;
            return m_grid.CurrentRow == m_row;
        }

        public void Delete()
        {
            m_grid.GridRows.Remove(m_row);
        }

        public void Refresh()
        {
            m_grid.InvalidateRow(m_row.Index);
        }
    }
}
