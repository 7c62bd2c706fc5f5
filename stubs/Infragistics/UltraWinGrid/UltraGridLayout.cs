// Stands in for Infragistics.Win.UltraWinGrid.UltraGridLayout (Infragistics WinForms, commercial, not available
// here): the layout of a grid: its bands, override settings and look.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridLayout
    {
        private readonly UltraGrid m_grid;
        private readonly UltraGridOverride m_override;
        private readonly BandsCollection m_bands;
        private readonly GroupByBox m_groupByBox = new GroupByBox();
        private AutoFitStyle m_autoFitStyle;
        private Appearance m_appearance;

        internal UltraGridLayout(UltraGrid grid)
        {
            m_grid = grid;
            m_override = new UltraGridOverride(grid);
            m_bands = new BandsCollection(grid);
        }

        public UltraGridOverride Override { get { return m_override; } }

        public BandsCollection Bands { get { return m_bands; } }

        public GroupByBox GroupByBox { get { return m_groupByBox; } }

        public RowsCollection Rows { get { return m_grid.Rows; } }

        public Appearance Appearance
        {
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
                m_grid.AutoSizeColumnsMode = value == AutoFitStyle.ResizeAllColumns ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            }
        }

        public UIElementBorderStyle BorderStyle { get; set; }

        public bool CaptionVisible { get; set; }

        public DefaultableBoolean CaptionVisibleDefaultable { get; set; }

        public int MaxColScrollRegions { get; set; }

        public int MaxRowScrollRegions { get; set; }

        public ScrollBounds ScrollBounds { get; set; }

        public ScrollStyle ScrollStyle { get; set; }

        public ViewStyle ViewStyle { get; set; }

        public ViewStyleBand ViewStyleBand { get; set; }
    }

    /// <summary>The group-by box above a grid (grouping by dragging headers is not offered here).</summary>
    public class GroupByBox
    {
        public Appearance Appearance { get; set; }

        public Appearance BandLabelAppearance { get; set; }

        public Appearance PromptAppearance { get; set; }

        public UIElementBorderStyle BorderStyle { get; set; }

        public bool Hidden { get; set; } = true;

        public string Prompt { get; set; }
    }
}
