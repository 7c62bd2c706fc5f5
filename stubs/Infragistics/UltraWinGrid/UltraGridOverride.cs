// Stands in for Infragistics.Win.UltraWinGrid.UltraGridOverride (Infragistics WinForms, commercial, not
// available here): the behaviour and appearance settings of a grid; those the DataGridView has (editing, adding
// and deleting rows, row selectors, selection, click action) are applied to it.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridOverride
    {
        private readonly UltraGridBase m_grid;
        private DefaultableBoolean m_allowUpdate;
        private AllowAddNew m_allowAddNew;
        private DefaultableBoolean m_allowDelete;
        private DefaultableBoolean m_rowSelectors;
        private SelectType m_selectTypeRow;
        private CellClickAction m_cellClickAction;
        private HeaderClickAction m_headerClickAction;
        private DefaultableBoolean m_allowRowFiltering;

        internal UltraGridOverride(UltraGridBase grid)
        {
            m_grid = grid;
        }

        public DefaultableBoolean AllowUpdate
        {
            get { return m_allowUpdate; }
            set { m_allowUpdate = value; if (m_grid != null) m_grid.ReadOnly = value == DefaultableBoolean.False; }
        }

        public AllowAddNew AllowAddNew
        {
            get { return m_allowAddNew; }
            set { m_allowAddNew = value; if (m_grid != null) m_grid.AllowUserToAddRows = value != AllowAddNew.Default && value != AllowAddNew.No; }
        }

        public DefaultableBoolean AllowDelete
        {
            get { return m_allowDelete; }
            set { m_allowDelete = value; if (m_grid != null) m_grid.AllowUserToDeleteRows = value != DefaultableBoolean.False; }
        }

        public DefaultableBoolean RowSelectors
        {
            get { return m_rowSelectors; }
            set { m_rowSelectors = value; if (m_grid != null) m_grid.RowHeadersVisible = value != DefaultableBoolean.False; }
        }

        public SelectType SelectTypeRow
        {
            get { return m_selectTypeRow; }
            set { m_selectTypeRow = value; if (m_grid != null) m_grid.MultiSelect = value != SelectType.Single && value != SelectType.SingleAutoDrag && value != SelectType.None; }
        }

        /// <summary>
        /// Only stored; cell and column selection follow the DataGridView's own settings.
        /// </summary>
        public SelectType SelectTypeCol { get; set; }

        public SelectType SelectTypeCell { get; set; }

        public CellClickAction CellClickAction
        {
            get { return m_cellClickAction; }
            set
            {
                m_cellClickAction = value;
                if (m_grid == null)
                    return;
                m_grid.SelectionMode = value == CellClickAction.RowSelect ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.RowHeaderSelect;
                m_grid.EditMode = value == CellClickAction.Edit || value == CellClickAction.EditAndSelectText ? DataGridViewEditMode.EditOnEnter : DataGridViewEditMode.EditOnKeystrokeOrF2;
            }
        }

        public HeaderClickAction HeaderClickAction
        {
            get { return m_headerClickAction; }
            set
            {
                m_headerClickAction = value;
                if (m_grid != null)
                    m_grid.ApplySortMode();
            }
        }

        public DefaultableBoolean AllowRowFiltering
        {
            get { return m_allowRowFiltering; }
            // Only stored: no filter row or filter icons appear, unlike Infragistics, where True
            // lets the user filter rows; the filter settings below are stored only as well.
            set { m_allowRowFiltering = value; }
        }

        public FilterUIType FilterUIType { get; set; }

        public FilterOperatorLocation FilterOperatorLocation { get; set; }

        public FilterOperatorDefaultValue FilterOperatorDefaultValue { get; set; }

        public FilterOperandStyle FilterOperandStyle { get; set; }

        public FilterClearButtonLocation FilterClearButtonLocation { get; set; }

        /// <summary>
        /// Only stored, like the properties down to HeaderStyle; sizing, swapping and moving
        /// columns keep the DataGridView's behaviour.
        /// </summary>
        public ColumnSizingArea ColumnSizingArea { get; set; }

        public AllowColSwapping AllowColSwapping { get; set; }

        public AllowColMoving AllowColMoving { get; set; }

        public HeaderStyle HeaderStyle { get; set; }

        public UIElementBorderStyle BorderStyleRow { get; set; }

        public UIElementBorderStyle BorderStyleCell { get; set; }

        public int CellPadding { get; set; }

        /// <summary>
        /// These appearances are only stored, so active, selected, header and other rows are
        /// painted in the DataGridView's colours, unlike Infragistics, which paints with them.
        /// </summary>
        public Appearance ActiveCellAppearance { get; set; }

        public Appearance ActiveRowAppearance { get; set; }

        public Appearance CardAreaAppearance { get; set; }

        public Appearance CellAppearance { get; set; }

        public Appearance GroupByRowAppearance { get; set; }

        public Appearance HeaderAppearance { get; set; }

        public Appearance RowAppearance { get; set; }

        public Appearance TemplateAddRowAppearance { get; set; }

        public Appearance SelectedRowAppearance { get; set; }
    }
}
