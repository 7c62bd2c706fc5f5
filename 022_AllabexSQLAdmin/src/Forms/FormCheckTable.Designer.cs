namespace Allabex.SQLAdmin.Forms
{
    using System.Data;
    using System.Windows.Forms;

    /// <summary>
    /// Представление формы - Проверка таблиц выбранной базы данных.
    /// </summary>
    public class FormCheckTable : Form
    {
        #region Область - переменные, константы

        /// <summary>
        /// Название базы данных.
        /// </summary>
        private string m_dataBaseName;
        /// <summary>
        ///  Список таблиц БД.
        /// </summary>
        private DataTable m_dataTable;

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Конструктор формы - Проверка таблиц выбранной базы данных.
        /// </summary>
        public FormCheckTable(string m_dataBaseName)
        {
            InitializeComponent();
            Share.Functions.FormInit(this);
            this.m_dataBaseName = m_dataBaseName;
            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("FilterClearButtonToolTip_RowSelector", "Нажмите, чтобы очистить все критерии фильтра");

            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("RowFilterDropDown_Operator_Contains", "Содержит");
            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("RowFilterDropDown_Operator_DoesNotContain", "Не содержит");
            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("RowFilterDropDown_Operator_DoesNotEndWith", "Не заканчивается");
            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("RowFilterDropDown_Operator_DoesNotMatch", "Не соответствует");
            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("RowFilterDropDown_Operator_DoesNotStartWith", "Не начинается");
            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("RowFilterDropDown_Operator_EndsWith", "Заканчивается");
            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("RowFilterDropDown_Operator_Like", "Равный");
            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("RowFilterDropDown_Operator_Match", "Соответствует");
            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("RowFilterDropDown_Operator_NotLike", "Не равный");
            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("RowFilterDropDown_Operator_StartsWith", "Начинается");
            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("RowFilterDropDownEquals", "Равно");
            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("RowFilterDropDownGreaterThan", "Больше");
            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("RowFilterDropDownGreaterThanOrEqualTo", "Больше или равно");
            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("RowFilterDropDownLessThan", "Меньше");
            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("RowFilterDropDownLessThanOrEqualTo", "Меньше или равно");
            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("RowFilterDropDownLike", "Равный");
            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("RowFilterDropDownNotEquals", "Не равно");
            Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("RowFilterDropDownMatch", "Соответствует регулярному выражению");
        }

        /// <summary>
        /// Получить список таблиц БД.
        /// </summary>
        private void FormCheckTable_Load(object sender, System.EventArgs e)
        {
            DataSet resultDataSet = Share.DbServerService.GetDataBaseTable(m_dataBaseName);

            if (resultDataSet == null || resultDataSet.Tables.Count == 0 || resultDataSet.Tables[0] == null)
            {
                MessageBox.Show("Ошибка получения данных.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                m_dataTable = resultDataSet.Tables[0];
                m_dataTable.Columns[0].Caption = "M";
                m_dataTable.Columns[1].Caption = "Имя таблицы";
                m_dataTable.Columns[1].ReadOnly = true;
                ugDataBaseTables.DataSource = resultDataSet.Tables[0];
                ugDataBaseTables.DisplayLayout.Bands[0].Columns[0].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox;
                ugDataBaseTables.DisplayLayout.Bands[0].Columns[1].AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            }
        }

        /// <summary>
        /// Событие нажатия кнопок ToolBar(выделения строк).
        /// </summary>
        private void ultraToolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolBar = sender as Infragistics.Win.UltraWinToolbars.UltraToolbarsManager;
            switch (e.Tool.Key)
            {
                case "mtSelectAll":
                    SelectAll();
                    break;
                case "btUnSelectAll":
                    UnSelectAll();
                    break;
                case "btSelectInverse":
                    SelectInverse();
                    break;
                case "btSelectAll":
                    SelectAll();
                    break;
                case "btSelectFromBeginToCurrent":
                    SelectFromBeginToCurrent();
                    break;
                case "btSelectFromCurrentToEnd":
                    SelectFromCurrentToEnd();
                    break;
                case "btSelectBetweenSelected":
                    SelectBetweenSelected();
                    break;
            }
        }

        /// <summary>
        /// Выделить все строки.
        /// </summary>
        private void SelectAll()
        {
            Infragistics.Win.UltraWinGrid.UltraGridColumn col = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];

            if (col == null)
            {
                return;
            }

            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow r in ugDataBaseTables.Rows.GetRowEnumerator(Infragistics.Win.UltraWinGrid.GridRowType.DataRow, null, null))
            {
                if (r.IsFilteredOut == false)
                {
                    r.Cells[col].Value = true;
                    r.Update();
                }
            }
        }

        /// <summary>
        /// Снять выделение со всех строк.
        /// </summary>
        private void UnSelectAll()
        {
            Infragistics.Win.UltraWinGrid.UltraGridColumn col = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];

            if (col == null)
            {
                return;
            }

            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow r in ugDataBaseTables.Rows.GetRowEnumerator(Infragistics.Win.UltraWinGrid.GridRowType.DataRow, null, null))
            {
                if (r.IsFilteredOut == false)
                {
                    r.Cells[col].Value = false;
                    r.Update();
                }
            }
        }

        /// <summary>
        /// Инвертировать выделение.
        /// </summary>
        private void SelectInverse()
        {
            Infragistics.Win.UltraWinGrid.UltraGridColumn col = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];

            if (col == null)
            {
                return;
            }

            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow r in ugDataBaseTables.Rows.GetRowEnumerator(Infragistics.Win.UltraWinGrid.GridRowType.DataRow, null, null))
            {
                if (r.IsFilteredOut == false)
                {
                    if ((int)r.Cells[col].Value == 0)
                    {
                        r.Cells[col].Value = true;
                    }
                    else
                    {
                        r.Cells[col].Value = false;
                    }

                    r.Update();
                }
            }
        }

        /// <summary>
        /// Выделить строки с начала до текущей.
        /// </summary>
        private void SelectFromBeginToCurrent()
        {
            Infragistics.Win.UltraWinGrid.UltraGridColumn col = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];

            if (col == null)
            {
                return;
            }

            Infragistics.Win.UltraWinGrid.UltraGridRow activeRow = ugDataBaseTables.ActiveRow;

            if (activeRow == null)
            {
                return;
            }

            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow r in ugDataBaseTables.Rows.GetRowEnumerator(Infragistics.Win.UltraWinGrid.GridRowType.DataRow, null, null))
            {
                if (r.IsFilteredOut == false)
                {
                    r.Cells[col].Value = true;
                    r.Update();
                }
                if (r == activeRow)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Выделить строки начиная с текущей.
        /// </summary>
        private void SelectFromCurrentToEnd()
        {
            Infragistics.Win.UltraWinGrid.UltraGridColumn col = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];

            if (col == null)
            {
                return;
            }

            Infragistics.Win.UltraWinGrid.UltraGridRow activeRow = ugDataBaseTables.ActiveRow;

            if (activeRow == null)
            {
                return;
            }

            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow r in ugDataBaseTables.Rows.GetRowEnumerator(Infragistics.Win.UltraWinGrid.GridRowType.DataRow, null, null))
            {
                if ((r.IsFilteredOut == false) && (r.Index >= activeRow.Index))
                {
                    r.Cells[col].Value = true;
                    r.Update();
                }
            }
        }

        /// <summary>
        /// Выделить строки между отмеченными.
        /// </summary>
        private void SelectBetweenSelected()
        {
            Infragistics.Win.UltraWinGrid.UltraGridColumn col = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];

            if (col == null)
            {
                return;
            }

            Infragistics.Win.UltraWinGrid.Selected selectedRows = ugDataBaseTables.Selected;

            if (selectedRows.Rows.Count != 2)
            {
                return;
            }

            Infragistics.Win.UltraWinGrid.UltraGridRow r1 = selectedRows.Rows[0];
            Infragistics.Win.UltraWinGrid.UltraGridRow r2 = selectedRows.Rows[1];

            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow r in ugDataBaseTables.Rows.GetRowEnumerator(Infragistics.Win.UltraWinGrid.GridRowType.DataRow, null, null))
            {
                if ((System.Math.Min(r1.Index, r2.Index) <= r.Index) && (r.Index <= System.Math.Max(r1.Index, r2.Index)) && (r.IsFilteredOut == false))
                {
                    r.Cells[col].Value = true;
                    r.Update();
                }
            }
        }

        /// <summary>
        /// Событие нажатия кнопки OK.
        /// </summary>
        private void ubOK_Click(object sender, System.EventArgs e)
        {
            System.Collections.Generic.List<string> selectedTableList = this.SelectedTableListUpdate();
            FormCheckTableResult ofmBrachReplace = new FormCheckTableResult(this.m_dataBaseName, selectedTableList);

            if (ofmBrachReplace != null)
            {
                ofmBrachReplace.ShowDialog();
                ofmBrachReplace.Dispose();
            }
        }

        /// <summary>
        /// Обновление списка выбранных таблиц, отмеченных в списке UltraGrid.
        /// </summary>
        private System.Collections.Generic.List<string> SelectedTableListUpdate()
        {
            System.Collections.Generic.List<string> selectedTableList = new System.Collections.Generic.List<string>();

            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow r in ugDataBaseTables.Rows)
            {
                if ((int)r.Cells[0].Value == 1)
                {
                    selectedTableList.Add(r.Cells[1].Text.ToString());
                }
            }

            return selectedTableList;
        }

        /// <summary>
        /// Clean up any resources being used.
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar UltraToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbar1");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool ptSelectAllPopup = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mtSelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool btUnSelectAll = new Infragistics.Win.UltraWinToolbars.ButtonTool("btUnSelectAll");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool mtSelectAll = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mtSelectAll");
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCheckTable));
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
            this.FormReIndexationDataBase_Fill_Panel.Size = new System.Drawing.Size(732, 434);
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
            this.ugDataBaseTables.DisplayLayout.Override.FilterClearButtonLocation = Infragistics.Win.UltraWinGrid.FilterClearButtonLocation.InAreaRegion;
            this.ugDataBaseTables.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Custom;
            this.ugDataBaseTables.DisplayLayout.Override.FilterOperatorDefaultValue = Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue.Contains;
            this.ugDataBaseTables.DisplayLayout.Override.FilterOperatorLocation = Infragistics.Win.UltraWinGrid.FilterOperatorLocation.Hidden;
            this.ugDataBaseTables.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ugDataBaseTables.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugDataBaseTables.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugDataBaseTables.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugDataBaseTables.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ugDataBaseTables.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.ugDataBaseTables.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugDataBaseTables.Location = new System.Drawing.Point(9, 5);
            this.ugDataBaseTables.Margin = new System.Windows.Forms.Padding(2);
            this.ugDataBaseTables.Name = "ugDataBaseTables";
            this.ugDataBaseTables.Size = new System.Drawing.Size(714, 386);
            this.ugDataBaseTables.TabIndex = 2;
            // 
            // ubOK
            // 
            this.ubOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
            this.ubOK.Location = new System.Drawing.Point(569, 402);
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
            this.ubCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
            this.ubCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ubCancel.Location = new System.Drawing.Point(648, 402);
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
            this.utbmAction.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            UltraToolbar.DockedColumn = 0;
            UltraToolbar.DockedRow = 0;
            UltraToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ptSelectAllPopup,
            btUnSelectAll});
            UltraToolbar.Text = "utbMark";
            this.utbmAction.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            UltraToolbar});
            this.utbmAction.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.utbmAction.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.utbmAction.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            mtSelectAll.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.SplitButton;
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            mtSelectAll.SharedProps.AppearancesSmall.Appearance = appearance1;
            mtSelectAll.SharedProps.Caption = "Выделить все";
            mtSelectAll.SharedProps.ToolTipText = "Выделить все";
            mtSelectAll.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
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
            mtSelectAll,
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
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 434);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.ToolbarsManager = this.utbmAction;
            // 
            // _FormReIndexationDataBase_Toolbars_Dock_Area_Right
            // 
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(732, 26);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Margin = new System.Windows.Forms.Padding(2);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Name = "_FormReIndexationDataBase_Toolbars_Dock_Area_Right";
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 434);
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
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(732, 26);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.ToolbarsManager = this.utbmAction;
            // 
            // _FormReIndexationDataBase_Toolbars_Dock_Area_Bottom
            // 
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 460);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.Margin = new System.Windows.Forms.Padding(2);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.Name = "_FormReIndexationDataBase_Toolbars_Dock_Area_Bottom";
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(732, 0);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utbmAction;
            // 
            // FormCheckTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ubCancel;
            this.ClientSize = new System.Drawing.Size(732, 460);
            this.Controls.Add(this.FormReIndexationDataBase_Fill_Panel);
            this.Controls.Add(this._FormReIndexationDataBase_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormReIndexationDataBase_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormReIndexationDataBase_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormCheckTable";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "<APPTITLE>: Выбор таблиц базы данных";
            this.Load += new System.EventHandler(this.FormCheckTable_Load);
            this.FormReIndexationDataBase_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugDataBaseTables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utbmAction)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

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
