/*
 * Wraps a grid control in two nested fill-docked panels, with a hidden local toolbar manager and
 * four dock areas bound to it. The constructor builds that layout and then subscribes to grid
 * events. Cell changes, added rows and data source changes recolour decimal cells through PaintRow
 * while IsColorable is set. Row activation is re-raised to this control's own AfterRowActivate
 * subscribers. Profiles are loaded and saved through GridUtils under ProfileKey, which is also
 * copied into the grid's Tag. ConfigureColumns reads "cellmultiline" flags for string columns, and
 * a tree check handler mirrors a node's check state into a 1 or 0 in the matching grid row.
 */
using System;
using Allabex.DbClient.DataSchema;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.Tree;
using Allabex.Core.Views;
using Allabex.Core.Views.Controls;
using Allabex.Core.Utils;
using Allabex.Core.Collections;
using Allabex.Core.MonoViews.Utils;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Security;
using Allabex.Webservice.Lib;
using System.Data;
using System.Runtime.CompilerServices;
using Allabex.Core.DomainControllers;
using System.IO.Pipes;

namespace Allabex.Core.MonoViews.Controls
{
    /// <summary>
    /// Implements IProfileControl by delegating to GridUtils; the inner grid is reachable through
    /// MonoGrid or by implicit conversion.
    /// </summary>
    public class KSCtrlGrid2 : MonoUserControl, IProfileControl
    {
        #region fields

        /// <summary>
        /// Backing value for EnabledGroup; it is copied into the grid's AllowRowFiltering only
        /// while SyncFilterWithGroup is true.
        /// </summary>
        private bool m_enabledGroup;
        private bool m_multiBand;
        #endregion

        #region properties

        public bool MultiBand
        {
            get { return m_multiBand; }
            set { m_multiBand = value; }
        }
        #endregion


        #region fields

        private const int MAX_ROWS_COUNT = 10000;
        
        /// <summary>
        /// Created in InitializeComponent and disposed in Dispose(bool) only when disposing is
        /// true.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Delegate list behind the public AfterRowActivate event, invoked from OnAfterRowActivate.
        /// </summary>
        private EventHandler m_afterRowActivate;

        /// <summary>
        /// Read only inside the EnabledGroup setter, so it must be set before EnabledGroup for
        /// filtering to follow the group flag.
        /// </summary>
        private bool m_syncFilterWithGroup;

        private string m_profileKey;
        
        private bool m_isColorable;

        #endregion

        public KSCtrlGrid2()
        {
            // InitializeComponent must run first because it creates m_monoGrid, which every
            // subscription below dereferences through MonoGrid.
            InitializeComponent();
            // SyncFilterWithGroup is still false at this point, so this only clears the field and
            // leaves AllowRowFiltering untouched.
            EnabledGroup = false;

            MonoGrid.Disposed += OnDisposed;
            MonoGrid.CellChange += OnCellChange;
            MonoGrid.AfterRowActivate += OnAfterRowActivate;
            MonoGrid.AfterRowAdded += KSCtrlGrid2_AfterRowAdded;
            MonoGrid.DataSourceChanged += KSCtrlGrid2_DataSourceChanged;
            FormUtils.SetPlatformSpecificFont(MonoGrid);
        }

        /// <summary>
        /// Check states are propagated first: children take a definite state and the parent is
        /// recomputed. Grid rows are updated only if GridUtils finds a checked column. The node's
        /// Tag is cast to INode&lt;INavigationItem&gt;, so any other Tag type throws here.
        /// </summary>
        private void UltraTree_AfterCheck(object sender, Allabex.Core.MonoControls.MonoWinTree.NodeEventArgs e)
        {
            TreeUtils.SetCheckStateAll(e.TreeNode);
            if (e.TreeNode.Override.NodeStyle != NodeStyle.CheckBox) return;
            if (e.TreeNode.CheckedState != CheckState.Indeterminate)
            {
                TreeUtils.SetCheckStateAllChild2(e.TreeNode, e.TreeNode.CheckedState);
            }
            TreeUtils.SetCheckStateParent(e.TreeNode);

            MonoGridColumn columnSelected = GridUtils.GetCheckedColumn(m_monoGrid);
            if (columnSelected == null) return;
            var node = (INode<DomainObjects.Nodes.INavigationItem>)e.TreeNode.Tag;
            if (node.Data is DomainObjects.Nodes.DataNavigationItem)
            {
                var dataItem = (DomainObjects.Nodes.DataNavigationItem)node.Data;
                // Rows are matched by their underlying data row against the item's DataRow.
                foreach (var row in m_monoGrid.Rows.Where(row => GridUtils.GetDataRow(row).Equals(dataItem.DataRow)))
                {
                    // Checked writes 1; Unchecked and Indeterminate both write 0.
                    row.Cells[columnSelected].Value = e.TreeNode.CheckedState == CheckState.Checked ? 1 : 0;
                    break; // только первый row
                }
            }
        }
        
        private void OnCellChange(object sender, MonoCellEventArgs e)
        {
            // Rows that are not data rows are never repainted.
            if (!e.Cell.Row.IsDataRow) return;
            if (IsColorable)
            {
                PaintRow(e.Cell.Row);
            }
        }

        /// <summary>
        /// Walks every row after a data source change; IsColorable is tested per row, so nothing is
        /// painted while it is false.
        /// </summary>
        private void KSCtrlGrid2_DataSourceChanged(object sender, EventArgs e)
        {
            foreach (MonoGridRow row in MonoGrid.Rows)
            {
                if (IsColorable)
                {
                    PaintRow(row);
                }
            }
        }
        
        private void KSCtrlGrid2_AfterRowAdded(object sender, MonoRowEventArgs e)
        {
            if (IsColorable)
            {
                PaintRow(e.Row);
            }
        }

        /// <summary>
        /// Recolours only decimal-typed columns, treating DBNull as 0. For example, -5.2 gives
        /// DarkRed, 3 gives DarkGreen, and 0 or DBNull gives Black. Being public, it paints
        /// regardless of IsColorable.
        /// </summary>
        public void PaintRow(MonoGridRow row)
        {
            foreach (MonoGridCell cell in row.Cells)
            {
                if (cell.Column.Type != typeof (decimal)) continue;
                decimal val = cell.Value != DBNull.Value ? (decimal) cell.Value : 0;
                if (val < 0)
                {
                    cell.ForeColor = Color.DarkRed;
                }
                else if (val > 0)
                {
                    cell.ForeColor = Color.DarkGreen;
                }
                else
                {
                    cell.ForeColor = Color.Black;
                }
            }
        }

        /// <summary>
        /// Detaches three of the handlers wired in the constructor, including this one.
        /// </summary>
        private void OnDisposed(object sender, EventArgs e)
        {
            MonoGrid.Disposed -= OnDisposed;
            MonoGrid.CellChange -= OnCellChange;
            MonoGrid.AfterRowActivate -= OnAfterRowActivate;
        }

        public event EventHandler AfterRowActivate
        {
            add { m_afterRowActivate += value; }
            remove { m_afterRowActivate -= value; }
        }

        /// <summary>
        /// Re-raises the grid's event with this control, not the grid, as the sender.
        /// </summary>
        private void OnAfterRowActivate(object sender, EventArgs e)
        {
            if (m_afterRowActivate != null)
                m_afterRowActivate(this, e);
        }

        public ToolbarsManager ToolbarsManager
        {
            get { return utmLocalGridToolbar; }
        }

        public void DataBind(object dataSource)
        {
            MonoGrid.DataSource = dataSource;
        }

        /// <summary>
        /// InitializeComponent leaves the toolbar manager hidden; this only turns the manager
        /// itself visible.
        /// </summary>
        public void ShowToolbar()
        {
            utmLocalGridToolbar.Visible = true;
        }

        public bool EnabledGroup
        {
            get
            {
                return m_enabledGroup;
            }
            set
            {
                // The flag is always stored, but filtering follows it only when
                // SyncFilterWithGroup is true, e.g. Sync=true and value=false sets
                // AllowRowFiltering to false.
                m_enabledGroup = value;
                if (SyncFilterWithGroup)
                {
                    m_monoGrid.AllowRowFiltering = m_enabledGroup;
                }
            }
        }

        public bool SyncFilterWithGroup
        {
            get { return m_syncFilterWithGroup; }
            set { m_syncFilterWithGroup = value; }
        }

        public MonoGridControl MonoGrid
        {
            get { return m_monoGrid; }
        }

        #region test

        private void upbAutoResize_Click(object sender, EventArgs e)
        {
        }


        private void upbEnableGroup_Click(object sender, EventArgs e)
        {
            // Toggles through the property, so the filter sync rule above applies.
            EnabledGroup = !EnabledGroup;
        }

        #endregion

        #region других элементов управления панели инструментов нет, поэтому ничего не делаем

        public void SimpleMode()
        {
        }

        #endregion

        #region Member

        #region IProfileControl members

        [Description("Профиль разрешен")]
        [DefaultValue(true)]
        public bool ProfileEnabled { get; set; }

        [Description("Ключ профиля")]
        [DefaultValue("")]
        public string ProfileKey
        {
            get
            {
                return m_profileKey;
            }
            set
            {
                m_profileKey = value;
                // The key is also placed on the grid's Tag, so code holding only the grid can read
                // it.
                MonoGrid.Tag = m_profileKey;
            }
        }

        public virtual void LoadProfile()
        {
            // Loads with GridSettingsMask.None.
            LoadProfile(GridSettingsMask.None);
        }

        public virtual bool LoadProfile(GridSettingsMask mask)
        {
            // A disabled profile or an empty key counts as success. false is returned only when
            // GridUtils reports a failed load.
            if (!ProfileEnabled || String.IsNullOrEmpty(ProfileKey)) return true;
            bool result = true;
            if (!GridUtils.LoadProfile(m_monoGrid, ProfileKey, mask))
            {
                result = false;
            }
            return result;
        }

        public void SaveProfile()
        {
            // Same guard as LoadProfile, but there is no result to report.
            if (!ProfileEnabled || String.IsNullOrEmpty(ProfileKey)) return;
            GridUtils.SaveProfile(m_monoGrid, ProfileKey);
        }

        #endregion


        #endregion

        public static implicit operator MonoGridControl(KSCtrlGrid2 grid)
        {
            // Converting a null KSCtrlGrid2 throws NullReferenceException here.
            return grid.MonoGrid;
        }

        [Description("Раскрашиваемый грид")]
        [DefaultValue(false)]
        public bool IsColorable { get => m_isColorable; set => m_isColorable = value; }

        public void ClearProfile() { }

        #region visual controls

        public void HideExtendedCapability() { }

        public void ShowNullText(string text)
        {
            m_monoGrid.ShowNullText(text);
        }

        public void HideNullText()
        {
            m_monoGrid.HideNullText();
        }

        /// <summary>
        /// Only hides the grid; no shown member shows it again.
        /// </summary>
        public void DrawTreeMode() { m_monoGrid.Hide(); }

        /// <summary>
        /// Переключает режим
        /// </summary>
        public bool SwitchMode()
        {
            // Returns true only when the grid has rows and was visible, hiding it. An empty grid
            // or an already hidden grid returns false without any change.
            if (m_monoGrid.Rows.Count == 0) return false;
            if (m_monoGrid.Visible)
            {
                m_monoGrid.Hide();
                return true;
            }

            return false;

        }

        public void ConfigureColumns(TableSchemaCollection dataSchema, SerializableDictionary<string, string> gridAttributes, Dictionary<string, SerializableDictionary<string, string>> columnsAttributes)
        {
            // The grid-wide value is trimmed and passed to StringHelper.IsTrueString; without the
            // attribute it stays false.
            bool allColumnsMultiline = false;
            if (gridAttributes != null)
            {
                // The grid-wide attribute name is matched ignoring case, and the value is then
                // read through the key that matched.
                if (gridAttributes.Keys.Any(attributeName => "cellmultiline".Equals(attributeName, StringComparison.OrdinalIgnoreCase)))
                {
                    allColumnsMultiline = StringHelper.IsTrueString(gridAttributes[gridAttributes.Keys.First(attributeName => "cellmultiline".Equals(attributeName, StringComparison.OrdinalIgnoreCase))].Trim());
                }
            }

            foreach (var column in MonoGrid.Columns)
            {
                // Only string columns take part in multiline configuration.
                if (column.Type != typeof(String)) continue;

                bool isColumnCellMultiline = false;
                // Records whether the column has its own "cellmultiline" attribute at all,
                // separately from that attribute's value.
                bool isColumnMultilineEnabled = false;
                if (columnsAttributes != null)
                {
                    string columnKey = column.Key;
                    // The plain column key is tried first. If it exists with null attributes, the
                    // prefixed key below is not tried.
                    if (columnsAttributes.ContainsKey(columnKey))
                    {
                        SerializableDictionary<string, string> columnAttributes = columnsAttributes[columnKey];
                        if (columnAttributes != null)
                        {
                            if (columnAttributes.Keys.Any(attributeName => "cellmultiline".Equals(attributeName, StringComparison.OrdinalIgnoreCase)))
                            {
                                isColumnMultilineEnabled = true;
                                isColumnCellMultiline = StringHelper.IsTrueString(columnAttributes[columnAttributes.Keys.First(attributeName => "cellmultiline".Equals(attributeName, StringComparison.OrdinalIgnoreCase))].Trim());
                            }
                        }
                    }
                    else
                    {
                        // The fallback key has a "1." prefix, e.g. column "Name" is looked up as
                        // "1.Name".
                        columnKey = 1 + "." + column.Key;
                        if (columnsAttributes.ContainsKey(columnKey))
                        {
                            SerializableDictionary<string, string> columnAttributes = columnsAttributes[columnKey];
                            if (columnAttributes != null)
                            {
                                if (columnAttributes.Keys.Any(attributeName => "cellmultiline".Equals(attributeName, StringComparison.OrdinalIgnoreCase)))
                                {
                                    isColumnMultilineEnabled = true;
                                    isColumnCellMultiline = StringHelper.IsTrueString(columnAttributes[columnAttributes.Keys.First(attributeName => "cellmultiline".Equals(attributeName, StringComparison.OrdinalIgnoreCase))].Trim());
                                }
                            }
                        }
                    }
                }


                // A column's own attribute overrides the grid-wide value: with grid true and
                // column "false", the enabled flag is true and the cell flag false, so the
                // condition is false.
                if (isColumnCellMultiline || (allColumnsMultiline && !isColumnMultilineEnabled))
                {
                }
            }
        }

        #endregion

        #region Component Designer generated code

        private KSPanel ksPanel2;
        private KSPanel ksPanel1;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _KSCtrlGrid_Toolbars_Dock_Area_Left;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsManager utmLocalGridToolbar;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _KSCtrlGrid_Toolbars_Dock_Area_Right;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _KSCtrlGrid_Toolbars_Dock_Area_Top;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _KSCtrlGrid_Toolbars_Dock_Area_Bottom;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsManager utmTree;
        private Allabex.Core.MonoControls.Grid.MonoGridControl m_monoGrid;

        protected override void Dispose(bool disposing)
        {
            // Releases the component container only on an explicit dispose, then lets the base
            // class release the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Nests the grid inside ksPanel1 inside ksPanel2, all fill-docked. The four dock areas all
        /// use utmLocalGridToolbar, whose manager and single toolbar both start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Allabex.Core.MonoControls.ToolBar.Toolbar ultraToolbar1 = new Allabex.Core.MonoControls.ToolBar.Toolbar("UltraToolbar1");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool1 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("ButtonTool1");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool2 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("ButtonTool2");
            this.ksPanel2 = new KSPanel();
            this.ksPanel1 = new KSPanel();
            this._KSCtrlGrid_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.utmLocalGridToolbar = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager();
            this._KSCtrlGrid_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._KSCtrlGrid_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._KSCtrlGrid_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.utmTree = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager();
            this.m_monoGrid = new Allabex.Core.MonoControls.Grid.MonoGridControl();
            this.ksPanel2.SuspendLayout();
            this.ksPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ksPanel2
            // 
            this.ksPanel2.AutoScroll = false;
            this.ksPanel2.Controls.Add(this.ksPanel1);
            this.ksPanel2.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel2.Location = new System.Drawing.Point(0, 0);
            this.ksPanel2.Margin = new Allabex.Core.MonoControls.MonoPadding(2);
            this.ksPanel2.Name = "ksPanel2";
            this.ksPanel2.Size = new System.Drawing.Size(353, 211);
            this.ksPanel2.TabIndex = 9;
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.m_monoGrid);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(353, 211);
            this.ksPanel1.TabIndex = 0;
            // 
            // _KSCtrlGrid_Toolbars_Dock_Area_Top
            // 
            this._KSCtrlGrid_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._KSCtrlGrid_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._KSCtrlGrid_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._KSCtrlGrid_Toolbars_Dock_Area_Top.Name = "_KSCtrlGrid_Toolbars_Dock_Area_Top";
            this._KSCtrlGrid_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(353, 0);
            this._KSCtrlGrid_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmLocalGridToolbar;
            // 
            // _KSCtrlGrid_Toolbars_Dock_Area_Right
            // 
            this._KSCtrlGrid_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._KSCtrlGrid_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._KSCtrlGrid_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(353, 0);
            this._KSCtrlGrid_Toolbars_Dock_Area_Right.Name = "_KSCtrlGrid_Toolbars_Dock_Area_Right";
            this._KSCtrlGrid_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 211);
            this._KSCtrlGrid_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmLocalGridToolbar;
            // 
            // utmLocalGridToolbar
            // 
            ultraToolbar1.Visible = false;
            this.utmLocalGridToolbar.Toolbars.Add(ultraToolbar1);
            buttonTool1.SharedProps.Caption = "ButtonTool1";
            buttonTool2.SharedProps.Caption = "ButtonTool2";
            this.utmLocalGridToolbar.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            buttonTool1,
            buttonTool2});
            this.utmLocalGridToolbar.Visible = false;
            // 
            // _KSCtrlGrid_Toolbars_Dock_Area_Left
            // 
            this._KSCtrlGrid_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._KSCtrlGrid_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._KSCtrlGrid_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._KSCtrlGrid_Toolbars_Dock_Area_Left.Name = "_KSCtrlGrid_Toolbars_Dock_Area_Left";
            this._KSCtrlGrid_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 211);
            this._KSCtrlGrid_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmLocalGridToolbar;
            // 
            // _KSCtrlGrid_Toolbars_Dock_Area_Bottom
            // 
            this._KSCtrlGrid_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._KSCtrlGrid_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._KSCtrlGrid_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 211);
            this._KSCtrlGrid_Toolbars_Dock_Area_Bottom.Name = "_KSCtrlGrid_Toolbars_Dock_Area_Bottom";
            this._KSCtrlGrid_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(353, 0);
            this._KSCtrlGrid_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmLocalGridToolbar;
            // 
            // m_monoGrid
            // 
            this.m_monoGrid.Size = new System.Drawing.Size(353, 203);
            this.m_monoGrid.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.m_monoGrid.Name = "ultraGrid";
            this.m_monoGrid.TabIndex = 21;
            this.m_monoGrid.Text = "ultraGrid1";
            // 
            // KSCtrlGrid2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Controls.Add(this.ksPanel2);
            this.Controls.Add(this._KSCtrlGrid_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._KSCtrlGrid_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._KSCtrlGrid_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._KSCtrlGrid_Toolbars_Dock_Area_Top);
            this.Name = "KSCtrlGrid2";
            this.Size = new System.Drawing.Size(353, 211);
            this.ksPanel2.ResumeLayout(false);
            this.ksPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
