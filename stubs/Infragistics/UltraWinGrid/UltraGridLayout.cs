// Stands in for Infragistics.Win.UltraWinGrid.UltraGridLayout (Infragistics WinForms, commercial, not available
// here): the layout of a grid: its bands, override settings and look.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridLayout
    {
        private readonly UltraGridBase m_grid;
        private readonly UltraGridOverride m_override;
        private readonly BandsCollection m_bands;
        private readonly GroupByBox m_groupByBox = new GroupByBox();
        private AutoFitStyle m_autoFitStyle;
        private Appearance m_appearance;

        internal UltraGridLayout(UltraGridBase grid)
        {
            m_grid = grid;
            m_override = new UltraGridOverride(grid);
            m_bands = new BandsCollection(grid);
        }

        public UltraGridOverride Override { get { return m_override; } }

        public BandsCollection Bands { get { return m_bands; } }

        public GroupByBox GroupByBox { get { return m_groupByBox; } }

        public RowsCollection Rows { get { return m_grid.Rows; } }

        /// <summary>The element of the whole grid: its ElementFromPoint tells the row and cell under a point.</summary>
        public UIElement UIElement { get { return new GridUIElement(m_grid); } }

        public Appearance Appearance
        {
            // A lazily made Appearance not tied to the grid, so changing its colour in place
            // repaints nothing; only assigning a whole Appearance with a back colour sets the grid
            // background.
            get { return m_appearance ?? (m_appearance = new Appearance()); }
            set
            {
                m_appearance = value;
                if (value != null && value.HasBackColor)
                    m_grid.BackgroundColor = value.BackColor;
            }
        }

        public AutoFitStyle AutoFitStyle
        {
            get { return m_autoFitStyle; }
            set
            {
                m_autoFitStyle = value;
                // Only ResizeAllColumns has an effect (Fill); ExtendLastColumn gives None here,
                // unlike Infragistics, where it stretches the last column.
                m_grid.AutoSizeColumnsMode = value == AutoFitStyle.ResizeAllColumns ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            }
        }

        /// <summary>
        /// This and the properties below are only stored and leave the DataGridView's look and
        /// scrolling as they were.
        /// </summary>
        public UIElementBorderStyle BorderStyle { get; set; }

        public DefaultableBoolean CaptionVisible { get; set; }

        public int MaxColScrollRegions { get; set; }

        public int MaxRowScrollRegions { get; set; }

        public ScrollBounds ScrollBounds { get; set; }

        public ScrollStyle ScrollStyle { get; set; }

        public ViewStyle ViewStyle { get; set; }

        public ViewStyleBand ViewStyleBand { get; set; }
    }

    internal class GridUIElement : UIElement
    {
        private readonly UltraGridBase m_grid;

        public GridUIElement(UltraGridBase grid)
            : base(null)
        {
            m_grid = grid;
            Rect = grid.ClientRectangle;
        }

        public override UIElement ElementFromPoint(System.Drawing.Point point)
        {
            var hit = m_grid.HitTest(point.X, point.Y);
            if (hit.RowIndex < 0)
                return Rect.Contains(point) ? this : null;
            var row = m_grid.Wrap(m_grid.GridRows[hit.RowIndex]);
            var cell = hit.ColumnIndex < 0 ? null : row.Cells[hit.ColumnIndex];
            return new UIElement(this, type =>
            {
                if (type == null || type == typeof(UltraGridRow)) return row;
                if (type == typeof(UltraGridCell)) return cell;
                if (type == typeof(UltraGridColumn)) return cell == null ? null : cell.Column;
                return null;
            }) { Rect = m_grid.GetCellDisplayRectangle(hit.ColumnIndex, hit.RowIndex, false) };
        }
    }

    /// <summary>The group-by box above a grid (grouping by dragging headers is not offered here).</summary>
    public class GroupByBox
    {
        public Appearance Appearance { get; set; }

        public Appearance BandLabelAppearance { get; set; }

        public Appearance PromptAppearance { get; set; }

        public UIElementBorderStyle BorderStyle { get; set; }

        /// <summary>
        /// Hidden by default here, unlike Infragistics, where the group-by box shows unless hidden.
        /// </summary>
        public bool Hidden { get; set; } = true;

        public string Prompt { get; set; }
    }
}
