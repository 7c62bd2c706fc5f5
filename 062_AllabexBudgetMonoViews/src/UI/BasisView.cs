/*
 * Shows one editable grid in a window with a toolbar (Save, Add row, Remove row, Exit) and
 * OK/Cancel buttons. Toolbar and button clicks do not change data here: each is turned into a
 * command string such as "Budget.Basis.Save" and passed to the inherited OnToolClick, which
 * handles the work elsewhere. The many document-view interface members are answered from the
 * single grid, ksGrid. Loading and saving the view profile also saves or restores the grid's own
 * profile, after the base class does its part.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoControls.Utils;
using Allabex.Core.MonoViews;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views.Events;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.MonoViews.Utils;
using Allabex.Core.MonoViews.Utils;
using Allabex.Meta.MonoViews.KSControls;

namespace Allabex.Budget.MonoViews.UI
{
    /// <summary>
    /// Implements the document-view interfaces over a single grid, so any member that looks up a
    /// control or grid code resolves to ksGrid.
    /// </summary>
    public class BasisView : Allabex.Meta.MonoViews.UI.BaseDocumentEditView,
        Allabex.Budget.Views.IBasisView,
        Allabex.Meta.Views.IDocumentEditView,
        Allabex.Meta.Views.IBaseDocumentEditView,
        Allabex.Meta.Views.IDocumentView,
        Allabex.Core.Views.UI.Abstract.IBaseView,
        Allabex.Core.Views.IMessageBoxHost,
        Allabex.Core.Views.UI.Abstract.IView,
        Allabex.Core.Views.UI.IToolbarHostView
    {
        /// <summary>
        /// Owns both the toolbar and the tool definitions; the constructor reaches its first
        /// toolbar by index 0, so the toolbar added in InitializeComponent must stay first.
        /// </summary>
        private Allabex.Core.MonoControls.ToolBar.ToolbarsManager ultraToolbarsManager;
        private Allabex.Core.MonoControls.MonoPanel BasisView_Fill_Panel;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BasisView_Toolbars_Dock_Area_Left;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BasisView_Toolbars_Dock_Area_Right;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BasisView_Toolbars_Dock_Area_Bottom;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BasisView_Toolbars_Dock_Area_Top;
        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel;
        /// <summary>
        /// Starts disabled in InitializeComponent and is enabled by the DataTable change handlers
        /// at the end of the class.
        /// </summary>
        private Allabex.Core.MonoControls.Misc.MonoButton utbOK;
        private Allabex.Core.MonoControls.Misc.MonoButton utbClose;
        /// <summary>
        /// The only data control in the view; GetControlByCode, GetGridCodeByAlias and the
        /// row-navigation members all read from it.
        /// </summary>
        private Allabex.Meta.MonoViews.KSControls.KSGrid2 ksGrid;
        /// <summary>
        /// Container disposed in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first, because the toolbar and its keyed tools exist only
        /// after it. The image lookups use the keys "btnSave", "btnAddRow", "btnRemoveRow" and
        /// "btnExit", which must match the ButtonTool keys created there.
        /// </summary>
        public BasisView()
        {
            InitializeComponent();

            Icon = ResourceProvider.LoadIconFromImage("journal_error.png");

            ultraToolbarsManager.Toolbars[0].Tools["btnSave"].Image = ResourceProvider.LoadImage("save");
            ultraToolbarsManager.Toolbars[0].Tools["btnAddRow"].Image = ResourceProvider.LoadImage("add_element");
            ultraToolbarsManager.Toolbars[0].Tools["btnRemoveRow"].Image = ResourceProvider.LoadImage("delete_element");
            ultraToolbarsManager.Toolbars[0].Tools["btnExit"].Image = ResourceProvider.LoadImage("exit");

            ToolbarUtils.Configure(ultraToolbarsManager);
        }

        /// <summary>
        /// Maps a tool key to a command string for OnToolClick; a key not listed in the switch does
        /// nothing.
        /// </summary>
        private void ultraToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            var toolKey = ((ToolEventArgs) e).Tool.Key;
            switch (toolKey)
            {
                // Edit mode is left before the Save command is raised, so the command is sent
                // after any cell edit has been handled.
                case "btnSave":
                    ExitGridEditMode();
                    OnToolClick(this, new ToolbarEventArgs("Budget.Basis.Save", new ToolbarNode()));
                    break;
                case "btnAddRow":
                    OnToolClick(this, new ToolbarEventArgs("Budget.Basis.AddRow", new ToolbarNode()));
                    break;
                case "btnRemoveRow":
                    OnToolClick(this, new ToolbarEventArgs("Budget.Basis.DeleteRow", new ToolbarNode()));
                    break;
                // Exit closes the view without raising any command, so unsaved changes are not
                // sent for saving.
                case "btnExit":
                    ExitGridEditMode();
                    Close();
                    break;
            }
        }

        #region Implementation of IDocumentView
        /// <summary>
        /// Returns -1 when there is no active row or the active row is not a data row; otherwise
        /// returns the row's index in Rows.
        /// </summary>
        public override int GetActiveRowIndex()
        {
            return ksGrid.MonoGrid.ActiveRow != null && ksGrid.MonoGrid.ActiveRow.IsDataRow ? ksGrid.MonoGrid.ActiveRow.Index : -1;
        }

        public void BeginUpdate()
        {
            throw new NotImplementedException();
        }

        public void EndUpdate()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Converts the number to text, for example 3 becomes "3", and forwards it. The string
        /// overload ignores its argument, so every alias gives the same result.
        /// </summary>
        public string GetGridCodeByAlias(int tableOrder) { return GetGridCodeByAlias(tableOrder.ToString()); }

        /// <summary>
        /// Returns the object code of the grid's document schema for any alias. Schema is null
        /// after InitializeComponent, so it must be assigned before this is called.
        /// </summary>
        public string GetGridCodeByAlias(string alias)
        {
            return ksGrid.Schema.DocumentSchema.ObjectCode;
        }

        public string GetDataSourceName()
        {
            throw new NotImplementedException();
        }

        public string GetDataSourceName(ControlSchema2 controlSchema)
        {
            throw new NotImplementedException();
        }

        public string GetActiveControlCode()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns ksGrid for any code, since the view holds only one control.
        /// </summary>
        public override object GetControlByCode(string objectCode)
        {
            return ksGrid;
        }

        /// <summary>
        /// Returns null for every binding; no control is matched by binding here.
        /// </summary>
        public string GetControlCodeByBindData(string controlBinding)
        {
            return null;
        }

        public string GetControlCodeByBindData(string controlBinding, bool visibleControlsOnly)
        {
            throw new NotImplementedException();
        }

        public ControlSchema2 GetControlSchemaByCode(string objectCode)
        {
            throw new NotImplementedException();
        }

        public IGridControl GetGridControl(string tableName)
        {
            throw new NotImplementedException();
        }

        public IGridControl GetAloneGridControl()
        {
            throw new NotImplementedException();
        }

        public bool AllowAddRow(string tableName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Ignores the row argument and activates the last grid row, on the assumption that the new
        /// row is appended at the end. The grid must hold at least one row.
        /// </summary>
        public void AddNewRow(DataRow row)
        {
            ksGrid.MonoGrid.ActiveRow = ksGrid.MonoGrid.Rows[ksGrid.MonoGrid.Rows.Count - 1];
        }

        public int GetNextActiveRowIndex(string tableName)
        {
            throw new NotImplementedException();
        }

        public void CheckRowForErrors(string tableName, int rowIndex)
        {
            throw new NotImplementedException();
        }

        public void SetActiveRow(string tableName, int rowIndex, bool useVisibleIndex)
        {
            throw new NotImplementedException();
        }

        public void MoveGridRow(string tableName, string action)
        {
            throw new NotImplementedException();
        }

        public List<string> GetCheckedLinks()
        {
            throw new NotImplementedException();
        }

        public List<string> GetCheckedLinks(string objectCode)
        {
            throw new NotImplementedException();
        }

        public List<string> GetCheckedLinks(string objectCode, string closeCode)
        {
            throw new NotImplementedException();
        }

        public bool SubscribeToViewEvents(Allabex.Meta.Views.ViewEventDescription viewEventDescription)
        {
            throw new NotImplementedException();
        }

        public void ApplyLabelAttributes(string code, Allabex.Core.Collections.SerializableDictionary<string, string> attributes)
        {
            throw new NotImplementedException();
        }

        public void ApplyControlAttributes(string code, Allabex.Core.Collections.SerializableDictionary<string, string> attributes)
        {
            throw new NotImplementedException();
        }

        public void ClearAllChildControls(string code)
        {
            throw new NotImplementedException();
        }

        public void SetStatusBarText(string text)
        {
            throw new NotImplementedException();
        }

        public void SetToolbarAccessMask()
        {
            throw new NotImplementedException();
        }

        public void DoEvents()
        { }

        public void ReInitializeControl(string controlCode, ControlSchema2 controlSchema2)
        {
            throw new NotImplementedException();
        }

        public void AdditionalTuneOnShown()
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, string> GetGridSettings()
        {
            throw new NotImplementedException();
        }

        public void OpenSummator()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Moves the active row down by one and stays put on the last row. With 5 rows, index 2
        /// moves to 3, while index 4 stays at 4. The grid must have an active row.
        /// </summary>
        public void IncrementActiveRowIndex()
        {
            ksGrid.MonoGrid.ActiveRow = ksGrid.MonoGrid.ActiveRow.Index != ksGrid.MonoGrid.Rows.Count - 1 ? ksGrid.MonoGrid.Rows[ksGrid.MonoGrid.ActiveRow.Index + 1] : ksGrid.MonoGrid.Rows[ksGrid.MonoGrid.ActiveRow.Index];
        }

        private void ExitGridEditMode()
        {

        }
        #endregion

        /// <summary>
        /// The base profile loads first, then the grid restores its own layout.
        /// </summary>
        protected override void LoadProfile()
        {
            base.LoadProfile();

            ksGrid.LoadProfile();
        }

        /// <summary>
        /// Saves in the same order as LoadProfile: base state first, then the grid.
        /// </summary>
        protected override void SaveProfile()
        {
            base.SaveProfile();

            ksGrid.SaveProfile();
        }

        /// <summary>
        /// Raises the same Save command as the toolbar Save button, then closes the view.
        /// </summary>
        private void utbOK_Click(object sender, EventArgs e)
        {
            ExitGridEditMode();
            OnToolClick(this, new ToolbarEventArgs("Budget.Basis.Save", new ToolbarNode()));
            Close();
        }

        /// <summary>
        /// Closes without raising Save. The button's DialogResult is Cancel.
        /// </summary>
        private void utbClose_Click(object sender, EventArgs e)
        {
            ExitGridEditMode();
            Close();
        }

        /// <summary>
        /// Disposes the component container only on explicit disposal, then lets the base class
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each tool key appears twice: one ButtonTool goes into the toolbar's own list, and a
        /// second with the same key is added to the manager's Tools with its caption. All four dock
        /// areas are bound to the same manager. The top area is 27 pixels high, which is why the
        /// fill panel and the side areas start at y = 27.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Allabex.Core.MonoControls.ToolBar.Toolbar _UltraToolbar1_Toolbar = new Allabex.Core.MonoControls.ToolBar.Toolbar("UltraToolbar1");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _Tool_1 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSave");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _Tool_2 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnAddRow");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _Tool_3 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnRemoveRow");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _Tool_4 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnExit");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _UltraTool1 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSave");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _UltraTool2 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnAddRow");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _UltraTool3 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnRemoveRow");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _UltraTool4 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnExit");
            this.ultraToolbarsManager = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager();
            this.BasisView_Fill_Panel = new Allabex.Core.MonoControls.MonoPanel();
            this.ksPanel = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.ksGrid = new Allabex.Meta.MonoViews.KSControls.KSGrid2();
            this.utbOK = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.utbClose = new Allabex.Core.MonoControls.Misc.MonoButton();
            this._BasisView_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._BasisView_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._BasisView_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._BasisView_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            // 
            // ultraToolbarsManager
            // 
            _UltraToolbar1_Toolbar.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            _Tool_1,
            _Tool_2,
            _Tool_3,
            _Tool_4});
            this.ultraToolbarsManager.Toolbars.Add(_UltraToolbar1_Toolbar);
            _UltraTool1.SharedProps.Caption = "Сохранить";
            _UltraTool2.SharedProps.Caption = "Добавить строку";
            _UltraTool3.SharedProps.Caption = "Удалить строку";
            _UltraTool4.SharedProps.Caption = "Выход";
            this.ultraToolbarsManager.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            _UltraTool1,
            _UltraTool2,
            _UltraTool3,
            _UltraTool4});
            this.ultraToolbarsManager.ToolClick += new Allabex.Core.MonoControls.ToolBar.ToolClickEventHandler(this.ultraToolbarsManager_ToolClick);
            // 
            // BasisView_Fill_Panel
            // 
            this.BasisView_Fill_Panel.Controls.Add(this.ksPanel);
            this.BasisView_Fill_Panel.Cursor = Allabex.Core.MonoControls.MonoCursors.Default;
            this.BasisView_Fill_Panel.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.BasisView_Fill_Panel.Location = new System.Drawing.Point(0, 27);
            this.BasisView_Fill_Panel.Name = "BasisView_Fill_Panel";
            this.BasisView_Fill_Panel.Size = new System.Drawing.Size(692, 472);
            this.BasisView_Fill_Panel.TabIndex = 0;
            // 
            // ksPanel
            // 
            this.ksPanel.AutoScroll = false;
            this.ksPanel.Controls.Add(this.ksGrid);
            this.ksPanel.Controls.Add(this.utbOK);
            this.ksPanel.Controls.Add(this.utbClose);
            this.ksPanel.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel.Location = new System.Drawing.Point(0, 0);
            this.ksPanel.Name = "ksPanel";
            this.ksPanel.Size = new System.Drawing.Size(692, 472);
            this.ksPanel.TabIndex = 10;
            // 
            // ksGrid
            // 
            this.ksGrid.AddRowPluginName = null;
            this.ksGrid.AllowEmpty = false;
            this.ksGrid.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ksGrid.BindingPropertyName = null;
            this.ksGrid.EnableAddRow = false;
            this.ksGrid.EnabledGroup = false;
            this.ksGrid.KSControls = null;
            this.ksGrid.LabelControl = null;
            this.ksGrid.Location = new System.Drawing.Point(7, 7);
            this.ksGrid.Name = "ksGrid";
            this.ksGrid.OutcomeInfo = null;
            this.ksGrid.ProfileKey = null;
            this.ksGrid.Schema = null;
            this.ksGrid.Size = new System.Drawing.Size(678, 424);
            this.ksGrid.TabIndex = 10;
            // 
            // utbOK
            // 
            this.utbOK.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.utbOK.Enabled = false;
            this.utbOK.Location = new System.Drawing.Point(529, 438);
            this.utbOK.Name = "utbOK";
            this.utbOK.Size = new System.Drawing.Size(75, 23);
            this.utbOK.TabIndex = 8;
            this.utbOK.Text = "ОК";
            this.utbOK.Click += new System.EventHandler(this.utbOK_Click);
            // 
            // utbClose
            // 
            this.utbClose.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.utbClose.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
            this.utbClose.Location = new System.Drawing.Point(610, 438);
            this.utbClose.Name = "utbClose";
            this.utbClose.Size = new System.Drawing.Size(75, 23);
            this.utbClose.TabIndex = 9;
            this.utbClose.Text = "Отмена";
            this.utbClose.Click += new System.EventHandler(this.utbClose_Click);
            // 
            // _BasisView_Toolbars_Dock_Area_Left
            // 
            this._BasisView_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._BasisView_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BasisView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._BasisView_Toolbars_Dock_Area_Left.Name = "_BasisView_Toolbars_Dock_Area_Left";
            this._BasisView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 472);
            this._BasisView_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _BasisView_Toolbars_Dock_Area_Right
            // 
            this._BasisView_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._BasisView_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BasisView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(692, 27);
            this._BasisView_Toolbars_Dock_Area_Right.Name = "_BasisView_Toolbars_Dock_Area_Right";
            this._BasisView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 472);
            this._BasisView_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _BasisView_Toolbars_Dock_Area_Top
            // 
            this._BasisView_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._BasisView_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BasisView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._BasisView_Toolbars_Dock_Area_Top.Name = "_BasisView_Toolbars_Dock_Area_Top";
            this._BasisView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(692, 27);
            this._BasisView_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _BasisView_Toolbars_Dock_Area_Bottom
            // 
            this._BasisView_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._BasisView_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BasisView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 499);
            this._BasisView_Toolbars_Dock_Area_Bottom.Name = "_BasisView_Toolbars_Dock_Area_Bottom";
            this._BasisView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(692, 0);
            this._BasisView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // BasisView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Caption = "Основания";
            this.Size = new System.Drawing.Size(692, 499);
            this.Controls.Add(this.BasisView_Fill_Panel);
            this.Controls.Add(this._BasisView_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._BasisView_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._BasisView_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._BasisView_Toolbars_Dock_Area_Top);
            this.Name = "BasisView";
            this.ShowInTaskbar = false;
            this.Text = "Основания";
        }

        /// <summary>
        /// Any column value change enables OK, so OK reflects that an edit has been made.
        /// </summary>
        private void DataTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            utbOK.Enabled = true;
        }

        /// <summary>
        /// A row change also enables OK.
        /// </summary>
        private void DataTable_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            utbOK.Enabled = true;
        }

        /// <summary>
        /// Deleting a row also enables OK, so removal counts as a change that can be saved.
        /// </summary>
        private void DataTable_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            utbOK.Enabled = true;
        }
    }
}
