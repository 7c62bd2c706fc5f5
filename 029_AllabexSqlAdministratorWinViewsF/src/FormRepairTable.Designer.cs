namespace Allabex.SqlAdministrator.WinViews.Forms {
    
    
    public partial class FormRepairTable {
        
        private global::System.Windows.Forms.Panel FormReIndexationDataBase_Fill_Panel;
        
        private global::Infragistics.Win.Misc.UltraButton ubOK;
        
        private global::Infragistics.Win.Misc.UltraButton ubCancel;
        
        private global::Infragistics.Win.UltraWinGrid.UltraGrid ugDataBaseTables;
        
        private global::Infragistics.Win.UltraWinToolbars.UltraToolbarsManager utbmAction;
        
        private global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormReIndexationDataBase_Toolbars_Dock_Area_Left;
        
        private global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormReIndexationDataBase_Toolbars_Dock_Area_Right;
        
        private global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormReIndexationDataBase_Toolbars_Dock_Area_Top;
        
        private global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormReIndexationDataBase_Toolbars_Dock_Area_Bottom;
        
        private global::Allabex.Core.WinViews.Controls.KSPanel ksPanel1;
        
        /// <summary> Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary> Required method for Designer support.</summary>
        private void InitializeComponent() {
            this.components = new global::System.ComponentModel.Container();
            global::Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new global::Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbar1");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("mtSelectAll");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("btUnSelectAll");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("mtSelectAll");
            global::Infragistics.Win.Appearance appearance1 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectInverse");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectAll");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectFromBeginToCurrent");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectFromCurrentToEnd");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectBetweenSelected");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("btUnSelectAll");
            global::Infragistics.Win.Appearance appearance2 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectInverse");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectAll");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectFromBeginToCurrent");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectFromCurrentToEnd");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("btSelectBetweenSelected");
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(FormRepairTable));
            this.FormReIndexationDataBase_Fill_Panel = new global::System.Windows.Forms.Panel();
            this.ugDataBaseTables = new global::Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ubOK = new global::Infragistics.Win.Misc.UltraButton();
            this.ubCancel = new global::Infragistics.Win.Misc.UltraButton();
            this.ksPanel1 = new global::Allabex.Core.WinViews.Controls.KSPanel();
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left = new global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.utbmAction = new global::Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right = new global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top = new global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom = new global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.FormReIndexationDataBase_Fill_Panel.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.ugDataBaseTables)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.utbmAction)).BeginInit();
            this.SuspendLayout();
            // 
            // FormReIndexationDataBase_Fill_Panel
            // 
            this.FormReIndexationDataBase_Fill_Panel.Controls.Add(this.ugDataBaseTables);
            this.FormReIndexationDataBase_Fill_Panel.Controls.Add(this.ubOK);
            this.FormReIndexationDataBase_Fill_Panel.Controls.Add(this.ubCancel);
            this.FormReIndexationDataBase_Fill_Panel.Controls.Add(this.ksPanel1);
            this.FormReIndexationDataBase_Fill_Panel.Cursor = global::System.Windows.Forms.Cursors.Default;
            this.FormReIndexationDataBase_Fill_Panel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.FormReIndexationDataBase_Fill_Panel.Location = new global::System.Drawing.Point(0, 28);
            this.FormReIndexationDataBase_Fill_Panel.Margin = new global::System.Windows.Forms.Padding(2);
            this.FormReIndexationDataBase_Fill_Panel.Name = "FormReIndexationDataBase_Fill_Panel";
            this.FormReIndexationDataBase_Fill_Panel.Size = new global::System.Drawing.Size(752, 365);
            this.FormReIndexationDataBase_Fill_Panel.TabIndex = 0;
            // 
            // ugDataBaseTables
            // 
            this.ugDataBaseTables.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom) 
            | global::System.Windows.Forms.AnchorStyles.Left) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
            this.ugDataBaseTables.DisplayLayout.AutoFitStyle = global::Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            this.ugDataBaseTables.DisplayLayout.MaxColScrollRegions = 1;
            this.ugDataBaseTables.DisplayLayout.MaxRowScrollRegions = 1;
            this.ugDataBaseTables.DisplayLayout.Override.AllowAddNew = global::Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ugDataBaseTables.DisplayLayout.Override.AllowColMoving = global::Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.ugDataBaseTables.DisplayLayout.Override.AllowColSwapping = global::Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.ugDataBaseTables.DisplayLayout.Override.AllowDelete = global::Infragistics.Win.DefaultableBoolean.False;
            this.ugDataBaseTables.DisplayLayout.Override.AllowRowFiltering = global::Infragistics.Win.DefaultableBoolean.True;
            this.ugDataBaseTables.DisplayLayout.Override.AllowUpdate = global::Infragistics.Win.DefaultableBoolean.True;
            this.ugDataBaseTables.DisplayLayout.Override.CellClickAction = global::Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ugDataBaseTables.DisplayLayout.Override.ColumnSizingArea = global::Infragistics.Win.UltraWinGrid.ColumnSizingArea.HeadersOnly;
            this.ugDataBaseTables.DisplayLayout.Override.FilterClearButtonLocation = global::Infragistics.Win.UltraWinGrid.FilterClearButtonLocation.RowAndCell;
            this.ugDataBaseTables.DisplayLayout.Override.FilterOperandStyle = global::Infragistics.Win.UltraWinGrid.FilterOperandStyle.UseColumnEditor;
            this.ugDataBaseTables.DisplayLayout.Override.FilterOperatorDefaultValue = global::Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue.Contains;
            this.ugDataBaseTables.DisplayLayout.Override.FilterOperatorLocation = global::Infragistics.Win.UltraWinGrid.FilterOperatorLocation.Hidden;
            this.ugDataBaseTables.DisplayLayout.Override.FilterUIType = global::Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ugDataBaseTables.DisplayLayout.Override.HeaderClickAction = global::Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugDataBaseTables.DisplayLayout.Override.SelectTypeCell = global::Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugDataBaseTables.DisplayLayout.Override.SelectTypeCol = global::Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugDataBaseTables.DisplayLayout.Override.SelectTypeRow = global::Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ugDataBaseTables.DisplayLayout.ScrollBounds = global::Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugDataBaseTables.DisplayLayout.ScrollStyle = global::Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugDataBaseTables.Location = new global::System.Drawing.Point(9, 5);
            this.ugDataBaseTables.Margin = new global::System.Windows.Forms.Padding(2);
            this.ugDataBaseTables.Name = "ugDataBaseTables";
            this.ugDataBaseTables.Size = new global::System.Drawing.Size(734, 316);
            this.ugDataBaseTables.TabIndex = 0;
            // 
            // ubOK
            // 
            this.ubOK.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
            this.ubOK.ButtonStyle = global::Infragistics.Win.UIElementButtonStyle.Office2010Button;
            this.ubOK.Location = new global::System.Drawing.Point(589, 332);
            this.ubOK.Margin = new global::System.Windows.Forms.Padding(2);
            this.ubOK.Name = "ubOK";
            this.ubOK.Size = new global::System.Drawing.Size(75, 23);
            this.ubOK.TabIndex = 1;
            this.ubOK.Text = "OK";
            this.ubOK.Click += new global::System.EventHandler(this.ubOK_Click);
            // 
            // ubCancel
            // 
            this.ubCancel.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
            this.ubCancel.ButtonStyle = global::Infragistics.Win.UIElementButtonStyle.Office2010Button;
            this.ubCancel.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            this.ubCancel.Location = new global::System.Drawing.Point(668, 332);
            this.ubCancel.Margin = new global::System.Windows.Forms.Padding(2);
            this.ubCancel.Name = "ubCancel";
            this.ubCancel.Size = new global::System.Drawing.Size(75, 23);
            this.ubCancel.TabIndex = 2;
            this.ubCancel.Text = "Отмена";
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.ksPanel1.Location = new global::System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new global::System.Drawing.Size(752, 365);
            this.ksPanel1.TabIndex = 5;
            // 
            // _FormReIndexationDataBase_Toolbars_Dock_Area_Left
            // 
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.AccessibleRole = global::System.Windows.Forms.AccessibleRole.Grouping;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.BackColor = global::System.Drawing.Color.FromArgb(229, 229, 215);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.DockedPosition = global::Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.ForeColor = global::System.Drawing.SystemColors.ControlText;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.Location = new global::System.Drawing.Point(0, 28);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.Margin = new global::System.Windows.Forms.Padding(2);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.Name = "_FormReIndexationDataBase_Toolbars_Dock_Area_Left";
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.Size = new global::System.Drawing.Size(0, 365);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Left.ToolbarsManager = this.utbmAction;
            // 
            // utbmAction
            // 
            this.utbmAction.DesignerFlags = 1;
            this.utbmAction.DockWithinContainer = this;
            this.utbmAction.DockWithinContainerBaseType = typeof(global::System.Windows.Forms.Form);
            this.utbmAction.LockToolbars = true;
            this.utbmAction.RuntimeCustomizationOptions = global::Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.utbmAction.ShowFullMenusDelay = 500;
            this.utbmAction.Style = global::Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.NonInheritedTools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1,
            buttonTool1});
            ultraToolbar1.Text = "utbMark";
            this.utbmAction.Toolbars.AddRange(new global::Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.utbmAction.ToolbarSettings.AllowCustomize = global::Infragistics.Win.DefaultableBoolean.False;
            this.utbmAction.ToolbarSettings.AllowFloating = global::Infragistics.Win.DefaultableBoolean.False;
            this.utbmAction.ToolbarSettings.AllowHiding = global::Infragistics.Win.DefaultableBoolean.False;
            popupMenuTool2.DropDownArrowStyle = global::Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.Segmented;
            appearance1.Image = global::Allabex.SqlAdministrator.WinViews.Properties.Resources.galka;
            popupMenuTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance1;
            popupMenuTool2.SharedPropsInternal.Caption = "Выделить все";
            popupMenuTool2.SharedPropsInternal.ToolTipText = "Выделить все";
            popupMenuTool2.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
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
            this.utbmAction.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool2,
            buttonTool7,
            buttonTool8,
            buttonTool9,
            buttonTool10,
            buttonTool11,
            buttonTool12});
            this.utbmAction.ToolClick += new global::Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.UltraToolbarsManagerToolClick);
            // 
            // _FormReIndexationDataBase_Toolbars_Dock_Area_Right
            // 
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.AccessibleRole = global::System.Windows.Forms.AccessibleRole.Grouping;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.BackColor = global::System.Drawing.Color.FromArgb(229, 229, 215);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.DockedPosition = global::Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.ForeColor = global::System.Drawing.SystemColors.ControlText;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Location = new global::System.Drawing.Point(752, 28);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Margin = new global::System.Windows.Forms.Padding(2);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Name = "_FormReIndexationDataBase_Toolbars_Dock_Area_Right";
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.Size = new global::System.Drawing.Size(0, 365);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Right.ToolbarsManager = this.utbmAction;
            // 
            // _FormReIndexationDataBase_Toolbars_Dock_Area_Top
            // 
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.AccessibleRole = global::System.Windows.Forms.AccessibleRole.Grouping;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.BackColor = global::System.Drawing.Color.FromArgb(229, 229, 215);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.DockedPosition = global::Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.ForeColor = global::System.Drawing.SystemColors.ControlText;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.Location = new global::System.Drawing.Point(0, 0);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.Margin = new global::System.Windows.Forms.Padding(2);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.Name = "_FormReIndexationDataBase_Toolbars_Dock_Area_Top";
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.Size = new global::System.Drawing.Size(752, 28);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Top.ToolbarsManager = this.utbmAction;
            // 
            // _FormReIndexationDataBase_Toolbars_Dock_Area_Bottom
            // 
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.AccessibleRole = global::System.Windows.Forms.AccessibleRole.Grouping;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.BackColor = global::System.Drawing.Color.FromArgb(229, 229, 215);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.DockedPosition = global::Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.ForeColor = global::System.Drawing.SystemColors.ControlText;
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.Location = new global::System.Drawing.Point(0, 393);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.Margin = new global::System.Windows.Forms.Padding(2);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.Name = "_FormReIndexationDataBase_Toolbars_Dock_Area_Bottom";
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.Size = new global::System.Drawing.Size(752, 0);
            this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utbmAction;
            // 
            // FormRepairTable
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ubCancel;
            this.ClientSize = new global::System.Drawing.Size(752, 393);
            this.Controls.Add(this.FormReIndexationDataBase_Fill_Panel);
            this.Controls.Add(this._FormReIndexationDataBase_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormReIndexationDataBase_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormReIndexationDataBase_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FormReIndexationDataBase_Toolbars_Dock_Area_Bottom);
            this.HelpButton = true;
            this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new global::System.Windows.Forms.Padding(2);
            this.Name = "FormRepairTable";
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Выбор таблиц базы данных";
            this.Load += new global::System.EventHandler(this.FormRepairTableLoad);
            this.HelpButtonClicked += new global::System.ComponentModel.CancelEventHandler(this.FormRepairTable_HelpButtonClicked);
            this.HelpRequested += new global::System.Windows.Forms.HelpEventHandler(this.FormRepairTable_HelpRequested);
            this.FormReIndexationDataBase_Fill_Panel.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)(this.ugDataBaseTables)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.utbmAction)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
