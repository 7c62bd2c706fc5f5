/*
 * Shows a table of user cache statistics for one database, loaded in the background, and lets the
 * user export it to Excel or close the form. On Load a background handler is built around three
 * callbacks: LoadingCaches fetches the data, then LoadingCachesCompleted binds it to the grid or
 * LoadingCachesFailed logs the error and reports it. Child controls are disabled before the
 * operation starts and re-enabled in both callbacks, using the array m_skipControls returned by
 * the disabling call. The database name is fixed in the constructor and is read only by the fetch.
 */
using System;
using System.Data;
using System.Reflection.Emit;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Infragistics.Shared;

using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinEditors;

using Allabex.Core.DomainObjects;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Logging;
using Allabex.Core.Utils;
using Allabex.Core.Serialization;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainControllers;
using Allabex.Core.WinViews.Controls;
using AllabexCoreDomainObjects = Allabex.Core.DomainObjects;

using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.Resources;


namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Форма отображения кешей пользователей, которые не записали кеш локальных данных на сервер.
    /// </summary>
    public class FormUserCaches : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FormUserCaches"/> class.
        /// </summary>
        public FormUserCaches(string databaseName)
        {
            // The designer code runs first, so the Load handler is attached before the form can be
            // shown.
            InitializeComponent();
            // Stored before Load can fire, because Load happens only when the form is shown and
            // LoadingCaches relies on this value.
            m_databaseName = databaseName;         
        }

        /// <summary>
        /// Handles the Load event of the FormUserCaches control.
        /// </summary>
        /// <param name="sender"> 
        /// Источник. 
        /// </param>
        /// <param name="e"> 
        /// Аргумент. 
        /// </param>
        private void FormUserCaches_Load(object sender, EventArgs e)
        {
            // This is the only place m_bgHandler is assigned. The fetch command gets an empty
            // argument array, since LoadingCaches reads its input from m_databaseName.
            m_bgHandler =
                MTManager.GetBGHandler(BGHandlerTypes.WinClient, this, 106,
                    new BackgroundHelper(new BackgroundCommand(this.LoadingCaches), new object[0]),
                    new OnCompletedCommand(this.LoadingCachesCompleted),
                    new OnFailedCommand(this.LoadingCachesFailed));
            // Without a handler nothing is loaded: the controls stay enabled and the grid stays
            // empty.
            if (m_bgHandler == null) return;
            // Controls are disabled before the operation starts. The returned array is kept so
            // that both completion callbacks can pass it back when they re-enable the controls.
            m_skipControls = Utils.SetChildsEnabled(this, false, null);

            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет получение данных...");
        }

        /// <summary>
        /// Загрузка кешей.
        /// </summary>
        /// <param name="bghandler"> 
        /// Обработчик фонового процесса.
        /// </param>
        /// <param name="result"> 
        /// Данные объекта.
        /// </param>
        /// <param name="arguments"> 
        /// Дополнительные аргументы.
        /// </param>
        /// <returns>
        /// Состояние.
        /// </returns>
        private bool LoadingCaches(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {         
            // The controller result is handed back through the out parameter. The completion
            // callback later reads it as m_bgHandler.Result.
            result = Allabex.SqlAdministrator.DomainControllers.DBServerOperationsController.GetUserCacheUpdateStat(m_databaseName);
            // A null result is thrown as a UserMessageException instead of being returned as
            // false, so no null table ever reaches the grid binding.
            if (result == null)
                throw new UserMessageException("Не инициализированы данные.");
            return true;
        }

        /// <summary>
        /// Завершение загрузки данных.
        /// </summary>
        /// <param name="sender"> 
        /// Источник. 
        /// </param>
        /// <param name="state">
        /// Состояние.
        /// </param>
        private void LoadingCachesCompleted(object sender, CompleteState state)
        {
            // Re-enabling comes first and passes back the same array that was captured when the
            // controls were disabled.
            Utils.SetChildsEnabled(this, true, m_skipControls);
            // The group-by box is hidden here, even though the designer sets the OutlookGroupBy
            // view style.
            ugDictionary.DisplayLayout.GroupByBox.Hidden = true;
            // Because of the as-cast, any result that is not a DataTable leaves the grid with no
            // data source.
            this.ugDictionary.DataSource = m_bgHandler.Result as DataTable;
            // The layout lines below index columns 0 and 1, so the returned table must have at
            // least two columns.
            ugDictionary.DisplayLayout.Bands[0].Columns[0].Width = 150;
            ugDictionary.DisplayLayout.Bands[0].Columns[0].Header.Caption = "Имя";
            ugDictionary.DisplayLayout.Bands[0].Columns[1].Width = 400;
            ugDictionary.DisplayLayout.Bands[0].Columns[1].Header.Caption = "Описание";
            // Every bound column is set to NoEdit. This overrides the EditAndSelectText click
            // action from the designer, so the grid is effectively read-only.
            foreach (UltraGridColumn col in ugDictionary.DisplayLayout.Bands[0].Columns)
            {
                col.CellActivation = Activation.NoEdit;
            }
        }

        /// <summary>
        /// Ошибка получения кешей.
        /// </summary>
        /// <param name="sender"> 
        /// Источник. 
        /// </param>
        /// <param name="exception">
        /// Исключение.
        /// </param>
        private void LoadingCachesFailed(object sender, System.Exception exception)
        {
            // Controls are restored before the modal message appears, so the form can be used
            // again once it is dismissed.
            Utils.SetChildsEnabled(this, true, m_skipControls);
            // The full exception goes to the log, while the message box shows only the general
            // text.
            Loggers.Main.Error("Ошибка получения данных кэшей пользователей. ", exception);
            Allabex.Core.Utils.ChooseBox.Show("Ошибка получения данных кэшей пользователей. ", "Ошибка",
                Allabex.Core.Utils.ChooseBoxButtons.OK, Allabex.Core.Utils.ChooseIcons.Error);
        }

        /// <summary>
        /// Выгрузка таблицы в Excel.
        /// </summary>
        /// <param name="sender"> 
        /// Источник. 
        /// </param>
        /// <param name="e"> 
        /// Аргумент. 
        /// </param>
        private void ubOK_Click(object sender, EventArgs e)
        {
            // Exports whatever the grid currently shows, including any sorting the user applied
            // through the SortMulti headers.
            Utils.SaveGridToExcel(ugDictionary);
        }

        /// <summary>
        /// Закрытие формы.
        /// </summary>
        /// <param name="sender"> 
        /// Источник. 
        /// </param>
        /// <param name="e"> 
        /// Аргумент. 
        /// </param>
        private void ubCancel_Click(object sender, EventArgs e)
        {
            // Closing runs the Dispose override below.
            Close();
        }

        #region Поля

        /// <summary>
        /// Необходимая переменная конструктора.
        /// </summary>        
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Панель инструментов.
        /// </summary>
        private	UltraToolbarsManager utmDictionary;
		
        /// <summary>
        /// Основная панель.
        /// </summary>
        private Panel FormDictionary_Fill_Panel;

        /// <summary>
        /// Кнопка отменить.
        /// </summary>
        private Infragistics.Win.Misc.UltraButton ubCancel;

        /// <summary>
        /// Кнопка выгрузки в Excel.
        /// </summary>
        private Infragistics.Win.Misc.UltraButton ubOK;

        /// <summary>
        /// Таблица.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid ugDictionary;

        /// <summary>
        /// Область инструментов слева.
        /// </summary>
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDictionary_Toolbars_Dock_Area_Left;

        /// <summary>
        /// Область инструментов справа.
        /// </summary>
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDictionary_Toolbars_Dock_Area_Right;

        /// <summary>
        /// Область инструментов сверху.
        /// </summary>
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDictionary_Toolbars_Dock_Area_Top;

        /// <summary>
        /// Область инструментов снизу.
        /// </summary>
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDictionary_Toolbars_Dock_Area_Bottom;
        private KSPanel ksPanel1;
        
        /// <summary>
        /// Имя базы даных.
        /// </summary>
        private readonly string m_databaseName;
        /// <summary>
        /// Обработчик фонового процесса.
        /// </summary>
        private IBackgroundHandler m_bgHandler = null;
        /// <summary>
        /// Не активные контролы.
        /// </summary>
        private string[] m_skipControls = null;
        
        #endregion
        
        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">
        /// истинно, если управляемый ресурс должен быть удален; иначе ложно.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The components container owns utmDictionary, which was created with it in
            // InitializeComponent, so disposing the container releases the toolbar manager as
            // well.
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
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormUserCaches));
            this.FormDictionary_Fill_Panel = new System.Windows.Forms.Panel();
            this.ubCancel = new Infragistics.Win.Misc.UltraButton();
            this.ubOK = new Infragistics.Win.Misc.UltraButton();
            this.ugDictionary = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this._FormDictionary_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.utmDictionary = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FormDictionary_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormDictionary_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormDictionary_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
            this.FormDictionary_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugDictionary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.utmDictionary)).BeginInit();
            this.SuspendLayout();
            // 
            // FormDictionary_Fill_Panel
            // 
            this.FormDictionary_Fill_Panel.Controls.Add(this.ubCancel);
            this.FormDictionary_Fill_Panel.Controls.Add(this.ubOK);
            this.FormDictionary_Fill_Panel.Controls.Add(this.ugDictionary);
            this.FormDictionary_Fill_Panel.Controls.Add(this.ksPanel1);
            this.FormDictionary_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormDictionary_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FormDictionary_Fill_Panel.Location = new System.Drawing.Point(0, 0);
            this.FormDictionary_Fill_Panel.Name = "FormDictionary_Fill_Panel";
            this.FormDictionary_Fill_Panel.Size = new System.Drawing.Size(711, 345);
            this.FormDictionary_Fill_Panel.TabIndex = 1;
            // 
            // ubCancel
            // 
            this.ubCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.ubCancel.Location = new System.Drawing.Point(633, 316);
            this.ubCancel.Name = "ubCancel";
            this.ubCancel.Size = new System.Drawing.Size(75, 23);
            this.ubCancel.TabIndex = 2;
            this.ubCancel.Text = "Отмена";
            this.ubCancel.Click += new System.EventHandler(this.ubCancel_Click);
            // 
            // ubOK
            // 
            this.ubOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.ubOK.Location = new System.Drawing.Point(552, 316);
            this.ubOK.Name = "ubOK";
            this.ubOK.Size = new System.Drawing.Size(75, 23);
            this.ubOK.TabIndex = 1;
            this.ubOK.Text = "В Excel";
            this.ubOK.Click += new System.EventHandler(this.ubOK_Click);
            // 
            // ugDictionary
            // 
            this.ugDictionary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance18.BackColor = System.Drawing.SystemColors.Window;
            appearance18.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ugDictionary.DisplayLayout.Appearance = appearance18;
            this.ugDictionary.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugDictionary.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance22.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance22.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance22.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance22.BorderColor = System.Drawing.SystemColors.Window;
            this.ugDictionary.DisplayLayout.GroupByBox.Appearance = appearance22;
            appearance21.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugDictionary.DisplayLayout.GroupByBox.BandLabelAppearance = appearance21;
            this.ugDictionary.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance20.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance20.BackColor2 = System.Drawing.SystemColors.Control;
            appearance20.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance20.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugDictionary.DisplayLayout.GroupByBox.PromptAppearance = appearance20;
            this.ugDictionary.DisplayLayout.MaxColScrollRegions = 1;
            this.ugDictionary.DisplayLayout.MaxRowScrollRegions = 1;
            appearance25.BackColor = System.Drawing.SystemColors.Window;
            appearance25.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ugDictionary.DisplayLayout.Override.ActiveCellAppearance = appearance25;
            appearance27.BackColor = System.Drawing.SystemColors.Highlight;
            appearance27.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ugDictionary.DisplayLayout.Override.ActiveRowAppearance = appearance27;
            this.ugDictionary.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ugDictionary.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance23.BackColor = System.Drawing.SystemColors.Window;
            this.ugDictionary.DisplayLayout.Override.CardAreaAppearance = appearance23;
            appearance24.BorderColor = System.Drawing.Color.Silver;
            appearance24.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ugDictionary.DisplayLayout.Override.CellAppearance = appearance24;
            this.ugDictionary.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ugDictionary.DisplayLayout.Override.CellPadding = 0;
            appearance26.BackColor = System.Drawing.SystemColors.Control;
            appearance26.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance26.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance26.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance26.BorderColor = System.Drawing.SystemColors.Window;
            this.ugDictionary.DisplayLayout.Override.GroupByRowAppearance = appearance26;
            appearance29.TextHAlignAsString = "Left";
            this.ugDictionary.DisplayLayout.Override.HeaderAppearance = appearance29;
            this.ugDictionary.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugDictionary.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance28.BackColor = System.Drawing.SystemColors.Window;
            appearance28.BorderColor = System.Drawing.Color.Silver;
            this.ugDictionary.DisplayLayout.Override.RowAppearance = appearance28;
            this.ugDictionary.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance31.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ugDictionary.DisplayLayout.Override.TemplateAddRowAppearance = appearance31;
            this.ugDictionary.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugDictionary.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugDictionary.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ugDictionary.Location = new System.Drawing.Point(3, 12);
            this.ugDictionary.Name = "ugDictionary";
            this.ugDictionary.Size = new System.Drawing.Size(705, 298);
            this.ugDictionary.TabIndex = 0;
            // 
            // _FormDictionary_Toolbars_Dock_Area_Left
            // 
            this._FormDictionary_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormDictionary_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FormDictionary_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FormDictionary_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDictionary_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._FormDictionary_Toolbars_Dock_Area_Left.Name = "_FormDictionary_Toolbars_Dock_Area_Left";
            this._FormDictionary_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 345);
            this._FormDictionary_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmDictionary;
            // 
            // utmDictionary
            // 
            this.utmDictionary.DesignerFlags = 1;
            this.utmDictionary.DockWithinContainer = this;
            this.utmDictionary.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
            // 
            // _FormDictionary_Toolbars_Dock_Area_Right
            // 
            this._FormDictionary_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormDictionary_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FormDictionary_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormDictionary_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDictionary_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(711, 0);
            this._FormDictionary_Toolbars_Dock_Area_Right.Name = "_FormDictionary_Toolbars_Dock_Area_Right";
            this._FormDictionary_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 345);
            this._FormDictionary_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmDictionary;
            // 
            // _FormDictionary_Toolbars_Dock_Area_Top
            // 
            this._FormDictionary_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormDictionary_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FormDictionary_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FormDictionary_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDictionary_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormDictionary_Toolbars_Dock_Area_Top.Name = "_FormDictionary_Toolbars_Dock_Area_Top";
            this._FormDictionary_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(711, 0);
            this._FormDictionary_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmDictionary;
            // 
            // _FormDictionary_Toolbars_Dock_Area_Bottom
            // 
            this._FormDictionary_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormDictionary_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FormDictionary_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FormDictionary_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDictionary_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 345);
            this._FormDictionary_Toolbars_Dock_Area_Bottom.Name = "_FormDictionary_Toolbars_Dock_Area_Bottom";
            this._FormDictionary_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(711, 0);
            this._FormDictionary_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmDictionary;
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(711, 345);
            this.ksPanel1.TabIndex = 3;
            // 
            // FormUserCaches
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(711, 345);
            this.Controls.Add(this.FormDictionary_Fill_Panel);
            this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Bottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "FormUserCaches";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Кеши пользователей, которые не записали кеш локальных данных на сервер";
            this.Load += new System.EventHandler(this.FormUserCaches_Load);
            this.FormDictionary_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugDictionary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utmDictionary)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
