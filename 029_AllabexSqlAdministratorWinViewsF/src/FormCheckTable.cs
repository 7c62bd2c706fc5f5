/*
 * Runs a modal dialog that loads the table list of one database in the background, shows it in a
 * grid with a check column, and lets the user mark tables before opening FormCheckTableResult for
 * the marked names. The constructor stores the database name, sets the grid's filter strings and
 * registers the help topic. Load disables the child controls and starts GettingDbTables; its
 * completion handler re-enables them and then either binds the table or reports failure and
 * closes. Toolbar clicks are routed by tool key to marking methods that write column 0 of grid
 * rows. OK then collects the names of rows whose first cell reads 1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.WinViews.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.WinViews.Properties;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    public class FormCheckTable : Form
    {
        #region Constants
        /// <summary>
        /// Becomes the help topic file name "26010201030302.htm" in the constructor.
        /// </summary>
        private const string HELP_ID = "26010201030302";
        #endregion

        #region Controls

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
        private Allabex.Core.WinViews.Controls.KSPanel ksPanel1;
        #endregion

        #region Variables

        /// <summary>
        /// Name of the database whose tables are listed; it is passed to both the loader and the
        /// result form.
        /// </summary>
        private readonly string m_dataBaseName;
        /// <summary>
        /// Written by GettingDbTables on the background path and read by the completion handler,
        /// which binds it to the grid.
        /// </summary>
        private DataTable m_dataTable;
        private IBackgroundHandler m_initBgHandler;
        /// <summary>
        /// Holds what SetChildsEnabled returned when disabling the form, and is handed back when
        /// re-enabling so those controls are treated the same way.
        /// </summary>
        private string[] m_skipControls;
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The toolbar holds its own popup and unselect tool instances, while
        /// utbmAction.Tools holds the shared definitions with captions and images under the same
        /// keys. Every tool click goes to UltraToolbarsManagerToolClick. Row selection is Extended,
        /// which lets two rows be selected for SelectBetweenSelected. The filter row defaults to
        /// Contains. The cancel button's DialogResult, together with CancelButton, lets Esc close
        /// the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar PopupMenuTool_Toolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbar1");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mtSelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btUnSelectAll");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mtSelectAll");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectInverse");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectFromBeginToCurrent");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectFromCurrentToEnd");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectBetweenSelected");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1A = new Infragistics.Win.UltraWinToolbars.ButtonTool("btUnSelectAll");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2A = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectInverse");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3A = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4A = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectFromBeginToCurrent");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5A = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectFromCurrentToEnd");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6A = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectBetweenSelected");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCheckTable));
            this.FormReIndexationDataBase_Fill_Panel = new System.Windows.Forms.Panel();
            this.ugDataBaseTables = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ubOK = new Infragistics.Win.Misc.UltraButton();
            this.ubCancel = new Infragistics.Win.Misc.UltraButton();
            this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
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
            this.FormReIndexationDataBase_Fill_Panel.Controls.Add(this.ksPanel1);
            this.FormReIndexationDataBase_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormReIndexationDataBase_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FormReIndexationDataBase_Fill_Panel.Location = new System.Drawing.Point(0, 28);
            this.FormReIndexationDataBase_Fill_Panel.Margin = new System.Windows.Forms.Padding(2);
            this.FormReIndexationDataBase_Fill_Panel.Name = "FormReIndexationDataBase_Fill_Panel";
            this.FormReIndexationDataBase_Fill_Panel.Size = new System.Drawing.Size(732, 432);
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
            this.ugDataBaseTables.DisplayLayout.Override.ColumnSizingArea = Infragistics.Win.UltraWinGrid.ColumnSizingArea.HeadersOnly;
            this.ugDataBaseTables.DisplayLayout.Override.FilterClearButtonLocation = Infragistics.Win.UltraWinGrid.FilterClearButtonLocation.RowAndCell;
            this.ugDataBaseTables.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.UseColumnEditor;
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
            this.ugDataBaseTables.Size = new System.Drawing.Size(714, 384);
            this.ugDataBaseTables.TabIndex = 0;
            // 
            // ubOK
            // 
            this.ubOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
            this.ubOK.Location = new System.Drawing.Point(569, 400);
            this.ubOK.Margin = new System.Windows.Forms.Padding(2);
            this.ubOK.Name = "ubOK";
            this.ubOK.Size = new System.Drawing.Size(75, 23);
            this.ubOK.TabIndex = 1;
            this.ubOK.Text = "OK";
            this.ubOK.Click += new System.EventHandler(this.UbOkClick);
            // 
            // ubCancel
            // 
            this.ubCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
            this.ubCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ubCancel.Location = new System.Drawing.Point(648, 400);
            this.ubCancel.Margin = new System.Windows.Forms.Padding(2);
            this.ubCancel.Name = "ubCancel";
            this.ubCancel.Size = new System.Drawing.Size(75, 23);
            this.ubCancel.TabIndex = 2;
            this.ubCancel.Text = "Отмена";
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(732, 432);
            this.ksPanel1.TabIndex = 5;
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
            PopupMenuTool_Toolbar.DockedColumn = 0;
            PopupMenuTool_Toolbar.DockedRow = 0;
            PopupMenuTool_Toolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1,
            buttonTool1});
            PopupMenuTool_Toolbar.Text = "utbMark";
            this.utbmAction.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            PopupMenuTool_Toolbar});
            this.utbmAction.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.utbmAction.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.utbmAction.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            popupMenuTool2.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.Segmented;
            appearance3.Image = global::Allabex.SqlAdministrator.WinViews.Properties.Resources.galka;
            popupMenuTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance3;
            popupMenuTool2.SharedPropsInternal.Caption = "Выделить все";
            popupMenuTool2.SharedPropsInternal.ToolTipText = "Выделить все";
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool2,
            buttonTool3,
            buttonTool4,
            buttonTool5,
            buttonTool6});
            appearance4.Image = global::Allabex.SqlAdministrator.WinViews.Properties.Resources.unmark;
            buttonTool1A.SharedPropsInternal.AppearancesSmall.Appearance = appearance4;
            buttonTool1A.SharedPropsInternal.Caption = "Снять выделения";
            buttonTool1A.SharedPropsInternal.ToolTipText = "Снять выделение";
            buttonTool2A.SharedPropsInternal.Caption = "Инверсия";
            buttonTool3A.SharedPropsInternal.Caption = "Пометить все";
            buttonTool4A.SharedPropsInternal.Caption = "С начала до текущей строки";
            buttonTool5A.SharedPropsInternal.Caption = "С текущей до конца";
            buttonTool6A.SharedPropsInternal.Caption = "Между отмеченными";
            this.utbmAction.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool2,
            buttonTool1A,
            buttonTool2A,
            buttonTool3A,
            buttonTool4A,
            buttonTool5A,
            buttonTool6A});
            this.utbmAction.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.UltraToolbarsManagerToolClick);
            // 
            // _FormReIndexationDataBase_Toolbars_Dock_Area_Left
            // 
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 28);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.Margin = new System.Windows.Forms.Padding(2);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.Name = "_FormReIndexationDataBase_Toolbars_Dock_Area_Left";
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 432);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.ToolbarsManager = this.utbmAction;
            // 
            // _FormReIndexationDataBase_Toolbars_Dock_Area_Right
            // 
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(732, 28);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Margin = new System.Windows.Forms.Padding(2);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Name = "_FormReIndexationDataBase_Toolbars_Dock_Area_Right";
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 432);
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
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(732, 28);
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
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormCheckTable";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Выбор таблиц базы данных";
            this.Load += new System.EventHandler(this.FormCheckTableLoad);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FormCheckTable_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormCheckTable_HelpRequested);
            this.FormReIndexationDataBase_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugDataBaseTables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utbmAction)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// InitializeComponent must run first so that the controls exist before anything else
        /// touches them.
        /// </summary>
        public FormCheckTable(string dataBaseName)
        {
            InitializeComponent();
            m_dataBaseName = dataBaseName;

            // These strings are set on the grid library's shared Customizer rather than on
            // ugDataBaseTables, so they apply to the filter row UI by resource name.
            var cr = Infragistics.Win.UltraWinGrid.Resources.Customizer;
            cr.SetCustomizedString("FilterClearButtonToolTip_RowSelector", "Нажмите, чтобы очистить все критерии фильтра");
            cr.SetCustomizedString("RowFilterDropDown_Operator_Contains", "Содержит");
            cr.SetCustomizedString("RowFilterDropDown_Operator_DoesNotContain", "Не содержит");
            cr.SetCustomizedString("RowFilterDropDown_Operator_DoesNotEndWith", "Не заканчивается");
            cr.SetCustomizedString("RowFilterDropDown_Operator_DoesNotMatch", "Не соответствует");
            cr.SetCustomizedString("RowFilterDropDown_Operator_DoesNotStartWith", "Не начинается");
            cr.SetCustomizedString("RowFilterDropDown_Operator_EndsWith", "Заканчивается");
            cr.SetCustomizedString("RowFilterDropDown_Operator_Like", "Равный");
            cr.SetCustomizedString("RowFilterDropDown_Operator_Match", "Соответствует");
            cr.SetCustomizedString("RowFilterDropDown_Operator_NotLike", "Не равный");
            cr.SetCustomizedString("RowFilterDropDown_Operator_StartsWith", "Начинается");
            cr.SetCustomizedString("RowFilterDropDownEquals", "Равно");
            cr.SetCustomizedString("RowFilterDropDownGreaterThan", "Больше");
            cr.SetCustomizedString("RowFilterDropDownGreaterThanOrEqualTo", "Больше или равно");
            cr.SetCustomizedString("RowFilterDropDownLessThan", "Меньше");
            cr.SetCustomizedString("RowFilterDropDownLessThanOrEqualTo", "Меньше или равно");
            cr.SetCustomizedString("RowFilterDropDownLike", "Равный");
            cr.SetCustomizedString("RowFilterDropDownNotEquals", "Не равно");
            cr.SetCustomizedString("RowFilterDropDownMatch", "Соответствует регулярному выражению");

            HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", HELP_ID));
        }

        private void FormCheckTableLoad(object sender, EventArgs e)
        {
            // Builds a modal background handler that runs GettingDbTables with no arguments and
            // calls GettingDbTablesCompleted when it finishes.
            m_initBgHandler = MTManager.GetBGHandler(BGHandlerTypes.Modal, this, 109,
                new BackgroundHelper(new BackgroundCommand(GettingDbTables), new object[0]),
                new OnCompletedCommand(GettingDbTablesCompleted), null);
            // If no handler is returned, the form stays enabled and the grid stays empty, because
            // nothing is loaded.
            if (m_initBgHandler == null) return;

            // Controls are disabled before the operation starts so the user cannot mark or confirm
            // while the table is still loading.
            m_skipControls = Utils.SetChildsEnabled(this, false, null);
            m_initBgHandler.ExecuteOperation("Пожалуйста подождите, идет проверка данных ...");
        }

        /// <summary>
        /// Runs as the background command. Success is reported through result: it is true only when
        /// GetDataBaseTable returned a non-null table. The method itself returns true on both
        /// paths, and any exception is logged instead of being rethrown.
        /// </summary>
        private bool GettingDbTables(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            // Starts as false so that a thrown exception leaves a failure value for the completion
            // handler.
            result = false;

            try
            {
                m_dataTable = DBServerOperationsController.GetDataBaseTable(m_dataBaseName);
                if (m_dataTable == null)
                {
                    throw new UserMessageException("Не инициализированы данные.");
                }

                result = true;
            }
            catch (Exception exception)
            {
                Loggers.Main.Error("Ошибка получения таблицы. ", exception);
            }

            return true;
        }

        /// <summary>
        /// Runs after the background load. It re-enables the form first, so controls are usable
        /// even when the failure path closes it.
        /// </summary>
        private void GettingDbTablesCompleted(object sender, CompleteState state)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            // The completion handler casts the handler's Result to bool; false means the table
            // could not be loaded.
            var result = (bool)m_initBgHandler.Result;

            if (!result)
            {
                ChooseBox.Show("Ошибка получения данных.",
                                "Ошибка", ChooseBoxButtons.LeftOK, ChooseIcons.Warning);
                Close();
                return;
            }

            // Column 0 is the check column and column 1 holds the table name. The name column is
            // made read-only so that only the mark can be edited.
            m_dataTable.Columns[0].Caption = "M";
            m_dataTable.Columns[1].Caption = "Имя таблицы";
            m_dataTable.Columns[1].ReadOnly = true;

            ugDataBaseTables.DataSource = m_dataTable;
            // Band columns are reached only after DataSource is set, because they come from the
            // bound table. This sets column 0 to show as a check box.
            ugDataBaseTables.DisplayLayout.Bands[0].Columns[0].Style = ColumnStyle.CheckBox;
            ugDataBaseTables.DisplayLayout.Bands[0].Columns[1].AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
        }

        /// <summary>
        /// Dispatches on the clicked tool's key. Both "mtSelectAll" and "btSelectAll" lead to
        /// SelectAll, and keys not listed are ignored.
        /// </summary>
        private void UltraToolbarsManagerToolClick(object sender, ToolClickEventArgs e)
        {
            var toolbarsManager = (UltraToolbarsManager)sender;

            var itemClickFuncName = e.Tool.Key;

            switch (itemClickFuncName)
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

        #region Toolbar Events
        /// <summary>
        /// Marks every data row that passes the current filter. row.Update commits each cell change
        /// to the bound row.
        /// </summary>
        private void SelectAll()
        {
            var selectedColumn = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if (selectedColumn == null)
            {
                return;
            }

            foreach (var row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                if (row.IsFilteredOut)
                {
                    continue;
                }

                var cell = row.Cells[selectedColumn];
                cell.Value = true;
                row.Update();
            }
        }

        /// <summary>
        /// Same walk as SelectAll, but it clears the mark on each visible row.
        /// </summary>
        private void UnSelectAll()
        {
            var selectedColumn = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if (selectedColumn == null)
            {
                return;
            }

            foreach (var row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                if (row.IsFilteredOut)
                {
                    continue;
                }

                var cell = row.Cells[selectedColumn];
                cell.Value = false;
                row.Update();
            }
        }

        /// <summary>
        /// Reads the current mark as an int and sets it to true when it was 0, otherwise to false.
        /// Filtered-out rows are left unchanged.
        /// </summary>
        private void SelectInverse()
        {
            var selectedColumn = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if (selectedColumn == null)
            {
                return;
            }

            foreach (var row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                if (row.IsFilteredOut)
                {
                    continue;
                }

                var cell = row.Cells[selectedColumn];
                cell.Value = ((int)cell.Value == 0);
                row.Update();
            }
        }

        private void SelectFromBeginToCurrent()
        {
            var selectedColumn = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if (selectedColumn == null)
            {
                return;
            }

            // Needs an active row to know where to stop; without one, nothing is marked.
            var selectedRow = ugDataBaseTables.ActiveRow;
            if (selectedRow == null)
            {
                return;
            }

            foreach (var row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                if (!row.IsFilteredOut)
                {
                    var cell = row.Cells[selectedColumn];
                    cell.Value = true;
                    row.Update();
                }

                // The break comes after the mark, so the active row is included. It is also
                // reached when the active row is filtered out.
                if (row == selectedRow)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Marks visible rows whose Index is at least the active row's Index. For example, with the
        /// active row at index 3, rows 3, 4, 5 and onward are marked, and rows 0 to 2 are left as
        /// they are.
        /// </summary>
        private void SelectFromCurrentToEnd()
        {
            var selectedColumn = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if (selectedColumn == null)
            {
                return;
            }

            var selectedRow = ugDataBaseTables.ActiveRow;
            if (selectedRow == null)
            {
                return;
            }

            foreach (var row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                if (row.IsFilteredOut)
                {
                    continue;
                }
                if (row.Index < selectedRow.Index)
                {
                    continue;
                }

                var cell = row.Cells[selectedColumn];
                cell.Value = true;
                row.Update();
            }
        }

        /// <summary>
        /// Needs exactly two selected rows; any other count does nothing. The two rows are ordered
        /// by Index, and every visible row in between, both ends included, is marked.
        /// </summary>
        private void SelectBetweenSelected()
        {
            var selectedColumn = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if (selectedColumn == null)
            {
                return;
            }

            var selectedGridRow = ugDataBaseTables.Selected;
            if (selectedGridRow.Rows.Count != 2)
            {
                return;
            }

            // The order of the selection does not matter. Selecting row 7 and then row 2 gives
            // firstRow 2 and lastRow 7, so rows 2 to 7 are marked.
            var firstRow = selectedGridRow.Rows[0].Index <= selectedGridRow.Rows[1].Index ? selectedGridRow.Rows[0] : selectedGridRow.Rows[1];
            var lastRow = selectedGridRow.Rows[0].Index <= selectedGridRow.Rows[1].Index ? selectedGridRow.Rows[1] : selectedGridRow.Rows[0];

            foreach (var row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                if (firstRow.Index <= row.Index && row.Index <= lastRow.Index && !row.IsFilteredOut)
                {
                    var cell = row.Cells[selectedColumn];
                    cell.Value = true;
                    row.Update();
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds the list of marked names once and shows the result dialog modally. The using
        /// block disposes that dialog, and this form stays open afterwards.
        /// </summary>
        private void UbOkClick(object sender, EventArgs e)
        {
            var selectedTableList = SelectedTableListUpdate();
            using (var checkResultForm = new FormCheckTableResult(m_dataBaseName, selectedTableList))
            {
                checkResultForm.ShowDialog();
            }
        }

        #region Selecting methods
        /// <summary>
        /// Walks every row of ugDataBaseTables.Rows with no IsFilteredOut check, so marked rows
        /// hidden by the filter are still included. A row counts only when its first cell reads as
        /// the int 1, and the name is taken from column 1's display text.
        /// </summary>
        private List<string> SelectedTableListUpdate()
        {
            var selectedList = new List<string>();
            // for all table
            foreach (var row in ugDataBaseTables.Rows)
            {
                // if Select, add to list
                if ((int)row.Cells[0].Value == 1)
                {
                    selectedList.Add(row.Cells[1].Text);
                }
            }

            return selectedList;
        }

        #endregion

        #region Help Events

        /// <summary>
        /// Both the title bar help button and the F1 request open the topic registered in the
        /// constructor.
        /// </summary>
        private void FormCheckTable_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            HelpManager.ShowHelp(this);
        }

        private void FormCheckTable_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpManager.ShowHelp(this);
        }
        #endregion
    }
}
