namespace Allabex.SqlAdministrator.WinViews.Forms
{
    partial class FormGroupAdminDict
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbar1");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mtSelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btUnSelectAll");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mtSelectAll");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectInverse");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectFromBeginToCurrent");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectFromCurrentToEnd");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectBetweenSelected");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btUnSelectAll");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectInverse");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectFromBeginToCurrent");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectFromCurrentToEnd");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectBetweenSelected");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRepairTable));
            this.FormReIndexationDataBase_Fill_Panel = new System.Windows.Forms.Panel();
            this.ugDataBaseTables = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ubOK = new Infragistics.Win.Misc.UltraButton();
            this.ubCancel = new Infragistics.Win.Misc.UltraButton();
            this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.utbmAction = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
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
            this.FormReIndexationDataBase_Fill_Panel.Size = new System.Drawing.Size(752, 365);
            this.FormReIndexationDataBase_Fill_Panel.TabIndex = 0;
            // 
            // ugDataBaseTables
            // 
            this.ugDataBaseTables.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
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
            this.ugDataBaseTables.DisplayLayout.Override.FilterClearButtonLocation = Infragistics.Win.UltraWinGrid.FilterClearButtonLocation.RowSelector;
            this.ugDataBaseTables.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.FilterCondition;
            this.ugDataBaseTables.DisplayLayout.Override.FilterOperatorDefaultValue = Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue.Contains;
            this.ugDataBaseTables.DisplayLayout.Override.FilterOperatorLocation = Infragistics.Win.UltraWinGrid.FilterOperatorLocation.Hidden;
            this.ugDataBaseTables.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ugDataBaseTables.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugDataBaseTables.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugDataBaseTables.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugDataBaseTables.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ugDataBaseTables.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugDataBaseTables.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugDataBaseTables.Location = new System.Drawing.Point(9, 5);
            this.ugDataBaseTables.Margin = new System.Windows.Forms.Padding(2);
            this.ugDataBaseTables.Name = "ugDataBaseTables";
            this.ugDataBaseTables.Size = new System.Drawing.Size(734, 316);
            this.ugDataBaseTables.TabIndex = 0;
            // 
            // ubOK
            // 
            this.ubOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
            this.ubOK.Location = new System.Drawing.Point(589, 332);
            this.ubOK.Margin = new System.Windows.Forms.Padding(2);
            this.ubOK.Name = "ubOK";
            this.ubOK.Size = new System.Drawing.Size(75, 23);
            this.ubOK.TabIndex = 1;
            this.ubOK.Text = "OK";
            this.ubOK.Click += new System.EventHandler(this.ubOK_Click);
            // 
            // ubCancel
            // 
            this.ubCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
            this.ubCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ubCancel.Location = new System.Drawing.Point(668, 332);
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
            this.ksPanel1.Size = new System.Drawing.Size(752, 365);
            this.ksPanel1.TabIndex = 5;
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
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 365);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.ToolbarsManager = this.utbmAction;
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
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1,
            buttonTool1});
            ultraToolbar1.Text = "utbMark";
            this.utbmAction.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.utbmAction.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.utbmAction.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.utbmAction.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            popupMenuTool2.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.DisplayDownArrow;
            appearance1.Image = global::Allabex.SqlAdministrator.WinViews.Properties.Resources.galka;
            popupMenuTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance1;
            popupMenuTool2.SharedPropsInternal.Caption = "Выделить все";
            popupMenuTool2.SharedPropsInternal.ToolTipText = "Выделить все";
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool2,
            buttonTool3,
            buttonTool4,
            buttonTool5,
            buttonTool6});
            appearance2.Image = global::Allabex.SqlAdministrator.WinViews.Properties.Resources.unmark;
            buttonTool7.SharedPropsInternal.AppearancesSmall.Appearance = appearance2;
            buttonTool7.SharedPropsInternal.Caption = "Снять выделения";
            buttonTool7.SharedPropsInternal.ToolTipText = "Снять выделение";
            buttonTool8.SharedPropsInternal.Caption = "Инверсия";
            buttonTool9.SharedPropsInternal.Caption = "Пометить все";
            buttonTool10.SharedPropsInternal.Caption = "С начала до текущей строки";
            buttonTool11.SharedPropsInternal.Caption = "С текущей до конца";
            buttonTool12.SharedPropsInternal.Caption = "Между отмеченными";
            this.utbmAction.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool2,
            buttonTool7,
            buttonTool8,
            buttonTool9,
            buttonTool10,
            buttonTool11,
            buttonTool12});
            this.utbmAction.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ultraToolbarsManager_ToolClick);
            // 
            // _FormReIndexationDataBase_Toolbars_Dock_Area_Right
            // 
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(752, 28);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Margin = new System.Windows.Forms.Padding(2);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Name = "_FormReIndexationDataBase_Toolbars_Dock_Area_Right";
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 365);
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
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(752, 28);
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
            // FormGroupAdminDict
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
            this.Text = "Выбор таблиц базы данных";
            this.Load += new System.EventHandler(this.FormRepairTable_Load);
            this.FormReIndexationDataBase_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugDataBaseTables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utbmAction)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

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
    }
}
