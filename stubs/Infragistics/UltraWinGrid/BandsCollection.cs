// Stands in for Infragistics.Win.UltraWinGrid.BandsCollection and UltraGridBand (Infragistics WinForms,
// commercial, not available here): a DataGridView shows one band, the rows of its data source.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
    public class BandsCollection : IEnumerable<UltraGridBand>
    {
        private readonly UltraGridBand m_band;

        internal BandsCollection(UltraGridBase grid)
        {
            m_band = new UltraGridBand(grid);
        }

        public int Count { get { return 1; } }

        public UltraGridBand this[int index]
        {
            get
            {
                if (index != 0)
                    throw new System.ArgumentOutOfRangeException("index", "A DataGridView shows one band only.");
                return m_band;
            }
        }

        public IEnumerator<UltraGridBand> GetEnumerator()
        {
            yield return m_band;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class UltraGridBand
    {
        private readonly UltraGridBase m_grid;
        private readonly ColumnsCollection m_columns;
        private UltraGridOverride m_override;

        internal UltraGridBand(UltraGridBase grid)
        {
            m_grid = grid;
            m_columns = new ColumnsCollection(grid);
        }

        public string Key { get { return "Band 0"; } }

        public int Index { get { return 0; } }

        public ColumnsCollection Columns { get { return m_columns; } }

        /// <summary>The settings of the band: the same as the grid's, a DataGridView having one band.</summary>
        public UltraGridOverride Override { get { return m_override ?? (m_override = m_grid.DisplayLayout.Override); } }

        public bool ColHeadersVisible
        {
            get { return m_grid.ColumnHeadersVisible; }
            set { m_grid.ColumnHeadersVisible = value; }
        }

        public bool Hidden { get; set; }
    }
}
