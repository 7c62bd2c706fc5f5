/*
 * Shows the tables of one database in a grid with a mark column, lets the user mark tables by hand
 * or with bulk toolbar commands, and on OK passes the marked table names and the database name to
 * FormRepairTableResult. The constructor stores the database name and replaces the grid's filter
 * strings. The Load handler fetches the table list through DbServerService and binds it. ToolClick
 * sends each toolbar key to a marking method, and each of these writes to column 0 of the rows.
 * ubOK_Click then reads column 0 back to build the name list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Allabex.SQLAdmin.Share;
using Infragistics.Win.Misc;
using Infragistics.Shared;

namespace Allabex.SQLAdmin.Forms
{
    public class FormRepairTable : Form
    {
        /// <summary>
        /// Database name from the constructor, used both to fetch the table list and to open the
        /// result dialog.
        /// </summary>
        private string m_dataBaseName;
        /// <summary>
        /// First table of the fetched DataSet, bound to the grid: column 0 is the mark and column 1
        /// the table name. It stays null when the load fails.
        /// </summary>
        private DataTable m_dataTable;

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, not on finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a fill panel holding the grid and the OK and Cancel buttons, plus one locked
        /// toolbar with the split button mtSelectAll and btUnSelectAll. The split button's menu
        /// holds five marking items. Each tool is created twice. The copies added to
        /// utbmAction.Tools carry the captions and images, and the toolbar and menu copies share
        /// their keys, which ToolClick receives. The grid allows editing and a filter row, and uses
        /// extended row selection, which SelectBetweenSelected relies on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbar1");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool mtSelectAll = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mtSelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool btUnSelectAll = new Infragistics.Win.UltraWinToolbars.ButtonTool("btUnSelectAll");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool mtSelectAll1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mtSelectAll");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool btSelectInverse = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectInverse");
            Infragistics.Win.UltraWinToolbars.ButtonTool btSelectAll = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool btSelectFromBeginToCurrent = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectFromBeginToCurrent");
            Infragistics.Win.UltraWinToolbars.ButtonTool btSelectFromCurrentToEnd = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectFromCurrentToEnd");
            Infragistics.Win.UltraWinToolbars.ButtonTool btSelectBetweenSelected = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectBetweenSelected");
            Infragistics.Win.UltraWinToolbars.ButtonTool btUnSelectAll1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btUnSelectAll");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool btSelectInverse1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectInverse");
            Infragistics.Win.UltraWinToolbars.ButtonTool btSelectAll1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool btSelectFromBeginToCurrent1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectFromBeginToCurrent");
            Infragistics.Win.UltraWinToolbars.ButtonTool btSelectFromCurrentToEnd1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectFromCurrentToEnd");
            Infragistics.Win.UltraWinToolbars.ButtonTool btSelectBetweenSelected1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectBetweenSelected");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRepairTable));
            this.FormReIndexationDataBase_Fill_Panel = new System.Windows.Forms.Panel();
            this.ugDataBaseTables = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ubOK = new Infragistics.Win.Misc.UltraButton();
            this.ubCancel = new Infragistics.Win.Misc.UltraButton();
            this.utbmAction = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.FormReIndexationDataBase_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugDataBaseTables)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.utbmAction)).BeginInit();
            this.SuspendLayout();
            // 
            // FormReIndexationDataBase_Fill_Panel
            // 
            this.FormReIndexationDataBase_Fill_Panel.Controls.Add(this.ugDataBaseTables);
            this.FormReIndexationDataBase_Fill_Panel.Controls.Add(this.ubOK);
            this.FormReIndexationDataBase_Fill_Panel.Controls.Add(this.ubCancel);
            this.FormReIndexationDataBase_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormReIndexationDataBase_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FormReIndexationDataBase_Fill_Panel.Location = new System.Drawing.Point(0, 26);
            this.FormReIndexationDataBase_Fill_Panel.Margin = new System.Windows.Forms.Padding(2);
            this.FormReIndexationDataBase_Fill_Panel.Name = "FormReIndexationDataBase_Fill_Panel";
            this.FormReIndexationDataBase_Fill_Panel.Size = new System.Drawing.Size(752, 367);
            this.FormReIndexationDataBase_Fill_Panel.TabIndex = 0;
            // 
            // ugDataBaseTables
            // 
            this.ugDataBaseTables.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ugDataBaseTables.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            this.ugDataBaseTables.DisplayLayout.MaxColScrollRegions = 1;
            this.ugDataBaseTables.DisplayLayout.MaxRowScrollRegions = 1;
            this.ugDataBaseTables.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ugDataBaseTables.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.ugDataBaseTables.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.ugDataBaseTables.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ugDataBaseTables.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ugDataBaseTables.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            this.ugDataBaseTables.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ugDataBaseTables.DisplayLayout.Override.ColumnSizingArea = Infragistics.Win.UltraWinGrid.ColumnSizingArea.EntireColumn;
            this.ugDataBaseTables.DisplayLayout.Override.FilterClearButtonLocation = Infragistics.Win.UltraWinGrid.FilterClearButtonLocation.Excel2007RowSelector;
            this.ugDataBaseTables.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.MatchPattern;
            this.ugDataBaseTables.DisplayLayout.Override.FilterOperatorDefaultValue = Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue.Custom;
            this.ugDataBaseTables.DisplayLayout.Override.FilterOperatorLocation = Infragistics.Win.UltraWinGrid.FilterOperatorLocation.Hidden;
            this.ugDataBaseTables.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ugDataBaseTables.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.ugDataBaseTables.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugDataBaseTables.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugDataBaseTables.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ugDataBaseTables.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugDataBaseTables.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugDataBaseTables.Location = new System.Drawing.Point(9, 5);
            this.ugDataBaseTables.Margin = new System.Windows.Forms.Padding(2);
            this.ugDataBaseTables.Name = "ugDataBaseTables";
            this.ugDataBaseTables.Size = new System.Drawing.Size(734, 318);
            this.ugDataBaseTables.TabIndex = 2;
            // 
            // ubOK
            // 
            this.ubOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
            this.ubOK.Location = new System.Drawing.Point(589, 334);
            this.ubOK.Margin = new System.Windows.Forms.Padding(2);
            this.ubOK.Name = "ubOK";
            this.ubOK.Size = new System.Drawing.Size(75, 23);
            this.ubOK.TabIndex = 3;
            this.ubOK.Text = "OK";
            this.ubOK.Click += new System.EventHandler(this.ubOK_Click);
            // 
            // ubCancel
            // 
            this.ubCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
            this.ubCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ubCancel.Location = new System.Drawing.Point(668, 334);
            this.ubCancel.Margin = new System.Windows.Forms.Padding(2);
            this.ubCancel.Name = "ubCancel";
            this.ubCancel.Size = new System.Drawing.Size(75, 23);
            this.ubCancel.TabIndex = 4;
            this.ubCancel.Text = "Отмена";
            // 
            // utbmAction
            // 
            this.utbmAction.DesignerFlags = 1;
            this.utbmAction.DockWithinContainer = this;
            this.utbmAction.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
            this.utbmAction.LockToolbars = true;
            this.utbmAction.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.utbmAction.ShowFullMenusDelay = 500;
            this.utbmAction.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.VisualStudio2005;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            mtSelectAll,
            btUnSelectAll});
            ultraToolbar1.Text = "utbMark";
            this.utbmAction.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.utbmAction.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.utbmAction.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.utbmAction.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            mtSelectAll1.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.SplitButtonDropDown;
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            mtSelectAll1.SharedProps.AppearancesSmall.Appearance = appearance1;
            mtSelectAll1.SharedProps.Caption = "Выделить все";
            mtSelectAll1.SharedProps.ToolTipText = "Выделить все";
            mtSelectAll1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            btSelectInverse,
            btSelectAll,
            btSelectFromBeginToCurrent,
            btSelectFromCurrentToEnd,
            btSelectBetweenSelected});
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            btUnSelectAll1.SharedProps.AppearancesSmall.Appearance = appearance2;
            btUnSelectAll1.SharedProps.Caption = "Снять выделения";
            btUnSelectAll1.SharedProps.ToolTipText = "Снять выделение";
            btSelectInverse1.SharedProps.Caption = "Инверсия";
            btSelectAll1.SharedProps.Caption = "Пометить все";
            btSelectFromBeginToCurrent1.SharedProps.Caption = "С начала до текущей строки";
            btSelectFromCurrentToEnd1.SharedProps.Caption = "С текущей до конца";
            btSelectBetweenSelected1.SharedProps.Caption = "Между отмеченными";
            this.utbmAction.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            mtSelectAll1,
            btUnSelectAll1,
            btSelectInverse1,
            btSelectAll1,
            btSelectFromBeginToCurrent1,
            btSelectFromCurrentToEnd1,
            btSelectBetweenSelected1});
            this.utbmAction.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ultraToolbarsManager_ToolClick);
            // 
            // _FormReIndexationDataBase_Toolbars_Dock_Area_Left
            // 
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 26);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.Margin = new System.Windows.Forms.Padding(2);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.Name = "_FormReIndexationDataBase_Toolbars_Dock_Area_Left";
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 367);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.ToolbarsManager = this.utbmAction;
            // 
            // _FormReIndexationDataBase_Toolbars_Dock_Area_Right
            // 
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(752, 26);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Margin = new System.Windows.Forms.Padding(2);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Name = "_FormReIndexationDataBase_Toolbars_Dock_Area_Right";
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 367);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.ToolbarsManager = this.utbmAction;
            // 
            // _FormReIndexationDataBase_Toolbars_Dock_Area_Top
            // 
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.Margin = new System.Windows.Forms.Padding(2);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.Name = "_FormReIndexationDataBase_Toolbars_Dock_Area_Top";
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(752, 26);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.ToolbarsManager = this.utbmAction;
            // 
            // _FormReIndexationDataBase_Toolbars_Dock_Area_Bottom
            // 
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 393);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.Margin = new System.Windows.Forms.Padding(2);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.Name = "_FormReIndexationDataBase_Toolbars_Dock_Area_Bottom";
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(752, 0);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utbmAction;
            // 
            // FormRepairTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ubCancel;
            this.ClientSize = new System.Drawing.Size(752, 393);
            this.Controls.Add(this.FormReIndexationDataBase_Fill_Panel);
            this.Controls.Add(this._FormReIndexationDataBase_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormReIndexationDataBase_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormReIndexationDataBase_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormRepairTable";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "<APPTITLE>: Выбор таблиц базы данных";
            this.Load += new System.EventHandler(this.FormRepairTable_Load);
            this.FormReIndexationDataBase_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugDataBaseTables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utbmAction)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// InitializeComponent runs first so the controls exist before Functions.FormInit receives
        /// the form.
        /// </summary>
        public FormRepairTable(string m_dataBaseName)
        {
            InitializeComponent();
            Allabex.SQLAdmin.Share.Functions.FormInit(this);
            this.m_dataBaseName = m_dataBaseName;

            //Переопределим строки для ultraGrid
            // Get the global singleton ResourceCustomizer instance.
            ResourceCustomizer resCustomizer = Infragistics.Win.UltraWinGrid.Resources.Customizer;

            // The customizer is the grid library's global instance, so these strings affect every
            // UltraGrid in the process and are set again each time this form is constructed.
            resCustomizer.SetCustomizedString("FilterClearButtonToolTip_RowSelector", "Нажмите, чтобы очистить все критерии фильтра");

            resCustomizer.SetCustomizedString("RowFilterDropDown_Operator_Contains", "Содержит");
            resCustomizer.SetCustomizedString("RowFilterDropDown_Operator_DoesNotContain", "Не содержит");
            resCustomizer.SetCustomizedString("RowFilterDropDown_Operator_DoesNotEndWith", "Не заканчивается");
            resCustomizer.SetCustomizedString("RowFilterDropDown_Operator_DoesNotMatch", "Не соответствует");
            resCustomizer.SetCustomizedString("RowFilterDropDown_Operator_DoesNotStartWith", "Не начинается");
            resCustomizer.SetCustomizedString("RowFilterDropDown_Operator_EndsWith", "Заканчивается");
            resCustomizer.SetCustomizedString("RowFilterDropDown_Operator_Like", "Равный");
            resCustomizer.SetCustomizedString("RowFilterDropDown_Operator_Match", "Соответствует");
            resCustomizer.SetCustomizedString("RowFilterDropDown_Operator_NotLike", "Не равный");
            resCustomizer.SetCustomizedString("RowFilterDropDown_Operator_StartsWith", "Начинается");

            resCustomizer.SetCustomizedString("RowFilterDropDownEquals", "Равно");
            resCustomizer.SetCustomizedString("RowFilterDropDownGreaterThan", "Больше");
            resCustomizer.SetCustomizedString("RowFilterDropDownGreaterThanOrEqualTo", "Больше или равно");
            resCustomizer.SetCustomizedString("RowFilterDropDownLessThan", "Меньше");
            resCustomizer.SetCustomizedString("RowFilterDropDownLessThanOrEqualTo", "Меньше или равно");
            resCustomizer.SetCustomizedString("RowFilterDropDownLike", "Равный");
            resCustomizer.SetCustomizedString("RowFilterDropDownNotEquals", "Не равно");
            resCustomizer.SetCustomizedString("RowFilterDropDownMatch", "Соответствует регулярному выражению");
        }

        /// <summary>
        /// Runs once, when the form is first shown.
        /// </summary>
        private void FormRepairTable_Load(object sender, EventArgs e)
        {
            DataSet dataSetTemp;
           
            dataSetTemp = DbServerService.GetDataBaseTable(m_dataBaseName);   //Получение данных из вьюшки/процедуры

            // On a missing DataSet or an empty table list, the error is shown and the grid stays
            // unbound, with m_dataTable left null.
            if (dataSetTemp == null || dataSetTemp.Tables.Count == 0 || dataSetTemp.Tables[0] == null)
            {
                MessageBox.Show("Ошибка получения данных.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            m_dataTable = dataSetTemp.Tables[0];
            // Assumes the result has at least two columns, the mark first and the table name
            // second.
            m_dataTable.Columns[0].Caption = "M";
            m_dataTable.Columns[1].Caption = "Имя таблицы";
            // A read-only name column leaves the mark column as the only editable cell.
            m_dataTable.Columns[1].ReadOnly = true;
            ugDataBaseTables.DataSource = dataSetTemp.Tables[0];
            // Bands[0] and its columns exist only after DataSource is set, so the column styling
            // must come after binding.
            ugDataBaseTables.DisplayLayout.Bands[0].Columns[0].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox;   //Стиль чекбоксов
            ugDataBaseTables.DisplayLayout.Bands[0].Columns[1].AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;     //Автозаполнение
        }

        /// <summary>
        /// Keys with no case, such as any tool added later without a handler, fall through and do
        /// nothing.
        /// </summary>
        private void ultraToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            UltraToolbarsManager targetManager = sender as UltraToolbarsManager;
            // Keys come from the clicked tool. Clicking the main part of the split button
            // "mtSelectAll" marks all, the same as its "btSelectAll" item.
            switch (e.Tool.Key)
            {
                case "mtSelectAll":
                    this.SelectAll();
                    break;
                
                case "btUnSelectAll":
                    this.UnSelectAll();
                    break;
                
                case "btSelectInverse":
                    this.SelectInverse();
                    break;
                
                case "btSelectAll":
                    this.SelectAll();
                    break;
                
                case "btSelectFromBeginToCurrent":
                    this.SelectFromBeginToCurrent();
                    break;
                
                case "btSelectFromCurrentToEnd":
                    this.SelectFromCurrentToEnd();
                    break;
                
                case "btSelectBetweenSelected":
                    this.SelectBetweenSelected();
                    break;
            }
        }

        /// <summary>
        /// Выделить все
        /// </summary>
        private void SelectAll()
        {
            // Marks only rows the filter row leaves visible, so hidden rows keep their current
            // mark. row.Update commits each cell edit to the bound DataTable at once.
            UltraGridColumn column = this.ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if(column == null)
            {
                return;
            }

            foreach(UltraGridRow row in this.ugDataBaseTables.Rows.GetRowEnumerator(Infragistics.Win.UltraWinGrid.GridRowType.DataRow))
            {
                if(row.IsFilteredOut == false)
                {
                    row.Cells[column].Value = true;
                    row.Update();
                }
            }
        }

        /// <summary>
        /// Снять выделение
        /// </summary>
        private void UnSelectAll()
        {
            // Mirrors SelectAll with false, so hidden rows also keep their marks here.
            UltraGridColumn column = this.ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if(column == null)
            {
                return;
            }

            foreach(UltraGridRow row in this.ugDataBaseTables.Rows.GetRowEnumerator(Infragistics.Win.UltraWinGrid.GridRowType.DataRow))
            {
                if(row.IsFilteredOut == false)
                {
                    row.Cells[column].Value = false;
                    row.Update();
                }
            }
        }

        /// <summary>
        /// Инверсия
        /// </summary>
        private void SelectInverse()
        {
            UltraGridColumn column = this.ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if(column == null)
            {
                return;
            }

            foreach(UltraGridRow row in this.ugDataBaseTables.Rows.GetRowEnumerator(Infragistics.Win.UltraWinGrid.GridRowType.DataRow))
            {
                if(row.IsFilteredOut == false)
                {
                    // The mark is read as an int. A value of 0 becomes marked and any other value
                    // becomes unmarked, so 0 turns to true and 1 turns to false.
                    if((int)row.Cells[column].Value == 0)
                    {
                        row.Cells[column].Value = true;
                    }
                    else
                    {
                        row.Cells[column].Value = false;
                    }

                    row.Update();
                }
            }
        }

        /// <summary>
        /// c начала до текущей строки
        /// </summary>
        private void SelectFromBeginToCurrent()
        {
            UltraGridColumn column = this.ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if(column == null)
            {
                return;
            }

            // Without an active row nothing is marked. Rows are marked in enumeration order until
            // the active row is reached.
            UltraGridRow currentRow = this.ugDataBaseTables.ActiveRow;
            if(currentRow == null)
            {
                return;
            }

            foreach(UltraGridRow row in this.ugDataBaseTables.Rows.GetRowEnumerator(Infragistics.Win.UltraWinGrid.GridRowType.DataRow))
            {
                if(row.IsFilteredOut == false)
                {
                    row.Cells[column].Value = true;
                    row.Update();
                }
                // The current row is marked before the break, so it is included. The break is
                // reached even when the active row is filtered out.
                if(row == currentRow)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// c текущей до конца
        /// </summary>
        private void SelectFromCurrentToEnd()
        {
            UltraGridColumn column = this.ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if(column == null)
            {
                return;
            }

            UltraGridRow currentRow = this.ugDataBaseTables.ActiveRow;
            if(currentRow == null)
            {
                return;
            }

            foreach(UltraGridRow row in this.ugDataBaseTables.Rows.GetRowEnumerator(Infragistics.Win.UltraWinGrid.GridRowType.DataRow))
            {
                // The start is chosen by comparing Index with the active row's Index, not by
                // enumeration position. With visible rows at Index 0 to 6 and the active row at 3,
                // rows 3, 4, 5 and 6 are marked.
                if(row.IsFilteredOut == false && row.Index >= currentRow.Index)
                {
                    row.Cells[column].Value = true;
                    row.Update();                    
                }
            }
        }

        /// <summary>
        /// Между отмеченными
        /// </summary>
        private void SelectBetweenSelected()
        {
            UltraGridColumn column = this.ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if(column == null)
            {
                return;
            }

            Selected selectedCells = this.ugDataBaseTables.Selected;
            // Exactly two rows must be selected, for example by Ctrl-clicking them. With any other
            // count nothing changes.
            if(selectedCells.Rows.Count != 2)
            {
                return;
            }

            UltraGridRow firstSelectedRow = selectedCells.Rows[0].Index <= selectedCells.Rows[1].Index ? selectedCells.Rows[0] : selectedCells.Rows[1];
            UltraGridRow secondSelectedRow = selectedCells.Rows[0].Index <= selectedCells.Rows[1].Index ? selectedCells.Rows[1] : selectedCells.Rows[0];
            foreach(UltraGridRow row in this.ugDataBaseTables.Rows.GetRowEnumerator(Infragistics.Win.UltraWinGrid.GridRowType.DataRow))
            {
                // The range is inclusive at both ends and runs from the lower Index to the higher.
                // With rows 2 and 5 it marks 2, 3, 4 and 5, whichever order Selected.Rows lists
                // them in.
                if(firstSelectedRow.Index <= row.Index && row.Index <= secondSelectedRow.Index && row.IsFilteredOut == false)
                {
                    row.Cells[column].Value = true;
                    row.Update();
                }
            }
        }

        /// <summary>
        /// выбранные объекты, нажатие кнопки ОК
        /// </summary>
        private void ubOK_Click(object sender, EventArgs e)
        {
            // The names are gathered before the result dialog opens. ubOK has no DialogResult, so
            // this form stays open after the result dialog closes, and the using block disposes
            // that dialog.
            var l = SelectedTableListUpdate();

            using (var frm = new FormRepairTableResult(this.m_dataBaseName, l))
            {
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Обновление из ugrid
        /// </summary>
        private List<string> SelectedTableListUpdate()
        {
            List<string> SLD = new List<string>();

            // Iterates ugDataBaseTables.Rows without checking IsFilteredOut, so marked tables
            // hidden by the filter row are still included. Rows whose mark is not 1 are skipped,
            // and the list is empty when nothing is marked.
            foreach (UltraGridRow ugr in ugDataBaseTables.Rows)
            {
                //Если стоит галочка, значит выбрана таблица для восстановления
                if ((int)ugr.Cells[0].Value == 1)
                {
                    // Takes the name column's displayed text.
                    SLD.Add(ugr.Cells[1].Text.ToString());
                }
            }

            return SLD;
        }
        /// <summary>
        /// Designer container that owns utbmAction, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel FormReIndexationDataBase_Fill_Panel;
        private Infragistics.Win.Misc.UltraButton ubOK;
        private Infragistics.Win.Misc.UltraButton ubCancel;
        private Infragistics.Win.UltraWinGrid.UltraGrid ugDataBaseTables;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager utbmAction;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormReIndexationDataBase_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormReIndexationDataBase_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormReIndexationDataBase_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormReIndexationDataBase_Toolbars_Dock_Area_Bottom;
    }
}
