/*
 * Shows a DataTable in a grid as a selection dialog and reports the chosen rows to its controller
 * as a view event. Draw reads a DataSetViewState, sets the captions and binds the data through
 * PrepareForm, which also finds the check-marker column and attaches the grid double-click and
 * form-closing handlers. A double-click on a data row, the OK button and the cancel button all end
 * in GenerateEvent. GenerateEvent detaches those handlers and fires a SelectedViewEventArgs whose
 * outcome holds the checked rows, or null on cancel. m_checkedColumn, set in PrepareForm, is
 * shared by SetCheckedLinks and SelectedRow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.MonoViews.UI.Abstract
{
    /// <summary>
    /// Представление списка объектов
    /// </summary>
    public class ListItemsView : NestedFormView, IListItemsView
    {
        /// <summary>
        /// Грид
        /// </summary>
        protected MonoGridControl UltraGrid
        {
            get { return ultraGrid1; }
        }

        /// <summary>
        /// Панель инструментов
        /// </summary>
        public virtual ToolbarsManager Toolbar
        {
            get { return ultraToolbarsManager; }
        }

        /// <summary>
        /// Key of the grid column whose caption matched "CHECKED"; stays null until PrepareForm
        /// finds such a column.
        /// </summary>
        private string m_checkedColumn;
        #region Конструктор

        public ListItemsView()
        {
            InitializeComponent();
        }

        #endregion

        #region Методы

        /// <summary>
        /// Заполнить представление данными
        /// </summary>
        /// <param name="viewState">Состояние с необходимыми данными</param>
        public override void Draw(IViewState viewState)
        {
            Icon = ResourceProvider.ResourceProvider.LoadIcon("allabex32");
            // Any other view state only gets the icon and the base drawing, with no data bound and
            // no handlers attached.
            DataSetViewState ormState = viewState as DataSetViewState;
            if (ormState != null)
            {
                Text = ormState.Header;
                btnOK.Text = ormState.OkButtonName;
                btnClose.Text = ormState.CancleButtonName;
                // checkedLinks is passed as null here, so no rows are pre-checked on this path;
                // callers can use SetCheckedLinks afterwards.
                PrepareForm(ormState.VisibleFields, ormState.Data, null, ormState.CloseCode);
            }
            base.Draw(viewState);
        }

        #endregion

        #region Обработчики событий

        /// <summary>
        /// Обработчик события успешной загрузки формы
        /// </summary>
        private void ListItemsView_Load(object sender, EventArgs e)
        {
            // Tools are looked up by the keys registered in InitializeComponent, so renaming a
            // tool there breaks this lookup.
            Toolbar.Tools["btnMark"].Image = ResourceProvider.ResourceProvider.LoadImage("galka");
            Toolbar.Tools["btnUnmark"].Image = ResourceProvider.ResourceProvider.LoadImage("unmark");
        }

        private void Toolbar_ToolClick(object sender, EventArgs e)
        {
        }
        #endregion
        /// <summary>
        /// Заполняем грид данными
        /// </summary>
        /// <param name="visibleFields">Невидимые колонки</param>
        /// <param name="data">Таблица с данными</param>
        /// <param name="checkedLinks"></param>
        private void PrepareForm(Dictionary<string, string> visibleFields, DataTable data, String checkedLinks, string closeCode)
        {
            ultraGrid1.DataSource = data;
            GridUtils.Configure(ultraGrid1);
            foreach (var column in ultraGrid1.Columns)
            {
                // The match ignores case, so "Checked" also qualifies, and it becomes
                // "~CHK_Checked". If several columns match, the last one's key is kept.
                if (String.Compare(column.Header.Caption, "CHECKED", true) == 0)
                {
                    m_checkedColumn = column.Key;
                    column.Header.Caption = "~CHK_" + column.Header.Caption;
                }
            }

            ConfigureEvents();
            // A value such as "a,b" is split into { "a", "b" } with no trimming of spaces.
            if (!String.IsNullOrEmpty(checkedLinks))
            {
                SetCheckedLinks(closeCode, checkedLinks.Split(','));
            }
        }

        public void SetCheckedLinks(string closeCode, String[] checkedLinks)
        {
            // Does nothing for an empty array or when no marker column was found, so GridUtils is
            // never given a null column key.
            if(checkedLinks.Length == 0 || String.IsNullOrEmpty(m_checkedColumn)) return;
            GridUtils.SetCheckedRows(ultraGrid1, m_checkedColumn, closeCode, checkedLinks);
        }
        /// <summary>
        /// Привязывает обработчики события
        /// </summary>
        protected void ConfigureEvents()
        {
            ultraGrid1.DoubleClickRow += GridDoubleClickRow;
            Closing += SelectView_Closing;
        }
        /// <summary>
        /// Обработчик двойного клика по строке гирда
        /// </summary>
        /// <param name="sender">Грид</param>
        /// <param name="e">Аргументы события</param>
        protected void GridDoubleClickRow(object sender, MonoDoubleClickRowEventArgs e)
        {
            MonoGridRow row = e.Row;
            // The row is activated before the data-row check, so a non-data row is still
            // highlighted but selects nothing.
            ultraGrid1.ActiveRow = row;
            if (!row.IsDataRow) return;
            SelectedRow();
            // Close raises Closing, but GenerateEvent has already detached SelectView_Closing by
            // then.
            Close();
        }
        
        private void SelectedRow()
        {
            // Falls back to the literal "CHECKED" when no column caption matched.
            GenerateEvent(GridUtils.GetCheckedDataRows(ultraGrid1, m_checkedColumn ?? "CHECKED", true));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            SelectedRow();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Cancel still fires an outcome, but its "rows" entry is null, which the receiver must
            // handle.
            GenerateEvent(null);
        }

        /// <summary>
        /// Обработчик закрытия представления, показываемого по контроулером. Необходим для генерации Outcome
        /// </summary>
        private void GenerateEvent(List<DataRow> rows)
        {
            // Handlers are removed before the event fires, so a second double-click or the later
            // close cannot produce another outcome.
            Closing -= SelectView_Closing;
            ultraGrid1.DoubleClickRow -= GridDoubleClickRow;
            Dictionary<string, object> outcome = new Dictionary<string, object>
            {
                {"rows", rows}
            };
            // The outcome is always a one-element list whose single dictionary has only the "rows"
            // key.
            var outcomes = new List<Dictionary<string, object>> { outcome };

            SelectedViewEventArgs selectedEvent = new SelectedViewEventArgs(OutcomeInfo, new DictionaryList(outcomes));
            FireViewEvent(selectedEvent);
        }
        
        /// <summary>
        /// Обработчик события закрытия представления
        /// </summary>
        private void SelectView_Closing(object sender, CancelEventArgs e)
        {
            // Closing without a selection detaches the same handlers that GenerateEvent would have
            // removed.
            Closing -= SelectView_Closing;
            ultraGrid1.DoubleClickRow -= GridDoubleClickRow;
        }
        #region Методы, предназначенные для инициализации представления

        #region End Generated Code
        
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Allabex.Core.MonoControls.MonoAppearance appearance1 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.ToolBar.Toolbar ultraToolbar1 = new Allabex.Core.MonoControls.ToolBar.Toolbar("UltraToolbar1");
            ButtonTool buttonTool1 = new ButtonTool("btnMark");
            ButtonTool buttonTool2 = new ButtonTool("btnUnmark");
            ButtonTool buttonTool3 = new ButtonTool("btnMark");
            ButtonTool buttonTool4 = new ButtonTool("btnUnmark");
            this.btnClose = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.ultraGrid1 = new Allabex.Core.MonoControls.Grid.MonoGridControl();
            this.btnOK = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.SelectView_Fill_Panel = new Allabex.Core.MonoControls.MonoPanel();
            this.ultraToolbarsManager = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this._ReportEditView_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._ReportEditView_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._ReportEditView_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._ReportEditView_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.ultraToolTipManager = new Allabex.Core.MonoControls.MonoToolTipManager();
            ((Allabex.Core.MonoControls.MonoControl)(this.ksPanel1)).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
            ((Allabex.Core.MonoControls.MonoControl)(this.SelectView_Fill_Panel.ClientArea)).SuspendLayout();
            ((Allabex.Core.MonoControls.MonoControl)(this.SelectView_Fill_Panel)).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Right | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom;
            this.btnClose.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(482, 195);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Отмена";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ultraGrid1);
            this.ksPanel1.Controls.Add(this.btnClose);
            this.ksPanel1.Controls.Add(this.btnOK);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(569, 230);
            this.ksPanel1.TabIndex = 5;
            // 
            // ultraGrid1
            // 
            this.ultraGrid1.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Right | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ultraGrid1.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid1.Name = "ultraGrid1";
            this.ultraGrid1.Size = new System.Drawing.Size(569, 189);
            this.ultraGrid1.TabIndex = 5;
            this.ultraGrid1.Text = "ultraGrid1";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Right | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom;
            this.btnOK.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(401, 195);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "Выбрать";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // SelectView_Fill_Panel
            // 
            // 
            // SelectView_Fill_Panel.ClientArea
            // 
            this.SelectView_Fill_Panel.ClientArea.Controls.Add(this.ksPanel1);
            this.SelectView_Fill_Panel.Cursor = Allabex.Core.MonoControls.MonoCursors.Default;
            this.SelectView_Fill_Panel.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.SelectView_Fill_Panel.Location = new System.Drawing.Point(0, 27);
            this.SelectView_Fill_Panel.Name = "SelectView_Fill_Panel";
            this.SelectView_Fill_Panel.Size = new System.Drawing.Size(569, 230);
            this.SelectView_Fill_Panel.TabIndex = 13;
            // 
            // ultraToolbarsManager
            // 
            ultraToolbar1.Tools.AddRange(new ToolBase[] {buttonTool1, buttonTool2});
            this.ultraToolbarsManager.Toolbars.Add(ultraToolbar1);
            buttonTool3.SharedProps.Caption = "btnMark";
            buttonTool3.SharedProps.DisplayStyle = Allabex.Core.MonoControls.ToolBar.ToolDisplayStyle.ImageOnlyOnToolbars;
            buttonTool3.SharedProps.ToolTipText = "Отметить все";
            buttonTool4.SharedProps.Caption = "btnUnmark";
            buttonTool4.SharedProps.ToolTipText = "Разметить все";
            this.ultraToolbarsManager.Tools.AddRange(new ToolBase[] {buttonTool3, buttonTool4});
            this._ReportEditView_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._ReportEditView_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._ReportEditView_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ReportEditView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._ReportEditView_Toolbars_Dock_Area_Top.Name = "_ReportEditView_Toolbars_Dock_Area_Top";
            this._ReportEditView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(569, 27);
            this._ReportEditView_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
            this._ReportEditView_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._ReportEditView_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._ReportEditView_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ReportEditView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 257);
            this._ReportEditView_Toolbars_Dock_Area_Bottom.Name = "_ReportEditView_Toolbars_Dock_Area_Bottom";
            this._ReportEditView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(569, 0);
            this._ReportEditView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
            this._ReportEditView_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._ReportEditView_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._ReportEditView_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ReportEditView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._ReportEditView_Toolbars_Dock_Area_Left.Name = "_ReportEditView_Toolbars_Dock_Area_Left";
            this._ReportEditView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 230);
            this._ReportEditView_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
            this._ReportEditView_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._ReportEditView_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._ReportEditView_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ReportEditView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(569, 27);
            this._ReportEditView_Toolbars_Dock_Area_Right.Name = "_ReportEditView_Toolbars_Dock_Area_Right";
            this._ReportEditView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 230);
            this._ReportEditView_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // ListItemsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Caption = "Справочник";
            this.Size = new System.Drawing.Size(569, 257);
            this.Controls.Add(this.SelectView_Fill_Panel);
            this.Controls.Add(this._ReportEditView_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._ReportEditView_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._ReportEditView_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._ReportEditView_Toolbars_Dock_Area_Top);
            this.Name = "ListItemsView";
            this.Text = "Справочник";
            this.Load += new System.EventHandler(this.ListItemsView_Load);
            ((Allabex.Core.MonoControls.MonoControl)(this.ksPanel1)).ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
            ((Allabex.Core.MonoControls.MonoControl)(this.SelectView_Fill_Panel.ClientArea)).ResumeLayout(false);
            ((Allabex.Core.MonoControls.MonoControl)(this.SelectView_Fill_Panel)).ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
            this.ResumeLayout(false);

		}
        /// <summary>
        /// Designer-created controls; the grid and the two buttons sit inside ksPanel1, which fills
        /// the panel below the top toolbar dock area.
        /// </summary>
        private Allabex.Core.MonoControls.Misc.MonoButton btnClose;
        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
        private Allabex.Core.MonoControls.Misc.MonoButton btnOK;
        private Allabex.Core.MonoControls.MonoPanel SelectView_Fill_Panel;
        private ToolbarsManager ultraToolbarsManager;
        private ToolbarsDockArea _ReportEditView_Toolbars_Dock_Area_Top;
        private ToolbarsDockArea _ReportEditView_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _ReportEditView_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _ReportEditView_Toolbars_Dock_Area_Right;
        private Allabex.Core.MonoControls.MonoToolTipManager ultraToolTipManager;
        private MonoGridControl ultraGrid1;
        #endregion

        #endregion
    }
}
