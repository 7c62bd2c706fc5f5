// Stands in for Infragistics.Win.UltraWinGrid.UltraGridColumn and ColumnHeader (Infragistics WinForms,
// commercial, not available here): a column of a grid over the DataGridView's column.
using System;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridColumn
    {
        private readonly UltraGridBase m_grid;
        private DataGridViewColumn m_column;
        private readonly ColumnHeader m_header;
        private ColumnStyle m_style;
        private Activation m_cellActivation;
        private Appearance m_cellAppearance;

        internal UltraGridColumn(UltraGridBase grid, DataGridViewColumn column)
        {
            m_grid = grid;
            m_column = column;
            m_header = new ColumnHeader(this);
        }

        internal DataGridViewColumn GridColumn { get { return m_column; } }

        public string Key
        {
            get { return string.IsNullOrEmpty(m_column.DataPropertyName) ? m_column.Name : m_column.DataPropertyName; }
        }

        public int Index { get { return m_column.Index; } }

        public ColumnHeader Header { get { return m_header; } }

        public bool Hidden
        {
            get { return !m_column.Visible; }
            set { m_column.Visible = !value; }
        }

        public int Width
        {
            get { return m_column.Width; }
            set
            {
                m_column.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
                m_column.Width = Math.Max(value, m_column.MinimumWidth);
            }
        }

        public int MinWidth
        {
            get { return m_column.MinimumWidth; }
            set { m_column.MinimumWidth = Math.Max(2, value); }
        }

        public Type DataType { get { return m_column.ValueType; } }

        /// <summary>
        /// Only stored: no limit is put on the DataGridView column's width, unlike Infragistics,
        /// where MaxWidth caps resizing.
        /// </summary>
        public int MaxWidth { get; set; }

        public string Format
        {
            get { return m_column.DefaultCellStyle.Format; }
            set { m_column.DefaultCellStyle.Format = value; }
        }

        public string NullText
        {
            get { return Convert.ToString(m_column.DefaultCellStyle.NullValue); }
            set { m_column.DefaultCellStyle.NullValue = value; }
        }

        public Activation CellActivation
        {
            get { return m_cellActivation; }
            set
            {
                m_cellActivation = value;
                m_column.ReadOnly = value != Activation.AllowEdit;
            }
        }

        public Appearance CellAppearance
        {
            // Same as the cell's Appearance: changing the returned object in place leaves the
            // column style as it is, and only assigning a whole Appearance applies its colours.
            get { return m_cellAppearance ?? (m_cellAppearance = new Appearance()); }
            set
            {
                m_cellAppearance = value;
                if (value == null)
                    return;
                if (value.HasBackColor) m_column.DefaultCellStyle.BackColor = value.BackColor;
                if (value.HasForeColor) m_column.DefaultCellStyle.ForeColor = value.ForeColor;
            }
        }

        /// <summary>The editor of the column's cells; CheckBox turns the column into a check-box column.</summary>
        public ColumnStyle Style
        {
            get { return m_style; }
            set
            {
                m_style = value;
                // Any other style is only stored and the column keeps its editor, unlike
                // Infragistics, where styles such as a drop-down list change the cell editor.
                if (value == ColumnStyle.CheckBox && !(m_column is DataGridViewCheckBoxColumn))
                    Replace(new DataGridViewCheckBoxColumn());
            }
        }

        /// <summary>
        /// Only stored; the cells get no auto-completion.
        /// </summary>
        public AutoCompleteMode AutoCompleteMode { get; set; }

        /// <summary>What a click on a cell of the column does (RowSelect: selects the row, no editing).</summary>
        public CellClickAction CellClickAction
        {
            get { return m_cellClickAction; }
            set
            {
                m_cellClickAction = value;
                // RowSelect and CellSelect make the column read-only; setting Edit afterwards
                // leaves it read-only here.
                if (value == CellClickAction.RowSelect || value == CellClickAction.CellSelect)
                    m_column.ReadOnly = true;
            }
        }

        private CellClickAction m_cellClickAction;

        /// <summary>
        /// Only stored: the cells show no drop-down of the list's items, unlike Infragistics, where
        /// a column's ValueList supplies such a list.
        /// </summary>
        public ValueList ValueList { get; set; }

        public object Tag
        {
            get { return m_column.Tag; }
            set { m_column.Tag = value; }
        }

        public SortIndicator SortIndicator
        {
            get { return m_column.HeaderCell.SortGlyphDirection == SortOrder.Descending ? SortIndicator.Descending : m_column.HeaderCell.SortGlyphDirection == SortOrder.Ascending ? SortIndicator.Ascending : SortIndicator.None; }
            set
            {
                if (value == SortIndicator.Ascending) m_grid.Sort(m_column, System.ComponentModel.ListSortDirection.Ascending);
                else if (value == SortIndicator.Descending) m_grid.Sort(m_column, System.ComponentModel.ListSortDirection.Descending);
            }
        }

        /// <summary>Fits the width of the column to its contents.</summary>
        public void PerformAutoResize()
        {
            m_column.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
            m_grid.AutoResizeColumn(m_column.Index, DataGridViewAutoSizeColumnMode.AllCells);
        }

        private void Replace(DataGridViewColumn replacement)
        {
            var index = m_column.Index;
            replacement.Name = m_column.Name;
            replacement.DataPropertyName = m_column.DataPropertyName;
            replacement.HeaderText = m_column.HeaderText;
            replacement.Visible = m_column.Visible;
            replacement.Width = m_column.Width;
            replacement.ReadOnly = m_column.ReadOnly;
            replacement.DisplayIndex = m_column.DisplayIndex;
            var old = m_column;
            m_column = replacement;
            if (index >= 0)
            {
                m_grid.Columns.RemoveAt(index);
                m_grid.Columns.Insert(index, replacement);
            }
            m_grid.RebindWrapper(old, this);
        }
    }

    public class ColumnHeader
    {
        private readonly UltraGridColumn m_column;

        internal ColumnHeader(UltraGridColumn column)
        {
            m_column = column;
        }

        public string Caption
        {
            get { return m_column.GridColumn.HeaderText; }
            set { m_column.GridColumn.HeaderText = value; }
        }

        public int VisiblePosition
        {
            get { return m_column.GridColumn.DisplayIndex; }
            set
            {
                var grid = m_column.GridColumn.DataGridView;
                m_column.GridColumn.DisplayIndex = grid == null ? value : Math.Min(Math.Max(0, value), grid.Columns.Count - 1);
            }
        }

        /// <summary>
        /// Only stored; the header cell's style is not changed.
        /// </summary>
        public Appearance Appearance { get; set; }

        public string ToolTipText
        {
            get { return m_column.GridColumn.ToolTipText; }
            set { m_column.GridColumn.ToolTipText = value; }
        }
    }

    public enum SortIndicator { Default, None, Ascending, Descending, Disabled }
}
