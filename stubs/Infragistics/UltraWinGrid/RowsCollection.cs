// Stands in for Infragistics.Win.UltraWinGrid.RowsCollection and SelectedRowsCollection (Infragistics WinForms,
// commercial, not available here): the rows of a grid and its selected rows, over the DataGridView's rows.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGridBase m_grid;

        internal RowsCollection(UltraGridBase grid)
        {
            m_grid = grid;
        }

        /// <summary>Number of data rows (the DataGridView's new-row line is not counted).</summary>
        public int Count
        {
            get { return m_grid.GridRows.Count - (m_grid.AllowUserToAddRows && m_grid.GridRows.Count > 0 ? 1 : 0); }
        }

        public UltraGridRow this[int index] { get { return m_grid.Wrap(m_grid.GridRows[index]); } }

        /// <summary>Every data row; <paramref name="rowTypes"/> and <paramref name="band"/> only say which rows of a
        /// multi-band grid are meant (a DataGridView has one band).</summary>
        public IEnumerable<UltraGridRow> GetRowEnumerator(GridRowType rowTypes, UltraGridBand band, UltraGridBand lowestBand)
        {
            return Enumerate();
        }

        public IEnumerable<UltraGridRow> GetRowEnumerator(GridRowType rowTypes)
        {
            return Enumerate();
        }

        public IEnumerable<UltraGridRow> GetAllNonGroupByRows()
        {
            return Enumerate();
        }

        public UltraGridRow GetRowWithListIndex(int listIndex)
        {
            foreach (var row in Enumerate())
                if (row.Index == listIndex)
                    return row;
            return null;
        }

        /// <summary>Adds an unbound row with the values.</summary>
        public UltraGridRow Add(params object[] values)
        {
            var index = m_grid.GridRows.Add(values);
            return m_grid.Wrap(m_grid.GridRows[index]);
        }

        public void Clear()
        {
            m_grid.GridRows.Clear();
        }

        public IEnumerator<UltraGridRow> GetEnumerator()
        {
            return Enumerate().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IEnumerable<UltraGridRow> Enumerate()
        {
            var rows = new List<UltraGridRow>();
            foreach (DataGridViewRow row in m_grid.GridRows)
                if (!row.IsNewRow)
                    rows.Add(m_grid.Wrap(row));
            return rows;
        }
    }

    public enum GridRowType { DataRow, GroupByRow }

    /// <summary>What is selected in a grid.</summary>
    public class Selected
    {
        private readonly SelectedRowsCollection m_rows;

        internal Selected(UltraGridBase grid)
        {
            m_rows = new SelectedRowsCollection(grid);
        }

        public SelectedRowsCollection Rows { get { return m_rows; } }
    }

    public class SelectedRowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGridBase m_grid;

        internal SelectedRowsCollection(UltraGridBase grid)
        {
            m_grid = grid;
        }

        public int Count { get { return Selected().Count; } }

        public UltraGridRow this[int index] { get { return Selected()[index]; } }

        public void Clear()
        {
            m_grid.ClearSelection();
        }

        public IEnumerator<UltraGridRow> GetEnumerator()
        {
            return Selected().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private List<UltraGridRow> Selected()
        {
            var rows = new List<UltraGridRow>();
            // Whole rows selected, else the rows of the selected cells, in the order of the grid.
            foreach (DataGridViewRow row in m_grid.GridRows)
            {
                if (row.IsNewRow)
                    continue;
                if (row.Selected)
                {
                    rows.Add(m_grid.Wrap(row));
                    continue;
                }
                if (m_grid.SelectionMode != DataGridViewSelectionMode.FullRowSelect)
                {
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        if (cell.Selected)
                        {
                            rows.Add(m_grid.Wrap(row));
                            break;
                        }
                    }
                }
            }
            return rows;
        }
    }
}
