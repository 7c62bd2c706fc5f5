// Stands in for Infragistics.Win.UltraWinGrid.ColumnsCollection (Infragistics WinForms, commercial, not
// available here): the columns of a band, by index or key, over the DataGridView's columns.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly UltraGridBase m_grid;

        internal ColumnsCollection(UltraGridBase grid)
        {
            m_grid = grid;
        }

        public int Count { get { return m_grid.Columns.Count; } }

        public UltraGridColumn this[int index] { get { return m_grid.Wrap(m_grid.Columns[index]); } }

        public UltraGridColumn this[string key]
        {
            get
            {
                var column = Find(key);
                if (column == null)
                    throw new System.ArgumentException(string.Format("Key not found: '{0}'", key), "key");
                return m_grid.Wrap(column);
            }
        }

        public bool Exists(string key)
        {
            return Find(key) != null;
        }

        public bool Contains(string key)
        {
            return Exists(key);
        }

        public bool Contains(UltraGridColumn column)
        {
            return column != null && m_grid.Columns.Contains(column.GridColumn);
        }

        public int IndexOf(string key)
        {
            var column = Find(key);
            return column == null ? -1 : column.Index;
        }

        public int IndexOf(UltraGridColumn column)
        {
            return column == null ? -1 : m_grid.Columns.IndexOf(column.GridColumn);
        }

        /// <summary>Adds an unbound column.</summary>
        public UltraGridColumn Add(string key)
        {
            return Add(key, key);
        }

        public UltraGridColumn Add(string key, string caption)
        {
            var column = new DataGridViewTextBoxColumn { Name = key, HeaderText = caption };
            m_grid.Columns.Add(column);
            return m_grid.Wrap(column);
        }

        public void Remove(string key)
        {
            var column = Find(key);
            if (column != null)
                m_grid.Columns.Remove(column);
        }

        public void Clear()
        {
            m_grid.Columns.Clear();
        }

        public IEnumerator<UltraGridColumn> GetEnumerator()
        {
            var columns = new List<UltraGridColumn>();
            foreach (DataGridViewColumn column in m_grid.Columns)
                columns.Add(m_grid.Wrap(column));
            return columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private DataGridViewColumn Find(string key)
        {
            foreach (DataGridViewColumn column in m_grid.Columns)
                if (string.Equals(column.Name, key, System.StringComparison.OrdinalIgnoreCase) || string.Equals(column.DataPropertyName, key, System.StringComparison.OrdinalIgnoreCase))
                    return column;
            return null;
        }
    }
}
