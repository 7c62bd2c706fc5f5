/*
 * Shows a dialog listing SQL groups for one database: with a user name it lists that user's
 * groups, otherwise it lists every group with a checkbox first column. Load starts a background
 * fetch, and the controls stay disabled until the completed or failed callback re-enables them.
 * Completion binds the result to the grid, sets column widths and edit rights, and pre-ticks rows
 * whose name is in the supplied list. SelectedRows then reads the grid back as one Hashtable per
 * checked row, or per active row if none are checked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Allabex.Core.DomainObjects;
using Allabex.Core.Multithreading;
using Allabex.Core.WinViews.Utils;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.Resources;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    public partial class FormUserGroups : Form
    {
        #region Константы
        /// <summary>
        /// Column key that GridUtils.GetCheckedRows uses to find ticked rows in GetSelectedProps.
        /// </summary>
        private const String CHECKED_KEY = "CHECKED";
        /// <summary>
        /// Base name of the help topic; the constructor appends ".htm" to it.
        /// </summary>
        private const string HELP_ID = "26010201040705";
        #endregion

        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager utmDictionary;
        private System.Windows.Forms.Panel FormDictionary_Fill_Panel;
        private Infragistics.Win.Misc.UltraButton ubCancel;
        private Infragistics.Win.Misc.UltraButton ubExcel;
        private Infragistics.Win.UltraWinGrid.UltraGrid ugDictionary;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDictionary_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDictionary_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDictionary_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDictionary_Toolbars_Dock_Area_Bottom;
        private Allabex.Core.WinViews.Controls.KSPanel ksPanel1;
        private Infragistics.Win.Misc.UltraButton ubOk;

        #region IDisposable Support
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Set only in the constructors; a null user name selects all-groups mode everywhere below.
        /// </summary>
        private readonly string m_databaseName;
        private readonly string m_userName;
        /// <summary>
        /// Group names to pre-tick after loading; null (first constructor) means nothing is ticked.
        /// </summary>
        private readonly List<string> m_checkedGroups;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormUserGroups));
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

            this.FormDictionary_Fill_Panel = new System.Windows.Forms.Panel();
            this.ubCancel = new Infragistics.Win.Misc.UltraButton();
            this.ugDictionary = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
            this.ubOk = new Infragistics.Win.Misc.UltraButton();
            this.ubExcel = new Infragistics.Win.Misc.UltraButton();
            this._FormDictionary_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.utmDictionary = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FormDictionary_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormDictionary_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormDictionary_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.FormDictionary_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugDictionary)).BeginInit();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utmDictionary)).BeginInit();
            this.SuspendLayout();
            // 
            // FormDictionary_Fill_Panel
            // 
            this.FormDictionary_Fill_Panel.Controls.Add(this.ubCancel);
            this.FormDictionary_Fill_Panel.Controls.Add(this.ksPanel1);
            this.FormDictionary_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormDictionary_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FormDictionary_Fill_Panel.Location = new System.Drawing.Point(0, 0);
            this.FormDictionary_Fill_Panel.Name = "FormDictionary_Fill_Panel";
            this.FormDictionary_Fill_Panel.Size = new System.Drawing.Size(720, 345);
            this.FormDictionary_Fill_Panel.TabIndex = 1;
            // 
            // ubCancel
            // 
            this.ubCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
            this.ubCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ubCancel.Location = new System.Drawing.Point(633, 316);
            this.ubCancel.Name = "ubCancel";
            this.ubCancel.Size = new System.Drawing.Size(75, 23);
            this.ubCancel.TabIndex = 2;
            this.ubCancel.Text = "Отмена";
            // 
            // ugDictionary
            // 
            this.ugDictionary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance2.BackColor = System.Drawing.SystemColors.Window;
            appearance2.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ugDictionary.DisplayLayout.Appearance = appearance2;
            this.ugDictionary.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugDictionary.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance3.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance3.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.BorderColor = System.Drawing.SystemColors.Window;
            this.ugDictionary.DisplayLayout.GroupByBox.Appearance = appearance3;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugDictionary.DisplayLayout.GroupByBox.BandLabelAppearance = appearance4;
            this.ugDictionary.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance5.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance5.BackColor2 = System.Drawing.SystemColors.Control;
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance5.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugDictionary.DisplayLayout.GroupByBox.PromptAppearance = appearance5;
            this.ugDictionary.DisplayLayout.MaxColScrollRegions = 1;
            this.ugDictionary.DisplayLayout.MaxRowScrollRegions = 1;
            appearance6.BackColor = System.Drawing.SystemColors.Window;
            appearance6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ugDictionary.DisplayLayout.Override.ActiveCellAppearance = appearance6;
            appearance7.BackColor = System.Drawing.SystemColors.Highlight;
            appearance7.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ugDictionary.DisplayLayout.Override.ActiveRowAppearance = appearance7;
            this.ugDictionary.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ugDictionary.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance8.BackColor = System.Drawing.SystemColors.Window;
            this.ugDictionary.DisplayLayout.Override.CardAreaAppearance = appearance8;
            appearance9.BorderColor = System.Drawing.Color.Silver;
            appearance9.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ugDictionary.DisplayLayout.Override.CellAppearance = appearance9;
            this.ugDictionary.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ugDictionary.DisplayLayout.Override.CellPadding = 0;
            appearance10.BackColor = System.Drawing.SystemColors.Control;
            appearance10.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance10.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance10.BorderColor = System.Drawing.SystemColors.Window;
            this.ugDictionary.DisplayLayout.Override.GroupByRowAppearance = appearance10;
            appearance11.TextHAlignAsString = "Left";
            this.ugDictionary.DisplayLayout.Override.HeaderAppearance = appearance11;
            this.ugDictionary.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugDictionary.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance12.BackColor = System.Drawing.SystemColors.Window;
            appearance12.BorderColor = System.Drawing.Color.Silver;
            this.ugDictionary.DisplayLayout.Override.RowAppearance = appearance12;
            this.ugDictionary.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance13.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ugDictionary.DisplayLayout.Override.TemplateAddRowAppearance = appearance13;

            this.ugDictionary.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugDictionary.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugDictionary.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ugDictionary.Location = new System.Drawing.Point(12, 12);
            this.ugDictionary.Name = "ugDictionary";
            this.ugDictionary.Size = new System.Drawing.Size(696, 298);
            this.ugDictionary.TabIndex = 0;
            this.ugDictionary.Text = "ultraGrid1";
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ubOk);
            this.ksPanel1.Controls.Add(this.ugDictionary);
            this.ksPanel1.Controls.Add(this.ubExcel);
            this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(720, 345);
            this.ksPanel1.TabIndex = 3;
            // 
            // ubOk
            // 
            this.ubOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubOk.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
            this.ubOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ubOk.Location = new System.Drawing.Point(552, 316);
            this.ubOk.Name = "ubOk";
            this.ubOk.Size = new System.Drawing.Size(75, 23);
            this.ubOk.TabIndex = 1;
            this.ubOk.Text = "OK";
            // 
            // ubExcel
            // 
            this.ubExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ubExcel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
            this.ubExcel.Location = new System.Drawing.Point(12, 316);
            this.ubExcel.Name = "ubExcel";
            this.ubExcel.Size = new System.Drawing.Size(75, 23);
            this.ubExcel.TabIndex = 1;
            this.ubExcel.Text = "В Excel";
            this.ubExcel.Click += new System.EventHandler(this.ubExcel_Click);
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
            this.utmDictionary.DockWithinContainerBaseType = typeof(Form);
            // 
            // _FormDictionary_Toolbars_Dock_Area_Right
            // 
            this._FormDictionary_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormDictionary_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FormDictionary_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormDictionary_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDictionary_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(720, 0);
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
            this._FormDictionary_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(720, 0);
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
            this._FormDictionary_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(720, 0);
            this._FormDictionary_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmDictionary;
            // 
            // FormUserGroups
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ubCancel;
            this.ClientSize = new System.Drawing.Size(720, 345);
            this.Controls.Add(this.FormDictionary_Fill_Panel);
            this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Bottom);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "FormUserGroups";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Справочник";
            this.Load += new System.EventHandler(this.FormUserGroups_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FormUserGroups_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormUserGroups_HelpRequested);
            this.FormDictionary_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugDictionary)).EndInit();
            this.ksPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utmDictionary)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Rebuilt from the grid's current state on every read, so repeated reads can differ if the
        /// user changes ticks in between.
        /// </summary>
        public Hashtable[] SelectedRows
        {
            get
            {
                return GetSelectedProps();
            }
        }

        public FormUserGroups(string databaseName, string userName)
        {
            m_databaseName = databaseName;
            m_userName = userName;

            //This call is required by the Windows Form Designer.
            InitializeComponent();

            // Passes null, so no rows are pre-ticked in this mode.
            FormUserGroupsConstructor(userName, null);
        }

        public FormUserGroups(string databaseName, string userName, List<string> checkedGroups)
        {
            m_databaseName = databaseName;
            m_userName = userName;
            m_checkedGroups = checkedGroups;
            
            //This call is required by the Windows Form Designer.
            InitializeComponent();

            FormUserGroupsConstructor(userName, checkedGroups);
        }

        /// <summary>
        /// Shared setup for both constructors, run after InitializeComponent because it touches
        /// designer-created controls.
        /// </summary>
        private void FormUserGroupsConstructor(string userName, List<string> checkedGroups)
        {
            //Скроем кнопку "Отмена" при работе с кнопкой "Группы"
            if (userName != null)
            {
                this.ubCancel.Visible = false;
                this.ubCancel.Enabled = false;
                // Moves OK into the hidden Cancel button's place so no gap is left at the right
                // edge.
                this.ubOk.Left = ubCancel.Left;
            }

            GridUtils.ConfigureLite(ugDictionary);

            HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", HELP_ID));
        }

        private void FormUserGroups_Load(object sender, EventArgs e)
        {
            Text = (m_userName != null) ?
            string.Format("Группы пользователя {0}", m_userName) : "Группы пользователей";

            // Single-type handler bound to this form; GettingGroups runs in the background and
            // exactly one of the two callbacks follows.
            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.Single, this, 108,
                                                 new BackgroundHelper(GettingGroups), 
                                                 GettingGroupsCompleted, 
                                                 GettingGroupsFailed);

            // Without a handler nothing is fetched and the grid stays empty but usable.
            if (m_bgHandler == null) return;

            // Disables the children and keeps the returned array, which both callbacks pass back
            // so those controls are not re-enabled.
            m_skipControls = Utils.SetChildsEnabled(this, false, null);
            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет получение данных...");
        }

        #region Load on background

        private IBackgroundHandler m_bgHandler;
        private string[] m_skipControls;

        private bool GettingGroups(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            // User mode fetches only that user's groups, otherwise all groups of the database; the
            // choice must match the column layout applied on completion.
            result = (m_userName != null) ? DBServerOperationsController.GetUserGroups(m_databaseName, m_userName) :
            DBServerOperationsController.GetAllGroups(m_databaseName);

            return true;
        }

        private void GettingGroupsCompleted(object sender, CompleteState state)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);

            ugDictionary.DisplayLayout.GroupByBox.Hidden = true;
            // Binds the handler's Result rather than a local, so the grid shows whatever
            // GettingGroups stored in its out parameter.
            ugDictionary.DataSource = m_bgHandler.Result;

            // Widths assume the column count of each result shape: user mode uses three columns
            // (80+200+400 = 680 px), all-groups mode four (20+80+200+360 = 660 px), both within
            // the 696 px grid.
            if (m_userName != null)
            {
                ugDictionary.DisplayLayout.Bands[0].Columns[0].Width = 80;
                ugDictionary.DisplayLayout.Bands[0].Columns[1].Width = 200;
                ugDictionary.DisplayLayout.Bands[0].Columns[2].Width = 400;
            }
            else
            {
                ugDictionary.DisplayLayout.Bands[0].Columns[0].Width = 20;
                ugDictionary.DisplayLayout.Bands[0].Columns[1].Width = 80;
                ugDictionary.DisplayLayout.Bands[0].Columns[2].Width = 200;
                ugDictionary.DisplayLayout.Bands[0].Columns[3].Width = 360;
                ugDictionary.DisplayLayout.Bands[0].Columns[0].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox;
            }

            foreach (Infragistics.Win.UltraWinGrid.UltraGridColumn column in ugDictionary.DisplayLayout.Bands[0].Columns)
            {
                // Makes every cell read-only first; the next step then reopens only the checkbox
                // column.
                column.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            }

            if (m_userName == null)
            {
                // In all-groups mode only the checkbox column can be edited, so the user can tick
                // groups but not change their data.
                ugDictionary.DisplayLayout.Bands[0].Columns[0].CellActivation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
            }

            //Проставим чекбоксы группам, в которых числится пользователь
            if (m_checkedGroups != null)
            {
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in ugDictionary.Rows)
                {
                    try
                    {
                        // Matches on the third column's text; a null cell makes ToString throw,
                        // and the empty catch skips that row instead of aborting the loop.
                        string groupName = row.Cells[2].Value.ToString();
                        if (m_checkedGroups.Contains(groupName))
                        {
                            // Writing 1 shows the checkbox as ticked.
                            row.Cells[0].Value = 1;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Commits the programmatic ticks to the bound data so they are not left pending in
                // the grid.
                ugDictionary.UpdateData();
            }
        }

        private void GettingGroupsFailed(object sender, Exception exception)
        {
            // Re-enables controls before showing the message, so the form stays usable after an
            // error with an unbound grid.
            Utils.SetChildsEnabled(this, true, m_skipControls);
            Allabex.Core.Logging.Loggers.Main.Error("Ошибка получения списка групп. ", exception);
            ChooseBox.Show("Ошибка получения списка групп. ", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Warning);
        }

        #endregion

        //Закрытие окна при ubCancel_Click
        private void ubCancel_Click(Object sender, EventArgs e)
        {
            Close();
        }

        //Вывод содержимого в Excel по нажатию кнопки ubExcel
        private void ubExcel_Click(object sender, EventArgs e)
        {
            Utils.SaveGridToExcel(ugDictionary);
        }

        //Чтение значений всех колонок таблицы по строке row
        private Hashtable GetRowProps(Infragistics.Win.UltraWinGrid.UltraGridRow row)
        {
            Hashtable dataProps = new Hashtable();
            foreach (Infragistics.Win.UltraWinGrid.UltraGridColumn col in ugDictionary.DisplayLayout.Bands[0].Columns)
            {
                // Keys the table by column key, so callers read values by the same keys the bound
                // data uses.
                dataProps.Add(col.Key, row.Cells[col.Key].Value);
            }
            return dataProps;
        }

        //Получим значения отмеченных строк, а если таких нет - текущей строки
        private Hashtable[] GetSelectedProps()
        {
            // Ticked rows take priority over the active row.
            List<Infragistics.Win.UltraWinGrid.UltraGridRow> rows = Allabex.Core.WinViews.Utils.GridUtils.GetCheckedRows(ugDictionary, CHECKED_KEY);
            if (rows.Count > 0)
            {
                List<Hashtable> selectedRows = new List<Hashtable>();
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in rows)
                {
                    selectedRows.Add(GetRowProps(row));
                }
                return selectedRows.ToArray();
            }
            else
            {
                // With no ticked and no active row, callers get an empty array rather than null.
                if (ugDictionary.ActiveRow == null) return new Hashtable[0];
                return new Hashtable[] { GetRowProps(ugDictionary.ActiveRow) };
            }
        }

        private void FormUserGroups_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            HelpManager.ShowHelp(this);
        }

        private void FormUserGroups_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpManager.ShowHelp(this);
        }
    }
}
