/*
 * Shows whatever a selected leaf object supports: a PropertyGrid for ILeafProperties, a filterable
 * grid plus optional toolbar for ILeafDetails, and row colours for ILeafItemRender. ShowProperties
 * hides everything, rebinds from the new leaf and then restores the previous active row and scroll
 * offsets when it can. Right-click and double-click on the grid ask m_details for the row's
 * SqlAdminNodeType and go through one lazily created PropertiesContextMenuController. Menu items,
 * toolbar plugins and the controller all pull their values back through ArgumentValueGetter, and
 * Filter together with KeyAllowsEnable decides which menu items are enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core.Plugins;
using Allabex.Core.Views;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.WinViews.Utils;
using Allabex.SqlAdministrator.DomainControllers.UI;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.Views;
using Allabex.Core.WinViews;
using Allabex.Core.WinViews.UIBuilders;
using Allabex.SqlAdministrator.Views.Interface;
using Allabex.SqlAdministrator.Views.SettingsViews;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    public partial class FormProperties : Form
    {
        /// <summary>
        /// Column key that GridUtils.GetCheckedRows reads in GetSelectedProps to find the rows the
        /// user has ticked.
        /// </summary>
        private const string CHECKED_KEY = "CHECKED";
        /// <summary>
        /// Replaced on each ShowProperties call. It is null when the leaf has no ILeafKeyProvider,
        /// and then KeyAllowsEnable returns false for every key.
        /// </summary>
        private ILeafKeyProvider m_leafKeyProv;
        private ILeafItemRender m_render;
        private PropertiesContextMenuController m_contextMenuController;
        /// <summary>
        /// Set from m_details.HasContextMenu. It gates both the right-click menu and the
        /// double-click default action.
        /// </summary>
        private bool m_showContextMenu;
        private ILeafDetails m_details;
        /// <summary>
        /// Cleared on every mouse press and set only when a right-click lands on a data row. Filter
        /// reads it for items that need a selected row.
        /// </summary>
        private bool m_hasSelected;
        private string m_dbName;

        /// <summary>
        /// Fallback for any key that ArgumentValueGetter does not answer itself.
        /// </summary>
        public ArgumentValueGetter ValueGetter { get; set; }

        public bool HasItemsList
        {
            // With details loaded the form has a list only when the grid has rows. Otherwise a
            // visible property grid counts as content.
            get { return m_details != null ? ugProperties.Rows.Count > 0 : pgSettings.Visible; }
        }

        public FormProperties()
        {
            InitializeComponent();
            MdiParent = (Form)Allabex.Core.WinViews.WinViews.MainForm;
            ugProperties.ConfigureLite();
            pgSettings.Dock = DockStyle.Fill;
            pgSettings.PropertySort = PropertySort.NoSort;
        }

        public void SetControlsVisibility(bool visible)
        {
            pgSettings.Visible = visible;
            ugProperties.Visible = visible;
            toolbarsManager.Visible = visible;
        }

        /// <summary>
        /// A null leaf returns at once and leaves the form as it was.
        /// </summary>
        public void ShowProperties(object leafData, string dbName, string id)
        {
            if (leafData == null)
            {
                return;
            }
            m_dbName = dbName;
            m_render = null;

            // Position is captured before the data source is cleared. For example, with row 5
            // active and a new leaf of 8 rows, row 5 is reactivated at the same scroll offsets;
            // with 4 rows nothing is restored.
            int itemIndex = ugProperties.ActiveRow == null ? -1 : ugProperties.ActiveRow.Index;
            int scrollPosition = ugProperties.ActiveRowScrollRegion.ScrollPosition;
            int colScrollPosition = ugProperties.ActiveColScrollRegion.Position;

            // This still tests the previous leaf's key provider, because it is reassigned only
            // below.
            if (m_leafKeyProv == null)
            {
                itemIndex = -1;
            }

            // Painting stays suspended while controls are hidden and the data is rebound, until
            // EndUpdate.
            ugProperties.BeginUpdate();
            SetControlsVisibility(false);
            m_details = null;
            ugProperties.DataSource = null;
            
            bool isProps;
            
            m_leafKeyProv = leafData as ILeafKeyProvider;

            // A leaf may implement both ILeafProperties and ILeafDetails. In that case the grid
            // docks to the bottom under the property grid instead of filling the panel.
            if (leafData is ILeafProperties)
            {
                pgSettings.SelectedObject = leafData;
                pgSettings.Visible = true;
                isProps = true;
            }
            else
            {
                isProps = false;
            }

            if (leafData is ILeafItemRender)
            {
                m_render = (ILeafItemRender)leafData;
            }

            if (leafData is ILeafDetails)
            {
                m_details = (ILeafDetails)leafData;

                ugProperties.Dock = isProps ? DockStyle.Bottom : DockStyle.Fill;
                
                if (!isProps)
                {
                    ugProperties.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
                }


                InitDetailsView(m_details);

                ugProperties.Visible = true;
                m_showContextMenu = m_details.HasContextMenu;

                if (m_details.HasToolbar)
                {
                    // Tools from the previous leaf are cleared first. The handler is removed
                    // before it is added, so repeated calls subscribe it only once.
                    toolbarsManager.Toolbars.Clear();
                    toolbarsManager.Visible = true;

                    UltraToolbarsBuilder.AddToolbar(toolbarsManager, m_details.ToolbarData, "propertiesMenu", "Меню", false);

                    toolbarsManager.ToolClick -= toolbarsManager_ToolClick;
                    toolbarsManager.ToolClick += toolbarsManager_ToolClick;
                }

            }

            ugProperties.EndUpdate();

            // For a SqlUserDataView with a SelectedName, the row whose third cell matches it
            // becomes active. The saved position is then skipped even if no row matches.
            if (leafData is SqlUserDataView && !string.IsNullOrEmpty(((SqlUserDataView) leafData).SelectedName))
            {
                var selectedName = ((SqlUserDataView) leafData).SelectedName;

                for (int i = 0; i < ugProperties.Rows.Count; i++)
                {
                    if (ugProperties.Rows[i].Cells[2].Value.ToString() == selectedName)
                    {
                        ugProperties.ActiveRow = ugProperties.Rows[i];
                        return;
                    }
                }
                return;
            }

            if (itemIndex >= 0 && ugProperties.Rows.Count > itemIndex)
            {
                ugProperties.ActiveRow = ugProperties.Rows[itemIndex];
                ugProperties.ActiveRowScrollRegion.ScrollPosition = scrollPosition;
                ugProperties.ActiveColScrollRegion.Position = colScrollPosition;
            }
        }

        private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Each tool's Tag holds a MenuLeaf whose plugin runs with this form's
            // ArgumentValueGetter.
            var tool = toolbarsManager.Tools[e.Tool.Key];
            
            var leaf = (MenuLeaf)(tool.Tag);

            PluginHandler.Execute(leaf.PluginName, ArgumentValueGetter, null);
        }

        /// <summary>
        /// Makes every column read-only, with a click selecting the whole row. InitDetailsView
        /// re-enables editing afterwards only for editable columns.
        /// </summary>
        private void DisableDetailsEditing()
        {
            foreach (var band in ugProperties.DisplayLayout.Bands)
            {
                foreach (var column in band.Columns)
                {
                    column.CellActivation = Activation.NoEdit;
                    column.CellClickAction = CellClickAction.RowSelect;
                }
            }
        }

        private void InitDetailsView(ILeafDetails leafDetails)
        {
            ugProperties.DataSource = leafDetails.Data;
            ugProperties.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            DisableDetailsEditing();

            // With a null or empty Columns map every bound column stays visible under its own
            // caption. Otherwise only mapped keys are shown, captioned, styled as checkboxes when
            // required, and made editable. A width of zero or less keeps the autofit width.
            if (leafDetails.Columns != null && leafDetails.Columns.Count != 0)
            {
                foreach (UltraGridColumn ultraGridColumn in ugProperties.DisplayLayout.Bands[0].Columns)
                {
                    if (!leafDetails.Columns.ContainsKey(ultraGridColumn.Key))
                    {
                        ultraGridColumn.Hidden = true;
                    }
                    else
                    {
                        ultraGridColumn.Hidden = false;
                        ColumnView columnView = leafDetails.Columns[ultraGridColumn.Key];
                        var gridColumn = ugProperties.DisplayLayout.Bands[0].Columns[ultraGridColumn.Key];
                        gridColumn.Header.Caption = columnView.Caption;
                        GridColumnType columnType = columnView.ColumnType;
                        if (columnType == GridColumnType.Checkbox)
                        {
                            gridColumn.Style = ColumnStyle.CheckBox;
                        }
                        if (columnView.Width > 0) ultraGridColumn.Width = columnView.Width;

                        if (columnView.Editable)
                        {
                            gridColumn.CellActivation = Activation.AllowEdit;
                            gridColumn.CellClickAction = CellClickAction.Edit;
                        }
                    }
                }
            }
        }

        private void ugProperties_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Colour is applied only on a row's first initialization, so later value changes do
            // not recolour it.
            if (e.ReInitialize)
            {
                return;
            }
            Color color;
            // When ResolveColor returns false, the row keeps the grid's default colour.
            if (m_render != null && m_render.ResolveColor(e.Row.ListObject, out color))
            {
                e.Row.Appearance.ForeColor = color;
            }
        }

        public void SaveGridToExcel()
        {
            ugProperties.SaveGridToExcel();
        }

        private void ugProperties_MouseDown(object sender, MouseEventArgs e)
        {
            m_hasSelected = false;

            // Only a right-click focuses the grid or opens a menu.
            if (e.Button != MouseButtons.Right) return;

            if (!ugProperties.Focused)
            {
                ugProperties.Focus();
            }

            if (!m_showContextMenu) return;

             var el = ugProperties.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));

            UltraGridRow row = null;
        
            // Climbs from the hit element towards the root until an element selects a row. A click
            // on a header or on empty space leaves row null.
            while (el.Parent != null)
            {
                if (el.SelectableItem is UltraGridRow)
                {
                    row = (UltraGridRow) el.SelectableItem;
                    break;
                }

                el = el.Parent;
            }

            // For a click outside any row, ResolveItemType receives null. Its answer decides
            // whether an empty-area menu appears.
            var dataRow = (row != null && row.ListObject != null) ? ((DataRowView)row.ListObject).Row : null;

            var nodeType = m_details.ResolveItemType(dataRow);

            if (nodeType == SqlAdminNodeType.None) return;

            // The clicked row becomes the only selected and active row, so "PROPERTIES" resolves
            // to it.
            if (row != null && row.ListObject != null)
            {
                if (ugProperties.ActiveRow != null) ugProperties.ActiveRow.Selected = false;
                ugProperties.ActiveRow = row;
                ugProperties.ActiveRow.Selected = true;

                m_hasSelected = true;
            }
            
            var contextMenuController = GetContextMenuController(nodeType);

            if (contextMenuController != null)
            {
                // DrawMenu takes screen coordinates, so the grid-relative click point is
                // converted.
                var screenPoint = ugProperties.PointToScreen(e.Location);
                contextMenuController.DrawMenu(screenPoint.X, screenPoint.Y, Filter);
            }
        }

        /// <summary>
        /// Items that are not MenuLeaf are always enabled. A MenuLeaf is disabled if it needs a
        /// selected row and none is selected, or if it has DisableNoEmpty and the grid has rows. It
        /// is also disabled if its EnableKey is not allowed, or if its DisableKey is allowed.
        /// Example: EnableKey "X" with no key provider disables the item.
        /// </summary>
        private bool Filter(ILeaf item)
        {
            var menuItem = item as MenuLeaf;

            if (menuItem == null)
            {
                return true;
            }

            if (!((!menuItem.AllowNoItem && !m_hasSelected) || (menuItem.DisableNoEmpty && ugProperties.Rows.Count != 0) || (!string.IsNullOrEmpty(menuItem.EnableKey) && !KeyAllowsEnable(menuItem.EnableKey)) || (!string.IsNullOrEmpty(menuItem.DisableKey) && KeyAllowsEnable(menuItem.DisableKey))))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Answers "PROPERTIES" with the active row's values, "GRID" with the grid control and
        /// "VALUES" with the checked or active rows. Any other key goes to ValueGetter, or returns
        /// null when that is unset.
        /// </summary>
        public object ArgumentValueGetter(string key)
        {
            switch (key)
            {
                case "PROPERTIES":
                    return GetRowProps(ugProperties.ActiveRow);
                case "GRID":
                    return ugProperties;
                case "VALUES":
                    return GetSelectedProps();
            }

            if (ValueGetter != null)
            {
                return ValueGetter.Invoke(key);
            }

            return null;
        }

        private Hashtable GetRowProps(UltraGridRow row)
        {
            // Holds one entry per column of the first band, hidden columns included, keyed by
            // column key.
            Hashtable ht = new Hashtable();
            foreach (UltraGridColumn col in ugProperties.DisplayLayout.Bands[0].Columns)
            {
                ht.Add(col.Key, row.Cells[col.Key].Value);
            }
            return ht;
        }

        /// <summary>
        /// Checked rows take priority over the active row. For example, three ticked rows give
        /// three tables even if another row is active. With nothing checked and no active row, the
        /// result is an empty array.
        /// </summary>
        private Hashtable[] GetSelectedProps()
        {
            List<UltraGridRow> selected = GridUtils.GetCheckedRows(ugProperties, CHECKED_KEY);
            if (selected.Count > 0)
            {
                var res = new List<Hashtable>();
                foreach (UltraGridRow row in selected)
                {
                    res.Add(GetRowProps(row));
                }
                return res.ToArray();
            }
            if (ugProperties.ActiveRow == null)
            {
                return new Hashtable[0];
            }
            return new[] { GetRowProps(ugProperties.ActiveRow) };
        }

        /// <summary>
        /// The controller is created once and reused. GetMenu rebuilds its menu on each call for
        /// the node type and the current database name.
        /// </summary>
        private PropertiesContextMenuController GetContextMenuController(SqlAdminNodeType nodeType)
        {
            if (!m_showContextMenu || nodeType == SqlAdminNodeType.None)
            {
                return null;
            }


            if (m_contextMenuController == null)
            {
                m_contextMenuController = new PropertiesContextMenuController(new ContextMenuView<ILeaf>(), contextMenuStrip, ArgumentValueGetter);
            }
            m_contextMenuController.GetMenu(nodeType, m_dbName);
            return m_contextMenuController;
        }

        /// <summary>
        /// Runs the controller's default action for the double-clicked row's node type. Clicks
        /// outside a data row do nothing.
        /// </summary>
        private void ugProperties_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            if (e.Row == null || e.Row.ListObject == null)
            {
                return;
            }
            var nodeType = m_details.ResolveItemType(((DataRowView)e.Row.ListObject).Row);
            var contextMenuController = GetContextMenuController(nodeType);

            if (contextMenuController != null)
            {
                contextMenuController.ExecuteDefault();
            }
        }

        /// <summary>
        /// A null, empty or whitespace key returns false without consulting the provider.
        /// </summary>
        public bool KeyAllowsEnable(string key)
        {
            if (m_leafKeyProv == null || key == null || string.IsNullOrEmpty(key.Trim()))
            {
                return false;
            }
            bool res = m_leafKeyProv.KeyAllowsEnable(key);
            return res;
        }

    }
}
