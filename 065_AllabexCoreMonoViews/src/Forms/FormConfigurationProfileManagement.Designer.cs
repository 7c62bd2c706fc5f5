namespace Allabex.Core.MonoViews.Forms
{
    partial class FormConfigurationProfileManagement
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Free resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Desktop Designer generated code

        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            Allabex.Core.MonoControls.MonoAppearance appearance11 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance1 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance2 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance3 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance5 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance8 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance10 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance13 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance14 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance15 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance16 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance18 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.ToolBar.Toolbar toolbar = new Allabex.Core.MonoControls.ToolBar.Toolbar("mainToolbar");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool3 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("copyTool");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool4 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("deleteTool");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool5 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("exportTool");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool6 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("importTool");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool1 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("createShortcutTool");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool2 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("copyTool");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool7 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("deleteTool");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool8 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("importTool");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool9 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("exportTool");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool10 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("createShortcutTool");
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.closeButton = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.ultraLabel1 = new Allabex.Core.MonoControls.MonoLabel();
            this.profilesGrid = new Allabex.Core.MonoControls.Grid.MonoGridControl();
            this.propertyGrid = new Allabex.Core.MonoControls.PropertyGrid.MonoPropertyGrid();
            this.openFileDialog = new Allabex.Core.MonoControls.Dialogs.OpenFileDialog();
            this.saveFileDialog = new Allabex.Core.MonoControls.Dialogs.SaveFileDialog();
            this.ultraToolbarsManager = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this._BaseForm_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.profilesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.closeButton);
            this.ksPanel1.Controls.Add(this.ultraLabel1);
            this.ksPanel1.Controls.Add(this.profilesGrid);
            this.ksPanel1.Controls.Add(this.propertyGrid);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 27);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(592, 419);
            this.ksPanel1.TabIndex = 0;
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.closeButton.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.OK;
            this.closeButton.Location = new System.Drawing.Point(510, 384);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(70, 23);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "Закрыть";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new System.Drawing.Point(12, 6);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(53, 14);
            this.ultraLabel1.TabIndex = 7;
            this.ultraLabel1.Text = "Профили";
            // 
            // profilesGrid
            // 
            this.profilesGrid.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.profilesGrid.Location = new System.Drawing.Point(12, 26);
            this.profilesGrid.Name = "profilesGrid";
            this.profilesGrid.Size = new System.Drawing.Size(219, 347);
            this.profilesGrid.TabIndex = 0;
            this.profilesGrid.AfterRowActivate += new System.EventHandler(this.profilesGrid_AfterRowActivate);
            // 
            // propertyGrid
            // 
            this.propertyGrid.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.propertyGrid.Location = new System.Drawing.Point(237, 6);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(343, 367);
            this.propertyGrid.TabIndex = 1;
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "Файлы профилей (*.lpf)|*.lpf|Все файлы (*.*)|*.*";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "lpf";
            this.saveFileDialog.Filter = "Файлы профилей (*.lpf)|*.lpf|Все файлы (*.*)|*.*";
            // 
            // ultraToolbarsManager
            // 
            buttonTool1.SharedProps.DisplayStyle = Allabex.Core.MonoControls.ToolBar.ToolDisplayStyle.ImageOnly;
            toolbar.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            buttonTool3,
            buttonTool4,
            buttonTool5,
            buttonTool6,
            buttonTool1});
            this.ultraToolbarsManager.Toolbars.Add(toolbar);
            buttonTool2.SharedProps.Caption = "Копировать";
            buttonTool7.SharedProps.Caption = "Удалить";
            buttonTool8.SharedProps.Caption = "Импорт";
            buttonTool9.SharedProps.Caption = "Экспорт";
            buttonTool10.SharedProps.Caption = "Создать ярлык";
            this.ultraToolbarsManager.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            buttonTool2,
            buttonTool7,
            buttonTool8,
            buttonTool9,
            buttonTool10});
            // 
            // _BaseForm_Toolbars_Dock_Area_Left
            // 
            this._BaseForm_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._BaseForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._BaseForm_Toolbars_Dock_Area_Left.Name = "_BaseForm_Toolbars_Dock_Area_Left";
            this._BaseForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 419);
            this._BaseForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _BaseForm_Toolbars_Dock_Area_Right
            // 
            this._BaseForm_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._BaseForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(592, 27);
            this._BaseForm_Toolbars_Dock_Area_Right.Name = "_BaseForm_Toolbars_Dock_Area_Right";
            this._BaseForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 419);
            this._BaseForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _BaseForm_Toolbars_Dock_Area_Top
            // 
            this._BaseForm_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._BaseForm_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._BaseForm_Toolbars_Dock_Area_Top.Name = "_BaseForm_Toolbars_Dock_Area_Top";
            this._BaseForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(592, 27);
            this._BaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _BaseForm_Toolbars_Dock_Area_Bottom
            // 
            this._BaseForm_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._BaseForm_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 446);
            this._BaseForm_Toolbars_Dock_Area_Bottom.Name = "_BaseForm_Toolbars_Dock_Area_Bottom";
            this._BaseForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(592, 0);
            this._BaseForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // FormConfigurationProfileManagement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.Size = new System.Drawing.Size(592, 446);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Bottom);
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "FormConfigurationProfileManagement";
            this.StartPosition = Allabex.Core.MonoControls.MonoFormStartPosition.CenterParent;
            this.Text = "Управление профилями";
            this.Load += new System.EventHandler(this.FormLoginProfiles_Load);

            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.profilesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
        private Allabex.Core.MonoControls.PropertyGrid.MonoPropertyGrid propertyGrid;
        private Allabex.Core.MonoControls.Grid.MonoGridControl profilesGrid;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel1;
        private Allabex.Core.MonoControls.Dialogs.OpenFileDialog openFileDialog;
        private Allabex.Core.MonoControls.Dialogs.SaveFileDialog saveFileDialog;
        private Allabex.Core.MonoControls.Misc.MonoButton closeButton;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsManager ultraToolbarsManager;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Left;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Right;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Top;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Bottom;
    }
}
