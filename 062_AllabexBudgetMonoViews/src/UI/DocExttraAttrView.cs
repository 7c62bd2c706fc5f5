/*
 * Shows a document's extra attribute rows in an editable grid, with a toolbar, OK and Cancel
 * buttons and a status bar. Draw takes the view state's bit mask and the DocExttraAttrOutcomeInfo,
 * hides toolbar buttons the mask does not allow, binds the grid to the outcome table and hooks
 * table events. When the outcome asks for it, the status bar shows either the allowed sum and
 * remainder or the active row's add_bk_n value. Both messages write the same status bar, so the
 * latest event wins. CheckDocument reads the remainder that CalculateSum keeps in m_sumRest, so
 * Draw must run before it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;

using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;

using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Logging;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;

using Allabex.Meta.MonoViews;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;

using Allabex.Budget.Views;
using Allabex.Budget.Views.ViewStates;
using Allabex.Budget.Views.Objects;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.Budget.MonoViews.UI
{
    public class DocExttraAttrView : BaseDocumentEditView, IDocExttraAttrView
    {
        /// <summary>
        /// Permission bits copied from the view state in Draw; each Can* flag that is missing hides
        /// its toolbar button.
        /// </summary>
        private int m_bitMask;
        /// <summary>
        /// The outcome's Summa minus the sum of the live rows' summa values. CalculateSum writes it
        /// and CheckDocument reads it. It stays 0 until CalculateSum runs, which happens only when
        /// ShowSum is set.
        /// </summary>
        private decimal m_sumRest;

        private MonoPanel FormPayDocProps_Fill_Panel;
        private KSPanel ksPanel1;
        private MonoButton utbOK;
        private MonoButton utbClose;
        private MonoStatusBar ultraStatusBar;
        private ToolbarsManager ultraToolbarsManager;
        private ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Top;
        private KSGrid2 ksGrid;
        private IContainer components = null;
        
        public DocExttraAttrView()
        {
            // The toolbar tools are created and registered by key in InitializeComponent, so the
            // Tools["..."] lookups below only work after this call.
            InitializeComponent();

            Icon = ResourceProvider.LoadIconFromImage("cards.png");

            ultraToolbarsManager.Tools["btnSave"].Image = ResourceProvider.LoadImage("save");
            ultraToolbarsManager.Tools["btnAddRow"].Image = ResourceProvider.LoadImage("add_element");
            ultraToolbarsManager.Tools["btnRemoveRow"].Image = ResourceProvider.LoadImage("delete_element");
            ultraToolbarsManager.Tools["btnCopyAttr"].Image = ResourceProvider.LoadImage("doc_child");
            ultraToolbarsManager.Tools["btnExit"].Image = ResourceProvider.LoadImage("exit");

            ultraStatusBar.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
        }

        public override void Draw(IViewState viewState)
        {
            // Any other view state type is ignored and leaves the form untouched.
            if (!(viewState is DocExttraAttrViewState)) return;

            Text = (OutcomeInfo as DocExttraAttrOutcomeInfo).DocumentSettings.Title;
            m_bitMask = (viewState as DocExttraAttrViewState).BitMask;
            // A button whose bit is absent is hidden, not disabled. Nothing here shows it again,
            // so a later Draw with more bits does not bring it back.
            if (!BitMaskUtils.CheckBitMask(m_bitMask, DocExttraAttrControllerStateBits.CanAdd))
                ultraToolbarsManager.Tools["btnAddRow"].SharedProps.Visible = false;
            if (!BitMaskUtils.CheckBitMask(m_bitMask, DocExttraAttrControllerStateBits.CanRemove))
                ultraToolbarsManager.Tools["btnRemoveRow"].SharedProps.Visible = false;

            if (!BitMaskUtils.CheckBitMask(m_bitMask, DocExttraAttrControllerStateBits.CanCopyAttr))
                ultraToolbarsManager.Tools["btnCopyAttr"].SharedProps.Visible = false;

            // The schema and OutcomeInfo must be set before Initialize and BindData, which build
            // and fill the grid from them.
            ksGrid.Schema = new ControlSchema2() { DocumentSchema = (OutcomeInfo as DocExttraAttrOutcomeInfo).DocumentSchema };

            ksGrid.OutcomeInfo = OutcomeInfo as DocExttraAttrOutcomeInfo;
            ksGrid.IsColorable = true;

            ksGrid.Initialize();
            ksGrid.BindData();
            // LoadProfile and SaveProfile build their key from this value plus the object code. It
            // must be set before either runs.
            ksGrid.ProfileKey = "DOC_EXTTRA_ATTR";
            ksGrid.DictionaryCallEvent += new EventHandler<DictionaryArguments>(DictionaryCallEventHandler);

            (OutcomeInfo as DocExttraAttrOutcomeInfo).Outcome.ToDataTable().ColumnChanged += delegate(Object e, DataColumnChangeEventArgs x)
            {
                // Any cell, row or delete change in the outcome table enables OK. This is how the
                // button tracks unsaved edits.
                utbOK.Enabled = true;
            };

            (OutcomeInfo as DocExttraAttrOutcomeInfo).Outcome.ToDataTable().RowChanged += delegate(Object e, DataRowChangeEventArgs x)
            {
                utbOK.Enabled = true;
            };

            (OutcomeInfo as DocExttraAttrOutcomeInfo).Outcome.ToDataTable().RowDeleted += delegate(Object e, DataRowChangeEventArgs x)
            {
                utbOK.Enabled = true;
            };

            // The row handler is attached only when the outcome asks for it and the table really
            // has an add_bk_n column, because ShowAddBK reads that column without checking.
            if((OutcomeInfo as DocExttraAttrOutcomeInfo).ShowAddBK && (OutcomeInfo as DocExttraAttrOutcomeInfo).Outcome.ToDataTable().Columns.IndexOf("add_bk_n") >= 0)
                ksGrid.MonoGrid.AfterRowActivate += ShowAddBK;

            // The saved row is restored only when it lies inside the grid and is above 0. With 5
            // rows, RowIndex 3 activates row 3, while 5 or 0 leave the grid's default active row.
            if (ksGrid.MonoGrid.Rows.Count > (viewState as DocExttraAttrViewState).RowIndex && (viewState as DocExttraAttrViewState).RowIndex > 0)
                ksGrid.MonoGrid.ActiveRow = ksGrid.MonoGrid.Rows[(viewState as DocExttraAttrViewState).RowIndex];
            
            if ((OutcomeInfo as DocExttraAttrOutcomeInfo).ShowSum)
            {
                (OutcomeInfo as DocExttraAttrOutcomeInfo).Outcome.ToDataTable().RowChanged += CalculateSum;
                (OutcomeInfo as DocExttraAttrOutcomeInfo).Outcome.ToDataTable().RowDeleted += CalculateSum;
                // Called once with nulls to fill the status bar before the user edits anything.
                // CalculateSum ignores its arguments.
                CalculateSum(null,null);
            }

            (OutcomeInfo as DocExttraAttrOutcomeInfo).AcceptChanges();
            
            // OK is turned off after AcceptChanges, so the form opens with OK disabled. Whatever
            // the change handlers above enabled during setup is reset here.
            utbOK.Enabled = false;

            base.Draw(viewState);
        }

        private void ShowAddBK(object sender, EventArgs eventArgs)
        {
            // Group-by or other non-data rows have no bound DataRow, so they leave the status bar
            // as it was.
            if (ksGrid.MonoGrid.ActiveRow == null || !ksGrid.MonoGrid.ActiveRow.IsDataRow) return;
            // The table row is the one bound to the grid row, so sorting the grid or deleting rows
            // does not shift it.
            ultraStatusBar.Text = ksGrid.MonoGrid.ActiveRow.GetDataRow()["add_bk_n"].ToString();
        }

        /// <summary>
        /// Sums summa over the outcome table and writes the total and the remainder to the status
        /// bar. Example: Summa 1000 and rows 300, 450 and an empty value give 750 and a remainder
        /// of 250.
        /// </summary>
        private void CalculateSum(object sender, DataRowChangeEventArgs e)
        {
            decimal sumAttr = new decimal();
            
            foreach (DataRow row in (OutcomeInfo as DocExttraAttrOutcomeInfo).Outcome.ToDataTable().Rows)
            {
                // Values of a row marked Deleted cannot be read through the row indexer, so these
                // rows are skipped. This also keeps removed rows out of the total.
                if (row.RowState == DataRowState.Deleted) continue;
                string s = row["summa"].ToString();
                // A null summa turns into an empty string, so blank cells add nothing instead of
                // failing conversion.
                if (string.IsNullOrEmpty(s)) continue;
                // Convert.ToDecimal parses the text with the current culture's number format.
                sumAttr += Convert.ToDecimal(s);
            }

            m_sumRest = (OutcomeInfo as DocExttraAttrOutcomeInfo).Summa - sumAttr;

            ultraStatusBar.Text = string.Format("Разрешено на сумму: {0}   Остаток: {1}",sumAttr,m_sumRest);
        }

        #region IView implementation

        public override int GetActiveRowIndex()
        {
            // This is the grid row's position, which can differ from the table position that
            // GetDataRowIndex returns.
            if (ksGrid.MonoGrid.ActiveRow != null && ksGrid.MonoGrid.ActiveRow.IsDataRow)
                return ksGrid.MonoGrid.ActiveRow.Index;
            return -1;
        }

        public Boolean AllowAddRow(String tableName)
        {
            throw new NotImplementedException();
        }

        public void AddNewRow(DataRow row)
        {
            // The row argument is not used; the last grid row becomes active. The grid needs at
            // least one row here, or the index becomes -1.
            ksGrid.MonoGrid.ActiveRow = ksGrid.MonoGrid.Rows[ksGrid.MonoGrid.Rows.Count - 1];
        }

        public Int32 GetNextActiveRowIndex(String tableName)
        {
            throw new NotImplementedException();
        }

        public void CheckRowForErrors(String tableName, Int32 rowIndex)
        {
            throw new NotImplementedException();
        }

        public void SetActiveRow(String tableName, Int32 rowIndex, Boolean useVisibleIndex)
        {
            throw new NotImplementedException();
        }

        public void MoveGridRow(String tableName, String action)
        {
            throw new NotImplementedException();
        }

        public List<String> GetCheckedLinks()
        {
            throw new NotImplementedException();
        }

        public List<String> GetCheckedLinks(String objectCode)
        {
            throw new NotImplementedException();
        }

        public List<String> GetCheckedLinks(String objectCode, String closeCode)
        {
            throw new NotImplementedException();
        }

        public Boolean SubscribeToViewEvents(ViewEventDescription viewEventDescription)
        {
            throw new NotImplementedException();
        }

        public void ApplyLabelAttributes(String code, SerializableDictionary<String, String> attributes)
        {
            throw new NotImplementedException();
        }

        public void ApplyControlAttributes(String code, SerializableDictionary<String, String> attributes)
        {
            throw new NotImplementedException();
        }

        public void ClearAllChildControls(String code)
        {
            throw new NotImplementedException();
        }

        public void SetStatusBarText(String text)
        {
            throw new NotImplementedException();
        }

        public void SetToolbarAccessMask()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Nothing to pump for this form.
        /// </summary>
        public void DoEvents()
        {
        }

        public void ReInitializeControl(String controlCode, ControlSchema2 controlSchema2)
        {
            throw new NotImplementedException();
        }

        public void AdditionalTuneOnShown()
        {
        }
        public Dictionary<string, string> GetGridSettings()
        {
            // This form offers no grid settings, so callers get null.
            return null;
        }

        #endregion

        public void OpenSummator()
        {
            throw new NotImplementedException();
        }

        public void IncrementActiveRowIndex()
        {
            // Moves to the next grid row but stays on the last one. With 4 rows, index 1 goes to 2
            // and index 3 stays at 3. An active row is required.
            ksGrid.MonoGrid.ActiveRow = ksGrid.MonoGrid.Rows[ksGrid.MonoGrid.ActiveRow.Index != ksGrid.MonoGrid.Rows.Count - 1? ksGrid.MonoGrid.ActiveRow.Index + 1 : ksGrid.MonoGrid.ActiveRow.Index];
        }
        private void ExitGridEditMode()
        {
        }

        public void BeginUpdate()
        {
            throw new NotImplementedException();
        }

        public void EndUpdate()
        {
            throw new NotImplementedException();
        }


        public string GetGridCodeByAlias(string alias)
        {
            // The alias is ignored; the form has one grid, so the document schema's object code is
            // always returned.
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

        public override object GetControlByCode(string objectCode)
        {
            // Every code maps to the one grid.
            return ksGrid;
        }

        public string GetControlCodeByBindData(string controlBinding)
        {
            // No control is matched by binding here.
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

        protected override void LoadProfile()
        {
            base.LoadProfile();
            // Per-document key, for example DOC_EXTTRA_ATTR_ABC for object code ABC, so each
            // document type keeps its own column layout.
            ksGrid.MonoGrid.LoadProfile(ksGrid.ProfileKey + "_" + (OutcomeInfo as DocumentOutcomeInfo).ObjectCode);
        }

        protected override void SaveProfile()
        {
            base.SaveProfile();
            ksGrid.MonoGrid.SaveProfile(ksGrid.ProfileKey + "_" + (OutcomeInfo as DocumentOutcomeInfo).ObjectCode);
        }

        private void ultraToolbarsManager_ToolClick(object sender, EventArgs e)
        {
        }

        private void utbOK_Click(object sender, EventArgs e)
        {
            // OK does not save directly. It raises the same toolbar event a save button would,
            // with the DocExttraAttr save command code, and the handler of that event does the
            // work.
            OnToolClick(this, new ToolbarEventArgs("Budget.DocExttraAttr.Save", new ToolbarNode()));
        }

        private void utbClose_Click(object sender, EventArgs e)
        {
            ExitGridEditMode();
            // utbClose also carries DialogResult Cancel from InitializeComponent.
            Close();
        }

        /// <summary>
        /// Decides whether the form may close after a save attempt. It returns DoNotClose when a
        /// check fails and Allow otherwise.
        /// </summary>
        public FormDocumentStatus CheckDocument()
        {
            ExitGridEditMode();

            if ((OutcomeInfo as DocExttraAttrOutcomeInfo).ShowSum)
            {
                // A negative remainder means the rows claim more than the outcome's Summa allows.
                // For example, Summa 100 with rows 60 and 50 gives -10.
                if (m_sumRest < 0)
                {
                    ChooseBox.Show("Остаток должен быть положительным.", "Внимание", ChooseIcons.Warning);
                    return FormDocumentStatus.DoNotClose;
                }

                // Rows.Count includes rows marked Deleted, so this check only fires when the table
                // holds no rows at all.
                if ((OutcomeInfo as DocExttraAttrOutcomeInfo).Outcome.ToDataTable().Rows.Count == 0)
                {
                    ChooseBox.Show("Данные для сохранения отсутствуют.", "Внимание", ChooseIcons.Warning);
                    return FormDocumentStatus.DoNotClose;
                }
            }

            // With true passed, the grid reports its overall validity. Indeterminated and Wrong
            // both block closing; every other status falls through to Allow.
            switch (ksGrid.GetControlStatus(true))
            {
                case ControlStatus.Indeterminated:
                case ControlStatus.Wrong:
                    string html = @"<HTML><HEAD><META HTTP-EQUIV=CONTENT-TYPE CONTENT='TEXT/HTML; CHARSET=WINDOWS-1251'><STYLE>
                    BODY {
	                    FONT-FAMILY: COURIER NEW, COURIER;
	                    FONT-SIZE: X-SMALL;
	                    COLOR: BLACK;
                    }
                    TABLE.GRID_IN {
	                    FONT-FAMILY: COURIER NEW, COURIER;
	                    FONT-SIZE: X-SMALL;
	                    BORDER: 1 GRAY SOLID;
	                    WIDTH: 100%;
                    }
                    TR.TITLE TH {
	                    BACKGROUND: SILVER;
	                    COLOR: BLACK;
	                    BORDER-BOTTOM:1 GRAY SOLID;
	                    PADDING: 0 4 0 4;
                    }
                    #WARN {
	                    COLOR: RED;
	                    FONT-WEIGHT: BOLD;
                    }
                    </STYLE></HEAD><BODY>
                    <HR>
                    <BR><SPAN ID=WARN>Внимание! Проверьте правильность заполнения документа.</SPAN><BR><BR>
                    </BODY></HTML>";
                    // The message goes out as HTML, so the markup above is what the error window
                    // renders.
                    ErrorHelper.ShowError(html);
                    

                    return FormDocumentStatus.DoNotClose;
            }

            return FormDocumentStatus.Allow;
        }

        public override int GetDataRowIndex(string tableName)
        {
            // The bound row's index is found with Rows.IndexOf, so it stays right when the grid is
            // sorted differently from the table.
            var act = ksGrid.MonoGrid.ActiveRow;

            // The index is the bound row's place in its table, not the grid row's place.
            if (act != null && act.IsDataRow)
                return act.GetDataRow().Table.Rows.IndexOf(act.GetDataRow());
            else return -1;
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the toolbars manager created with it in InitializeComponent, so
            // disposing it releases the toolbar as well.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the form's controls. Each tool key is created twice: one instance goes on the
        /// toolbar, and the other is registered in the manager's Tools collection, which carries
        /// the caption. Both share the key that the constructor and Draw use for lookups.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            Toolbar toolbar = new Toolbar("UltraToolbar");
            ButtonTool toolbarBtnSave = new ButtonTool("btnSave");
            ButtonTool toolbarBtnCopyAttr = new ButtonTool("btnCopyAttr");
            ButtonTool toolbarBtnAddRow = new ButtonTool("btnAddRow");
            ButtonTool toolbarBtnRemoveRow = new ButtonTool("btnRemoveRow");
            ButtonTool toolbarBtnExit = new ButtonTool("btnExit");
            ButtonTool btnSave = new ButtonTool("btnSave");
            ButtonTool btnExit = new ButtonTool("btnExit");
            ButtonTool btnCopyAttr = new ButtonTool("btnCopyAttr");
            ButtonTool btnAddRow = new ButtonTool("btnAddRow");
            ButtonTool btnRemoveRow = new ButtonTool("btnRemoveRow");
            FormPayDocProps_Fill_Panel = new MonoPanel();
            ksPanel1 = new KSPanel();
            ksGrid = new KSGrid2();
            utbOK = new MonoButton();
            utbClose = new MonoButton();
            ultraStatusBar = new MonoStatusBar();
            ultraToolbarsManager = new ToolbarsManager(components);
            _BaseForm_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            _BaseForm_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            _BaseForm_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            _BaseForm_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            FormPayDocProps_Fill_Panel.SuspendLayout();
            ksPanel1.SuspendLayout();
            ((ISupportInitialize)ultraStatusBar).BeginInit();
            ((ISupportInitialize)ultraToolbarsManager).BeginInit();
            SuspendLayout();
            // 
            // FormPayDocProps_Fill_Panel
            // 
            FormPayDocProps_Fill_Panel.Controls.Add(ksPanel1);
            FormPayDocProps_Fill_Panel.Controls.Add(ultraStatusBar);
            FormPayDocProps_Fill_Panel.Cursor = MonoCursors.Default;
            FormPayDocProps_Fill_Panel.Dock = MonoDockStyle.Fill;
            FormPayDocProps_Fill_Panel.Location = new Point(0, 27);
            FormPayDocProps_Fill_Panel.Name = "FormPayDocProps_Fill_Panel";
            FormPayDocProps_Fill_Panel.Size = new Size(692, 472);
            FormPayDocProps_Fill_Panel.TabIndex = 5;
            // 
            // ksPanel1
            // 
            ksPanel1.AutoScroll = false;
            ksPanel1.Controls.Add(ksGrid);
            ksPanel1.Controls.Add(utbOK);
            ksPanel1.Controls.Add(utbClose);
            ksPanel1.Dock = MonoDockStyle.Fill;
            ksPanel1.Location = new Point(0, 0);
            ksPanel1.Name = "ksPanel1";
            ksPanel1.Size = new Size(692, 449);
            ksPanel1.TabIndex = 1;
            // 
            // ksGrid
            // 
            ksGrid.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            ksGrid.AddRowPluginName = null;
            ksGrid.AllowEmpty = false;
            ksGrid.BindingPropertyName = null;
            ksGrid.EnableAddRow = false;
            ksGrid.EnabledGroup = false;
            ksGrid.KSControls = null;
            ksGrid.LabelControl = null;
            ksGrid.Location = new Point(7, 7);
            ksGrid.Name = "ksGrid";
            ksGrid.OutcomeInfo = null;
            ksGrid.ProfileKey = null;
            ksGrid.Schema = null;
            ksGrid.Size = new Size(678, 401);
            ksGrid.TabIndex = 15;
            // 
            // utbOK
            // 
            utbOK.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            utbOK.Enabled = false;
            utbOK.Location = new Point(529, 415);
            utbOK.Name = "utbOK";
            utbOK.Size = new Size(75, 23);
            utbOK.TabIndex = 13;
            utbOK.Text = "ОК";
            utbOK.Click += new EventHandler(utbOK_Click);
            // 
            // utbClose
            // 
            utbClose.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            utbClose.DialogResult = MonoDialogResult.Cancel;
            utbClose.Location = new Point(610, 415);
            utbClose.Name = "utbClose";
            utbClose.Size = new Size(75, 23);
            utbClose.TabIndex = 14;
            utbClose.Text = "Отмена";
            utbClose.Click += new EventHandler(utbClose_Click);
            // 
            // ultraStatusBar
            // 
            ultraStatusBar.Location = new Point(0, 449);
            ultraStatusBar.Name = "ultraStatusBar";
            ultraStatusBar.Size = new Size(692, 23);
            ultraStatusBar.TabIndex = 0;
            // 
            // ultraToolbarsManager
            // 
            toolbar.Tools.AddRange(new ToolBase[] { toolbarBtnSave, toolbarBtnCopyAttr, toolbarBtnAddRow, toolbarBtnRemoveRow, toolbarBtnExit });
            ultraToolbarsManager.Toolbars.Add(toolbar);
            btnSave.SharedProps.Caption = "Сохранить";
            btnExit.SharedProps.Caption = "Выход";
            btnCopyAttr.SharedProps.Caption = "Копировать реквизиты и проставить ОКАТО";
            btnAddRow.SharedProps.Caption = "Добавить строку";
            btnRemoveRow.SharedProps.Caption = "Удалить строку";
            ultraToolbarsManager.Tools.AddRange(new ToolBase[] { btnSave, btnExit, btnCopyAttr, btnAddRow, btnRemoveRow });
            // 
            // _BaseForm_Toolbars_Dock_Area_Top
            // 
            _BaseForm_Toolbars_Dock_Area_Top.BackColor = SystemColors.Control;
            _BaseForm_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            _BaseForm_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            _BaseForm_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
            _BaseForm_Toolbars_Dock_Area_Top.Name = "_BaseForm_Toolbars_Dock_Area_Top";
            _BaseForm_Toolbars_Dock_Area_Top.Size = new Size(692, 27);
            _BaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = ultraToolbarsManager;
            // 
            // _BaseForm_Toolbars_Dock_Area_Bottom
            // 
            _BaseForm_Toolbars_Dock_Area_Bottom.BackColor = SystemColors.Control;
            _BaseForm_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            _BaseForm_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
            _BaseForm_Toolbars_Dock_Area_Bottom.Location = new Point(0, 499);
            _BaseForm_Toolbars_Dock_Area_Bottom.Name = "_BaseForm_Toolbars_Dock_Area_Bottom";
            _BaseForm_Toolbars_Dock_Area_Bottom.Size = new Size(692, 0);
            _BaseForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = ultraToolbarsManager;
            // 
            // _BaseForm_Toolbars_Dock_Area_Left
            // 
            _BaseForm_Toolbars_Dock_Area_Left.BackColor = SystemColors.Control;
            _BaseForm_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            _BaseForm_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
            _BaseForm_Toolbars_Dock_Area_Left.Location = new Point(0, 27);
            _BaseForm_Toolbars_Dock_Area_Left.Name = "_BaseForm_Toolbars_Dock_Area_Left";
            _BaseForm_Toolbars_Dock_Area_Left.Size = new Size(0, 472);
            _BaseForm_Toolbars_Dock_Area_Left.ToolbarsManager = ultraToolbarsManager;
            // 
            // _BaseForm_Toolbars_Dock_Area_Right
            // 
            _BaseForm_Toolbars_Dock_Area_Right.BackColor = SystemColors.Control;
            _BaseForm_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            _BaseForm_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
            _BaseForm_Toolbars_Dock_Area_Right.Location = new Point(692, 27);
            _BaseForm_Toolbars_Dock_Area_Right.Name = "_BaseForm_Toolbars_Dock_Area_Right";
            _BaseForm_Toolbars_Dock_Area_Right.Size = new Size(0, 472);
            _BaseForm_Toolbars_Dock_Area_Right.ToolbarsManager = ultraToolbarsManager;
            // 
            // DocExttraAttrView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Caption = "DocExttraAttrView";
            Size = new Size(692, 499);
            Controls.Add(FormPayDocProps_Fill_Panel);
            Controls.Add(_BaseForm_Toolbars_Dock_Area_Left);
            Controls.Add(_BaseForm_Toolbars_Dock_Area_Right);
            Controls.Add(_BaseForm_Toolbars_Dock_Area_Bottom);
            Controls.Add(_BaseForm_Toolbars_Dock_Area_Top);
            Name = "DocExttraAttrView";
            Text = "DocExttraAttrView";
            FormPayDocProps_Fill_Panel.ResumeLayout(false);
            ksPanel1.ResumeLayout(false);
            ((ISupportInitialize)ultraStatusBar).EndInit();
            ((ISupportInitialize)ultraToolbarsManager).EndInit();
            ResumeLayout(false);
        }
    }
}
