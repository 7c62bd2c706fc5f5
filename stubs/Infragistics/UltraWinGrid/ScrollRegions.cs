// Stands in for Infragistics.Win.UltraWinGrid.RowScrollRegion and ColScrollRegion (Infragistics WinForms,
// commercial, not available here): the scroll positions of a grid, over the DataGridView's own.
namespace Infragistics.Win.UltraWinGrid
{
    public class RowScrollRegion
    {
        private readonly UltraGridBase m_grid;

        internal RowScrollRegion(UltraGridBase grid)
        {
            m_grid = grid;
        }

        /// <summary>Index of the first row shown.</summary>
        public int ScrollPosition
        {
            get { return m_grid.FirstDisplayedScrollingRowIndex; }
            set
            {
                if (value >= 0 && value < m_grid.GridRows.Count)
                    m_grid.FirstDisplayedScrollingRowIndex = value;
            }
        }
    }

    public class ColScrollRegion
    {
        private readonly UltraGridBase m_grid;

        internal ColScrollRegion(UltraGridBase grid)
        {
            m_grid = grid;
        }

        /// <summary>Horizontal scroll offset in pixels.</summary>
        public int Position
        {
            get { return m_grid.HorizontalScrollingOffset; }
            set { m_grid.HorizontalScrollingOffset = value < 0 ? 0 : value; }
        }
    }
}
