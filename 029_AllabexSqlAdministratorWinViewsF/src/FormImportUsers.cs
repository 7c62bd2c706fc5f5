/*
 * Shows a grid of candidate users from a caller-supplied DataSet, lets the operator tick rows, and
 * sends the ticked rows to DBServerOperationsController.ImportUser through a background handler.
 * Table 0 of the DataSet feeds the top grid band with one row per user; table 1 feeds a child band
 * of login/error rows, which is emptied on load and before each import. Toolbar buttons tick or
 * untick every row and start the import, and each cell edit or bulk toggle recomputes whether the
 * import button is enabled. While the background call runs, the form's child controls are disabled
 * and then re-enabled by the completion or failure callback. Completion updates HasImported and
 * shows the returned HTML protocol; both results stay readable on the form's public properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core.DomainObjects;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.WinViews;
using Allabex.Core.WinViews.Controls;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Properties;
using System.Collections;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    public class FormImportUsers : BaseForm
    {
        #region Const

        /// <summary>
        /// Turned into the help topic file name "260102010901.htm" in the constructor.
        /// </summary>
        private const string HELP_ID = "260102010901";

        /// <summary>
        /// Key shared by the toolbar tool built in InitializeComponent and the switch in
        /// toolbarsManager_ToolClick, so both must keep using this constant.
        /// </summary>
        private const string IMPORT_TOOL = "importTool";

        /// <summary>
        /// Column keys the grid uses to find columns in the bound DataSet, so each must equal a
        /// column name there; LOGIN_COLUMN and ERROR_COLUMN are also looked up in the child band.
        /// </summary>
        public const string CHECKED_COLUMN = "checked";
        public const string LOGIN_COLUMN = "login";
        public const string PASSW_COLUMN = "password";
        public const string ROLE_COLUMN = "role";
        public const string ADMARM_COLUMN = "admarm";
        public const string ADMEOD_COLUMN = "admeod";
        public const string GROUP_COLUMN = "group";
        public const string FIO_COLUMN = "fio";
        public const string INN_COLUMN = "inn";
        public const string DOLZN_COLUMN = "dolzn";
        public const string PHONE_COLUMN = "phone";
        public const string NOTE_COLUMN = "note";
        public const string ERROR_COLUMN = "errormessage";
        #endregion

        #region Variables

        private IContainer components;
        private KSPanel ksPanel;

        /// <summary>
        /// Database name passed unchanged to ImportUser.
        /// </summary>
        private readonly string m_dbName;
        /// <summary>
        /// Bound to the grid in Load; Tables[1] holds the error rows shown in the child band.
        /// </summary>
        private readonly DataSet m_data;

        /// <summary>
        /// Handler for the import in progress; its Result is read in ImportingUsersCompleted.
        /// </summary>
        private IBackgroundHandler m_bgHandler;
        /// <summary>
        /// Array returned by SetChildsEnabled when disabling the form's children, handed back when
        /// re-enabling them.
        /// </summary>
        private string[] m_skipControls;

        /// <summary>
        /// The list sent in the last import, kept so completion can compare its count with the
        /// result count.
        /// </summary>
        private List<string[]> m_importData;
        private UltraToolbarsManager toolbarsManager;
        private UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Bottom;
        private UltraGrid usersGrid;
        private KSPanel ksPanel1;

        #endregion

        #region Properties

        /// <summary>
        /// Becomes true after an import whose result count differs from the number of users sent,
        /// and once true never goes back to false.
        /// </summary>
        public bool HasImported { get; private set; }

        /// <summary>
        /// HTML protocol returned by ImportUser for the most recent import.
        /// </summary>
        public HtmlResult ImportResult { get; private set; }

        #endregion

        #region Initialization components

        public FormImportUsers(string dbName, DataSet data)
        {
            HasImported = false;
            m_dbName = dbName;
            m_data = data;

            InitializeComponent();
            Initialize();

            // Registers the topic that both help handlers at the end of the class open.
            HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", HELP_ID));
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("mainToolbar");
            Infragistics.Win.UltraWinToolbars.ButtonTool importTool = new Infragistics.Win.UltraWinToolbars.ButtonTool(IMPORT_TOOL);
            Infragistics.Win.UltraWinToolbars.ButtonTool selectTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("selectAllTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool deselectTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("deselectAllTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool(IMPORT_TOOL);
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool selectAllTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("selectAllTool");
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool deselectAllTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("deselectAllTool");
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            this.ksPanel = new Allabex.Core.WinViews.Controls.KSPanel();
            this.usersGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._BaseForm_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
            this.ksPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.usersGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // ksPanel
            // 
            this.ksPanel.AutoScroll = false;
            this.ksPanel.Controls.Add(this.usersGrid);
            this.ksPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ksPanel.Location = new System.Drawing.Point(0, 27);
            this.ksPanel.Name = "ksPanel";
            this.ksPanel.Padding = new System.Windows.Forms.Padding(3);
            this.ksPanel.Size = new System.Drawing.Size(512, 287);
            this.ksPanel.TabIndex = 1;
            // 
            // usersGrid
            // 
            appearance2.BackColor = System.Drawing.SystemColors.Window;
            appearance2.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.usersGrid.DisplayLayout.Appearance = appearance2;
            this.usersGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.usersGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance3.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance3.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.BorderColor = System.Drawing.SystemColors.Window;
            this.usersGrid.DisplayLayout.GroupByBox.Appearance = appearance3;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.usersGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance4;
            this.usersGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance5.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance5.BackColor2 = System.Drawing.SystemColors.Control;
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance5.ForeColor = System.Drawing.SystemColors.GrayText;
            this.usersGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance5;
            this.usersGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.usersGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance6.BackColor = System.Drawing.SystemColors.Window;
            appearance6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.usersGrid.DisplayLayout.Override.ActiveCellAppearance = appearance6;
            appearance7.BackColor = System.Drawing.SystemColors.Highlight;
            appearance7.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.usersGrid.DisplayLayout.Override.ActiveRowAppearance = appearance7;
            this.usersGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.usersGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.usersGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance8.BackColor = System.Drawing.SystemColors.Window;
            this.usersGrid.DisplayLayout.Override.CardAreaAppearance = appearance8;
            appearance9.BorderColor = System.Drawing.Color.Silver;
            appearance9.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.usersGrid.DisplayLayout.Override.CellAppearance = appearance9;
            this.usersGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            this.usersGrid.DisplayLayout.Override.CellPadding = 0;
            this.usersGrid.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            appearance10.BackColor = System.Drawing.SystemColors.Control;
            appearance10.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance10.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance10.BorderColor = System.Drawing.SystemColors.Window;
            this.usersGrid.DisplayLayout.Override.GroupByRowAppearance = appearance10;
            appearance11.TextHAlignAsString = "Left";
            this.usersGrid.DisplayLayout.Override.HeaderAppearance = appearance11;
            this.usersGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.usersGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance12.BackColor = System.Drawing.SystemColors.Window;
            appearance12.BorderColor = System.Drawing.Color.Silver;
            this.usersGrid.DisplayLayout.Override.RowAppearance = appearance12;
            this.usersGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance13.BackColor = System.Drawing.SystemColors.ControlLight;
            this.usersGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance13;
            this.usersGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.usersGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.usersGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.usersGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.usersGrid.Location = new System.Drawing.Point(3, 3);
            this.usersGrid.Name = "usersGrid";
            this.usersGrid.Size = new System.Drawing.Size(506, 281);
            this.usersGrid.TabIndex = 1;
            this.usersGrid.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.usersGrid_CellChange);
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.DockWithinContainerBaseType = typeof(Allabex.Core.WinViews.Forms.BaseForm);
            this.toolbarsManager.LockToolbars = true;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            this.toolbarsManager.ShowQuickCustomizeButton = false;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            selectTool.InstanceProps.IsFirstInGroup = true;
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            importTool,
            selectTool,
            deselectTool});
            ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Text = "mainToolbar";
            this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.toolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            appearance14.Image = global::Allabex.SqlAdministrator.WinViews.Properties.Resources.import;
            buttonTool9.SharedPropsInternal.AppearancesSmall.Appearance = appearance14;
            buttonTool9.SharedPropsInternal.Caption = "Импорт";
            appearance15.Image = global::Allabex.SqlAdministrator.WinViews.Properties.Resources.galka;
            selectAllTool1.SharedPropsInternal.AppearancesSmall.Appearance = appearance15;
            selectAllTool1.SharedPropsInternal.Caption = "Отметить все";
            appearance16.Image = global::Allabex.SqlAdministrator.WinViews.Properties.Resources.unmark;
            deselectAllTool1.SharedPropsInternal.AppearancesSmall.Appearance = appearance16;
            deselectAllTool1.SharedPropsInternal.Caption = "Снять все";
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool9,
            selectAllTool1,
            deselectAllTool1});
            this.toolbarsManager.BeforeToolbarListDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolbarListDropdownEventHandler(this.toolbarsManager_BeforeToolbarListDropdown);
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            this._BaseForm_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._BaseForm_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._BaseForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._BaseForm_Toolbars_Dock_Area_Left.Name = "_BaseForm_Toolbars_Dock_Area_Left";
            this._BaseForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 287);
            this._BaseForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _BaseForm_Toolbars_Dock_Area_Right
            // 
            this._BaseForm_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._BaseForm_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._BaseForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(512, 27);
            this._BaseForm_Toolbars_Dock_Area_Right.Name = "_BaseForm_Toolbars_Dock_Area_Right";
            this._BaseForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 287);
            this._BaseForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _BaseForm_Toolbars_Dock_Area_Top
            // 
            this._BaseForm_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._BaseForm_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._BaseForm_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._BaseForm_Toolbars_Dock_Area_Top.Name = "_BaseForm_Toolbars_Dock_Area_Top";
            this._BaseForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(512, 27);
            this._BaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _BaseForm_Toolbars_Dock_Area_Bottom
            // 
            this._BaseForm_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._BaseForm_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._BaseForm_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 314);
            this._BaseForm_Toolbars_Dock_Area_Bottom.Name = "_BaseForm_Toolbars_Dock_Area_Bottom";
            this._BaseForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(512, 0);
            this._BaseForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 27);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(512, 287);
            this.ksPanel1.TabIndex = 6;
            // 
            // FormImportUsers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(512, 314);
            this.Controls.Add(this.ksPanel);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Bottom);
            this.HelpButton = true;
            this.Name = "FormImportUsers";
            this.Text = "Импорт пользователей";
            this.Load += new System.EventHandler(this.FormImportUsers_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FormImportUsers_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormImportUsers_HelpRequested);
            this.ksPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.usersGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.ResumeLayout(false);

        }

        protected override void Dispose(bool disposing)
        {
            // components holds the toolbars manager, so disposing it also releases the toolbars.
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #endregion

        #region Events handlers

        private void FormImportUsers_Load(object sender, EventArgs e)
        {
            GridUtils.ConfigureLite(usersGrid);
            usersGrid.DataSource = m_data;

            // Starts at index 1, so the column at index 0 stays editable while every later
            // top-band column becomes read-only and selects the whole row when clicked.
            for (int i = 1; i < usersGrid.DisplayLayout.Bands[0].Columns.Count; i++)
            {
                usersGrid.DisplayLayout.Bands[0].Columns[i].CellActivation = Activation.NoEdit;
                usersGrid.DisplayLayout.Bands[0].Columns[i].CellClickAction = CellClickAction.RowSelect;
            }

            usersGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;

            //Выделение
            usersGrid.DisplayLayout.Bands[0].Columns[CHECKED_COLUMN].Header.Caption = "M";
            usersGrid.DisplayLayout.Bands[0].Columns[CHECKED_COLUMN].Width = 20;

            //Логин
            usersGrid.DisplayLayout.Bands[0].Columns[LOGIN_COLUMN].Header.Caption = "Логин";
            // The password is still read from this hidden column by GetSelectedUsers.
            usersGrid.DisplayLayout.Bands[0].Columns[PASSW_COLUMN].Hidden = true;

            //Роль
            usersGrid.DisplayLayout.Bands[0].Columns[ROLE_COLUMN].Header.Caption = "Роль";
            // Stored role codes 1, 2 and 4 display as these captions; GetSelectedUsers reads the
            // code, not the caption.
            usersGrid.DisplayLayout.Bands[0].Columns[ROLE_COLUMN].Style = ColumnStyle.DropDownList;
            Infragistics.Win.ValueList roleValueList = new Infragistics.Win.ValueList();
            roleValueList.ValueListItems.Add(1, "Пользователь");
            roleValueList.ValueListItems.Add(2, "Пользователь с расширенными правами");
            roleValueList.ValueListItems.Add(4, "Администратор комплекса");

            usersGrid.DisplayLayout.Bands[0].Columns[ROLE_COLUMN].ValueList = roleValueList;

            //Администратор АРМ
            usersGrid.DisplayLayout.Bands[0].Columns[ADMARM_COLUMN].Header.Caption = "АдмАрм";
            usersGrid.DisplayLayout.Bands[0].Columns[ADMARM_COLUMN].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox;

            //Администратор ЭОД
            usersGrid.DisplayLayout.Bands[0].Columns[ADMEOD_COLUMN].Header.Caption = "ЭОД";
            usersGrid.DisplayLayout.Bands[0].Columns[ADMEOD_COLUMN].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox;

            //Группа пользователей
            usersGrid.DisplayLayout.Bands[0].Columns[GROUP_COLUMN].Header.Caption = "Группа";

            //ИНН организации
            usersGrid.DisplayLayout.Bands[0].Columns[INN_COLUMN].Header.Caption = "ИНН организации";

            //ФИО пользователя
            usersGrid.DisplayLayout.Bands[0].Columns[FIO_COLUMN].Header.Caption = "ФИО";

            //Должность
            usersGrid.DisplayLayout.Bands[0].Columns[DOLZN_COLUMN].Header.Caption = "Должность";

            //Телефон
            usersGrid.DisplayLayout.Bands[0].Columns[PHONE_COLUMN].Header.Caption = "Телефон";

            //Примечание
            usersGrid.DisplayLayout.Bands[0].Columns[NOTE_COLUMN].Header.Caption = "Примечание";

            //Ошибки импорта (баннд сообщений)
            usersGrid.DisplayLayout.Bands[1].Columns[LOGIN_COLUMN].Hidden = true;
            usersGrid.DisplayLayout.Bands[1].Columns[ERROR_COLUMN].Header.Caption = "Ошибка";

            //Строка фильтра
            usersGrid.DisplayLayout.Bands[0].Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            usersGrid.DisplayLayout.Bands[0].Override.FilterUIType = FilterUIType.FilterRow;

            // Hides expansion indicators, so rows don't show expanders for an empty error band.
            ClearImportErrors();
        }

        private bool ImportingUsers(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            // arguments[0] is the users list BeginImport passed through BackgroundHelper.
            m_importData = (List<string[]>)arguments[0];

            // Always an empty dictionary here, so the result count compared on completion depends
            // on what the handler returns as Result.
            result = new Dictionary<string, string>();

            ImportResult = DBServerOperationsController.ImportUser(m_dbName, m_importData);

            return true;
        }

        private void ImportingUsersCompleted(object sender, CompleteState state)
        {
            Dictionary<string, string> resultData = (Dictionary<string, string>)m_bgHandler.Result;

            Utils.SetChildsEnabled(this, true, m_skipControls);

            // Example: 3 users sent and 0 result entries gives 3 ≠ 0, so HasImported becomes true;
            // equal counts leave the earlier value unchanged.
            HasImported = HasImported || !(m_importData.Count == resultData.Count);

            // Because the flag is cumulative, the protocol also shows after a later import if any
            // earlier one set it.
            if (HasImported)
            {
                HtmlForm hf = new HtmlForm("Протокол импорта пользователей", ImportResult.HtmlCode, false);
                hf.ShowDialog(Allabex.Core.WinViews.WinViews.MainForm);
            }
        }

        private void ImportingUsersFailed(object sender, Exception exception)
        {
            // Restores the controls disabled in BeginImport before reporting the exception
            // message.
            Utils.SetChildsEnabled(this, true, m_skipControls);

            ChooseBox.Show(string.Format("Ошибка импорта пользователей.\r\n{0}", exception.Message),
                                "Ошибка",
                                ChooseBoxButtons.OK,
                                ChooseIcons.Error);
        }

        private void toolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case IMPORT_TOOL:
                    BeginImport();
                    break;
                case "selectAllTool":
                    GridUtils.SelectAll(usersGrid);
                    // Bulk toggles don't raise CellChange, so the import button state is
                    // recomputed here.
                    UpdateImportButton();
                    break;
                case "deselectAllTool":
                    GridUtils.GridUnSelectAll(usersGrid);
                    UpdateImportButton();
                    break;
            }
        }

        private List<string[]> GetSelectedUsers()
        {
            List<string[]> users = new List<string[]>();

            foreach (UltraGridRow line in usersGrid.Rows)
            {
                // Every top-band row's checked cell must hold a bool for this cast.
                if ((bool)line.Cells[CHECKED_COLUMN].Value)
                {
                    // The positions here (login, password, role code, АРМ flag, ЭОД flag, group,
                    // INN, full name, position, phone, note) are the layout ImportUser receives;
                    // INN comes before full name, unlike the constant order.
                    users.Add(new string[]
                    {
                        line.Cells[LOGIN_COLUMN].Text,
                        line.Cells[PASSW_COLUMN].Text,
                        line.Cells[ROLE_COLUMN].Value.ToString(),
                        line.Cells[ADMARM_COLUMN].Text,
                        line.Cells[ADMEOD_COLUMN].Text,
                        line.Cells[GROUP_COLUMN].Text,
                        line.Cells[INN_COLUMN].Text,
                        line.Cells[FIO_COLUMN].Text,
                        line.Cells[DOLZN_COLUMN].Text,
                        line.Cells[PHONE_COLUMN].Text,
                        line.Cells[NOTE_COLUMN].Text
                    });
                }
            }

            return users;
        }
        #endregion

        #region Methods

        private void BeginImport()
        {
            // Commits any pending cell edit so GetSelectedUsers sees the latest check marks.
            usersGrid.UpdateData();

            List<string[]> users = GetSelectedUsers();

            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.Empty,
                this,
                108,
                new BackgroundHelper(new BackgroundCommand(ImportingUsers), users),
                new OnCompletedCommand(ImportingUsersCompleted),
                new OnFailedCommand(ImportingUsersFailed));

            // If no handler is obtained, nothing has been disabled or cleared yet, so returning
            // leaves the form as it was.
            if (m_bgHandler == null)
                return;

            ClearImportErrors();

            // Disabling happens only after the handler exists, and both callbacks pass
            // m_skipControls back when re-enabling.
            m_skipControls = Utils.SetChildsEnabled(this, false);

            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет импорт пользователей...");
        }

        private void toolbarsManager_BeforeToolbarListDropdown(object sender, BeforeToolbarListDropdownEventArgs e)
        {
            // Запретить вывод контекстного меню на тулбарах
            e.Cancel = true;
        }

        private void ClearImportErrors()
        {
            // Removes all error rows so the child band shows no messages from a previous run.
            m_data.Tables[1].Rows.Clear();

            foreach (UltraGridRow line in usersGrid.Rows)
            {
                line.ExpansionIndicator = ShowExpansionIndicator.Never;
            }
        }

        private void ShowImportErrors(IDictionary<string, string> errors)
        {
            foreach (UltraGridRow line in usersGrid.Rows)
            {
                string login = line.Cells[LOGIN_COLUMN].Text;
                if (errors.ContainsKey(login))
                {
                    line.Appearance.ForeColor = System.Drawing.Color.Red;

                    DataRow row = m_data.Tables[1].NewRow();
                    row[LOGIN_COLUMN] = login;
                    row[ERROR_COLUMN] = errors[login];

                    m_data.Tables[1].Rows.Add(row);
                    m_data.AcceptChanges();
                    line.ExpansionIndicator = ShowExpansionIndicator.Always;
                }
            }
        }

        private void UpdateImportButton()
        {
            // CellChange fires while the check box is still being edited, so the value is
            // committed first; otherwise the count below would miss the click just made.
            usersGrid.UpdateData();

            List<string[]> users = GetSelectedUsers();

            // Example: ticking the only checked row off gives 0 selected users, which disables the
            // import button.
            toolbarsManager.Tools[IMPORT_TOOL].SharedProps.Enabled = users.Count > 0;
        }
        #endregion

        private void usersGrid_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            // Each change, including ticking or unticking a row, re-evaluates the import button.
            UpdateImportButton();
        }

        private void FormImportUsers_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // Both the title-bar help button and F1 open the topic registered in the constructor.
            HelpManager.ShowHelp(this);
        }

        private void FormImportUsers_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            HelpManager.ShowHelp(this);
        }
    }
}
