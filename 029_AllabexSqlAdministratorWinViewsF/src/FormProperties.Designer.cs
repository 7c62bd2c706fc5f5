namespace Allabex.SqlAdministrator.WinViews.Forms
{
    partial class FormProperties
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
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
            this.propertiesPanel = new Allabex.Core.WinViews.Controls.KSPanel();
            this.ugProperties = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pgSettings = new System.Windows.Forms.PropertyGrid();
            this._FormProperties_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormProperties_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormProperties_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FormProperties_Toolbars_Dock_Area_1_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormProperties_Toolbars_Dock_Area_1_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormProperties_Toolbars_Dock_Area_1_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormProperties_Toolbars_Dock_Area_1_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.propertiesPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // propertiesPanel
            // 
            this.propertiesPanel.AutoScroll = false;
            this.propertiesPanel.Controls.Add(this.ugProperties);
            this.propertiesPanel.Controls.Add(this.pgSettings);
            this.propertiesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertiesPanel.Location = new System.Drawing.Point(0, 0);
            this.propertiesPanel.Name = "propertiesPanel";
            this.propertiesPanel.Size = new System.Drawing.Size(503, 347);
            this.propertiesPanel.TabIndex = 0;
            // 
            // ugProperties
            // 
            this.ugProperties.ContextMenuStrip = this.contextMenuStrip;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ugProperties.DisplayLayout.Appearance = appearance1;
            this.ugProperties.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugProperties.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.ugProperties.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugProperties.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.ugProperties.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugProperties.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.ugProperties.DisplayLayout.MaxColScrollRegions = 1;
            this.ugProperties.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BorderColor = System.Drawing.Color.Silver;
            this.ugProperties.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ugProperties.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.ugProperties.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ugProperties.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ugProperties.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.ugProperties.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ugProperties.DisplayLayout.Override.CellAppearance = appearance8;
            this.ugProperties.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            this.ugProperties.DisplayLayout.Override.CellPadding = 0;
            this.ugProperties.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.ugProperties.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.ugProperties.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.ugProperties.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugProperties.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.ugProperties.DisplayLayout.Override.RowAppearance = appearance11;
            this.ugProperties.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ugProperties.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ugProperties.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.ugProperties.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugProperties.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugProperties.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.ugProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.ugProperties.Location = new System.Drawing.Point(3, 241);
            this.ugProperties.Name = "ugProperties";
            this.ugProperties.Size = new System.Drawing.Size(497, 80);
            this.ugProperties.TabIndex = 0;
            this.ugProperties.Text = "ultraGrid1";
            this.ugProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugProperties_MouseDown);
            this.ugProperties.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.ugProperties_DoubleClickRow);
            this.ugProperties.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.ugProperties_InitializeRow);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(61, 4);
            // 
            // pgSettings
            // 
            this.pgSettings.HelpVisible = false;
            this.pgSettings.Location = new System.Drawing.Point(3, 3);
            this.pgSettings.Name = "pgSettings";
            this.pgSettings.Size = new System.Drawing.Size(497, 232);
            this.pgSettings.TabIndex = 1;
            // 
            // _FormProperties_Toolbars_Dock_Area_Left
            // 
            this._FormProperties_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormProperties_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FormProperties_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FormProperties_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormProperties_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._FormProperties_Toolbars_Dock_Area_Left.Name = "_FormProperties_Toolbars_Dock_Area_Left";
            this._FormProperties_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 347);
            this._FormProperties_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _FormProperties_Toolbars_Dock_Area_Right
            // 
            this._FormProperties_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormProperties_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FormProperties_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormProperties_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormProperties_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(503, 0);
            this._FormProperties_Toolbars_Dock_Area_Right.Name = "_FormProperties_Toolbars_Dock_Area_Right";
            this._FormProperties_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 347);
            this._FormProperties_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _FormProperties_Toolbars_Dock_Area_Bottom
            // 
            this._FormProperties_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormProperties_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FormProperties_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FormProperties_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormProperties_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 347);
            this._FormProperties_Toolbars_Dock_Area_Bottom.Name = "_FormProperties_Toolbars_Dock_Area_Bottom";
            this._FormProperties_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(503, 0);
            this._FormProperties_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
            this.toolbarsManager.LockToolbars = true;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            this.toolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            // 
            // _FormProperties_Toolbars_Dock_Area_1_Left
            // 
            this._FormProperties_Toolbars_Dock_Area_1_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormProperties_Toolbars_Dock_Area_1_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FormProperties_Toolbars_Dock_Area_1_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FormProperties_Toolbars_Dock_Area_1_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormProperties_Toolbars_Dock_Area_1_Left.Location = new System.Drawing.Point(0, 0);
            this._FormProperties_Toolbars_Dock_Area_1_Left.Name = "_FormProperties_Toolbars_Dock_Area_1_Left";
            this._FormProperties_Toolbars_Dock_Area_1_Left.Size = new System.Drawing.Size(0, 347);
            this._FormProperties_Toolbars_Dock_Area_1_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _FormProperties_Toolbars_Dock_Area_1_Right
            // 
            this._FormProperties_Toolbars_Dock_Area_1_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormProperties_Toolbars_Dock_Area_1_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FormProperties_Toolbars_Dock_Area_1_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormProperties_Toolbars_Dock_Area_1_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormProperties_Toolbars_Dock_Area_1_Right.Location = new System.Drawing.Point(503, 0);
            this._FormProperties_Toolbars_Dock_Area_1_Right.Name = "_FormProperties_Toolbars_Dock_Area_1_Right";
            this._FormProperties_Toolbars_Dock_Area_1_Right.Size = new System.Drawing.Size(0, 347);
            this._FormProperties_Toolbars_Dock_Area_1_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _FormProperties_Toolbars_Dock_Area_1_Top
            // 
            this._FormProperties_Toolbars_Dock_Area_1_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormProperties_Toolbars_Dock_Area_1_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FormProperties_Toolbars_Dock_Area_1_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FormProperties_Toolbars_Dock_Area_1_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormProperties_Toolbars_Dock_Area_1_Top.Location = new System.Drawing.Point(0, 0);
            this._FormProperties_Toolbars_Dock_Area_1_Top.Name = "_FormProperties_Toolbars_Dock_Area_1_Top";
            this._FormProperties_Toolbars_Dock_Area_1_Top.Size = new System.Drawing.Size(503, 0);
            this._FormProperties_Toolbars_Dock_Area_1_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _FormProperties_Toolbars_Dock_Area_1_Bottom
            // 
            this._FormProperties_Toolbars_Dock_Area_1_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormProperties_Toolbars_Dock_Area_1_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FormProperties_Toolbars_Dock_Area_1_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FormProperties_Toolbars_Dock_Area_1_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormProperties_Toolbars_Dock_Area_1_Bottom.Location = new System.Drawing.Point(0, 347);
            this._FormProperties_Toolbars_Dock_Area_1_Bottom.Name = "_FormProperties_Toolbars_Dock_Area_1_Bottom";
            this._FormProperties_Toolbars_Dock_Area_1_Bottom.Size = new System.Drawing.Size(503, 0);
            this._FormProperties_Toolbars_Dock_Area_1_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // FormProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(503, 347);
            this.Controls.Add(this.propertiesPanel);
            this.Controls.Add(this._FormProperties_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormProperties_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormProperties_Toolbars_Dock_Area_1_Left);
            this.Controls.Add(this._FormProperties_Toolbars_Dock_Area_1_Right);
            this.Controls.Add(this._FormProperties_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._FormProperties_Toolbars_Dock_Area_1_Top);
            this.Controls.Add(this._FormProperties_Toolbars_Dock_Area_1_Bottom);
            this.Name = "FormProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FormProperties";
            this.propertiesPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.ResumeLayout(false);

        }

        private Allabex.Core.WinViews.Controls.KSPanel propertiesPanel;
        public Infragistics.Win.UltraWinGrid.UltraGrid ugProperties;
        public System.Windows.Forms.PropertyGrid pgSettings;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager1;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormProperties_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormProperties_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormProperties_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormProperties_Toolbars_Dock_Area_1_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormProperties_Toolbars_Dock_Area_1_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormProperties_Toolbars_Dock_Area_1_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormProperties_Toolbars_Dock_Area_1_Bottom;
    }
}
