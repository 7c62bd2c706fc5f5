namespace Allabex.SqlAdministrator.WinViews.Forms {
    partial class FormBAccounts {
        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBAccounts));
            this.FormDictionary_Fill_Panel = new System.Windows.Forms.Panel();
            this.ubCancel = new Infragistics.Win.Misc.UltraButton();
            this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
            this.ubOk = new Infragistics.Win.Misc.UltraButton();
            this.ugDictionary = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this._FormDictionary_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.utmDictionary = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FormDictionary_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormDictionary_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormDictionary_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.FormDictionary_Fill_Panel.SuspendLayout();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugDictionary)).BeginInit();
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
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ubOk);
            this.ksPanel1.Controls.Add(this.ugDictionary);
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
            // ugDictionary
            // 
            this.ugDictionary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ugDictionary.DisplayLayout.Appearance = appearance1;
            this.ugDictionary.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugDictionary.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance8.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance8.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance8.BorderColor = System.Drawing.SystemColors.Window;
            this.ugDictionary.DisplayLayout.GroupByBox.Appearance = appearance8;
            appearance9.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugDictionary.DisplayLayout.GroupByBox.BandLabelAppearance = appearance9;
            this.ugDictionary.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance10.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance10.BackColor2 = System.Drawing.SystemColors.Control;
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance10.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugDictionary.DisplayLayout.GroupByBox.PromptAppearance = appearance10;
            this.ugDictionary.DisplayLayout.MaxColScrollRegions = 1;
            this.ugDictionary.DisplayLayout.MaxRowScrollRegions = 1;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ugDictionary.DisplayLayout.Override.ActiveCellAppearance = appearance11;
            appearance2.BackColor = System.Drawing.SystemColors.Highlight;
            appearance2.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ugDictionary.DisplayLayout.Override.ActiveRowAppearance = appearance2;
            this.ugDictionary.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ugDictionary.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance3.BackColor = System.Drawing.SystemColors.Window;
            this.ugDictionary.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BorderColor = System.Drawing.Color.Silver;
            appearance4.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ugDictionary.DisplayLayout.Override.CellAppearance = appearance4;
            this.ugDictionary.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            this.ugDictionary.DisplayLayout.Override.CellPadding = 0;
            appearance5.BackColor = System.Drawing.SystemColors.Control;
            appearance5.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance5.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance5.BorderColor = System.Drawing.SystemColors.Window;
            this.ugDictionary.DisplayLayout.Override.GroupByRowAppearance = appearance5;
            appearance6.TextHAlignAsString = "Left";
            this.ugDictionary.DisplayLayout.Override.HeaderAppearance = appearance6;
            this.ugDictionary.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugDictionary.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            appearance7.BorderColor = System.Drawing.Color.Silver;
            this.ugDictionary.DisplayLayout.Override.RowAppearance = appearance7;
            this.ugDictionary.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ugDictionary.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.ugDictionary.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugDictionary.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugDictionary.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ugDictionary.Location = new System.Drawing.Point(12, 12);
            this.ugDictionary.Name = "ugDictionary";
            this.ugDictionary.Size = new System.Drawing.Size(696, 298);
            this.ugDictionary.TabIndex = 0;
            this.ugDictionary.Text = "ultraGrid1";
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
            // FormBAccounts
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ubCancel;
            this.ClientSize = new System.Drawing.Size(720, 345);
            this.Controls.Add(this.FormDictionary_Fill_Panel);
            this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Top);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "FormBAccounts";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Справочник";
            this.Load += new System.EventHandler(this.FormBAccounts_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FormUserGroups_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormUserGroups_HelpRequested);
            this.FormDictionary_Fill_Panel.ResumeLayout(false);
            this.ksPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugDictionary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utmDictionary)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager utmDictionary;
        private System.Windows.Forms.Panel FormDictionary_Fill_Panel;
        private Infragistics.Win.Misc.UltraButton ubCancel;
        private Infragistics.Win.UltraWinGrid.UltraGrid ugDictionary;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDictionary_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDictionary_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDictionary_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDictionary_Toolbars_Dock_Area_Bottom;
        private Allabex.Core.WinViews.Controls.KSPanel ksPanel1;
        private Infragistics.Win.Misc.UltraButton ubOk;
        private System.ComponentModel.IContainer components;
    }
}
