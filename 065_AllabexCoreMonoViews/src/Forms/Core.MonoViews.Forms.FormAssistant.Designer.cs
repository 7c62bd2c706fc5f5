using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.ToolBar;

namespace Allabex.Core.MonoViews.Forms
{
    partial class FormAssistant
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
            Allabex.Core.MonoControls.ToolBar.Toolbar toolbar1 = new Allabex.Core.MonoControls.ToolBar.Toolbar("UltraToolbar1");
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool popupMenuTool2 = new Allabex.Core.MonoControls.ToolBar.PopupMenuTool("AssistantContextMenu");
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool popupMenuTool1 = new Allabex.Core.MonoControls.ToolBar.PopupMenuTool("AssistantContextMenu");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool1 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("Settings");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool2 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("Hide");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool3 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("Settings");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool4 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("Hide");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAssistant));
            this.ultraToolTipManager1 = new MonoToolTipManager();
            this._FormAssistant_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.AssistantToolbarsManager = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this.FormAssistant_Fill_Panel = new MonoPanel();
            this.AssistantPictureBox = new MonoPictureBox();
            this._FormAssistant_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._FormAssistant_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._FormAssistant_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.AssistantTimer = new System.Timers.Timer();
            this.AssistantDesktopAlert = new MonoDesktopAlert(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.AssistantToolbarsManager)).BeginInit();
            this.FormAssistant_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AssistantPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AssistantDesktopAlert)).BeginInit();
            this.SuspendLayout();
            // 
            // _FormAssistant_Toolbars_Dock_Area_Left
            // 
            this._FormAssistant_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.White;
            this._FormAssistant_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._FormAssistant_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormAssistant_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._FormAssistant_Toolbars_Dock_Area_Left.Name = "_FormAssistant_Toolbars_Dock_Area_Left";
            this._FormAssistant_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 93);
            this._FormAssistant_Toolbars_Dock_Area_Left.ToolbarsManager = this.AssistantToolbarsManager;
            // 
            // AssistantToolbarsManager
            // 
            toolbar1.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            popupMenuTool2});
            toolbar1.Visible = false;
            this.AssistantToolbarsManager.Toolbars.Add(toolbar1);
            popupMenuTool1.SharedProps.Caption = "Меню";
            popupMenuTool1.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            buttonTool1,
            buttonTool2});
            buttonTool3.SharedProps.Caption = "Настройки";
            buttonTool4.SharedProps.Caption = "Скрыть";
            this.AssistantToolbarsManager.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            popupMenuTool1,
            buttonTool3,
            buttonTool4});
            // 
            // FormAssistant_Fill_Panel
            // 
            this.FormAssistant_Fill_Panel.BackColor = System.Drawing.Color.White;
            this.FormAssistant_Fill_Panel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("FormAssistant_Fill_Panel.BackgroundImage")));
            this.FormAssistant_Fill_Panel.Controls.Add(this.AssistantPictureBox);
            this.FormAssistant_Fill_Panel.Cursor = Allabex.Core.MonoControls.MonoCursors.Default;
            this.FormAssistant_Fill_Panel.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.FormAssistant_Fill_Panel.Location = new System.Drawing.Point(0, 0);
            this.FormAssistant_Fill_Panel.Name = "FormAssistant_Fill_Panel";
            this.FormAssistant_Fill_Panel.Size = new System.Drawing.Size(95, 93);
            this.FormAssistant_Fill_Panel.TabIndex = 0;
            this.FormAssistant_Fill_Panel.DoubleClick += new System.EventHandler(this.FormAssistant_DoubleClick);
            this.FormAssistant_Fill_Panel.MouseDown += new Allabex.Core.MonoControls.MonoMouseEventHandler(this.FormAssistant_MouseDown);
            this.FormAssistant_Fill_Panel.MouseMove += new Allabex.Core.MonoControls.MonoMouseEventHandler(this.FormAssistant_MouseMove);
            this.FormAssistant_Fill_Panel.MouseUp += new Allabex.Core.MonoControls.MonoMouseEventHandler(this.FormAssistant_MouseUp);
            // 
            // AssistantPictureBox
            // 
            this.AssistantPictureBox.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.AssistantPictureBox.BackColor = System.Drawing.Color.White;
            this.AssistantPictureBox.Location = new System.Drawing.Point(0, 0);
            this.AssistantPictureBox.Name = "AssistantPictureBox";
            this.AssistantPictureBox.Size = new System.Drawing.Size(95, 93);
            this.AssistantPictureBox.TabIndex = 0;
            this.AssistantPictureBox.TabStop = false;
            this.AssistantPictureBox.DoubleClick += new System.EventHandler(this.FormAssistant_DoubleClick);
            this.AssistantPictureBox.MouseDown += new Allabex.Core.MonoControls.MonoMouseEventHandler(this.FormAssistant_MouseDown);
            this.AssistantPictureBox.MouseMove += new Allabex.Core.MonoControls.MonoMouseEventHandler(this.FormAssistant_MouseMove);
            this.AssistantPictureBox.MouseUp += new Allabex.Core.MonoControls.MonoMouseEventHandler(this.FormAssistant_MouseUp);
            // 
            // _FormAssistant_Toolbars_Dock_Area_Right
            // 
            this._FormAssistant_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.White;
            this._FormAssistant_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._FormAssistant_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormAssistant_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(95, 0);
            this._FormAssistant_Toolbars_Dock_Area_Right.Name = "_FormAssistant_Toolbars_Dock_Area_Right";
            this._FormAssistant_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 93);
            this._FormAssistant_Toolbars_Dock_Area_Right.ToolbarsManager = this.AssistantToolbarsManager;
            // 
            // _FormAssistant_Toolbars_Dock_Area_Top
            // 
            this._FormAssistant_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.White;
            this._FormAssistant_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._FormAssistant_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormAssistant_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormAssistant_Toolbars_Dock_Area_Top.Name = "_FormAssistant_Toolbars_Dock_Area_Top";
            this._FormAssistant_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(95, 0);
            this._FormAssistant_Toolbars_Dock_Area_Top.ToolbarsManager = this.AssistantToolbarsManager;
            // 
            // _FormAssistant_Toolbars_Dock_Area_Bottom
            // 
            this._FormAssistant_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.White;
            this._FormAssistant_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._FormAssistant_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormAssistant_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 93);
            this._FormAssistant_Toolbars_Dock_Area_Bottom.Name = "_FormAssistant_Toolbars_Dock_Area_Bottom";
            this._FormAssistant_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(95, 0);
            this._FormAssistant_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.AssistantToolbarsManager;
            // 
            // AssistantTimer
            // 
            this.AssistantTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.AssistantTimer_Elapsed);
            // 
            // AssistantDesktopAlert
            // 
            this.AssistantDesktopAlert.DesktopAlertLinkClicked += new Allabex.Core.MonoControls.Misc.DesktopAlertLinkClickedHandler(this.AssistantDesktopAlert_DesktopAlertLinkClicked);
            // 
            // FormAssistant
            // 
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.None;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = Allabex.Core.MonoControls.MonoImageLayout.Center;
            this.Size = new System.Drawing.Size(95, 93);
            this.Controls.Add(this.FormAssistant_Fill_Panel);
            this.Controls.Add(this._FormAssistant_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormAssistant_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormAssistant_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FormAssistant_Toolbars_Dock_Area_Bottom);
            this.FormBorderStyle = Allabex.Core.MonoControls.MonoFormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "FormAssistant";
            this.ShowInTaskbar = false;
            this.StartPosition = Allabex.Core.MonoControls.MonoFormStartPosition.Manual;
            this.Text = "  ";
            this.TopMost = true;
            this.DoubleClick += new System.EventHandler(this.FormAssistant_DoubleClick);
            this.MouseDown += new Allabex.Core.MonoControls.MonoMouseEventHandler(this.FormAssistant_MouseDown);
            this.MouseMove += new Allabex.Core.MonoControls.MonoMouseEventHandler(this.FormAssistant_MouseMove);
            this.MouseUp += new Allabex.Core.MonoControls.MonoMouseEventHandler(this.FormAssistant_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.AssistantToolbarsManager)).EndInit();
            this.FormAssistant_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AssistantPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AssistantDesktopAlert)).EndInit();
            this.ResumeLayout(false);

        }

        private Allabex.Core.MonoControls.MonoToolTipManager ultraToolTipManager1;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _FormAssistant_Toolbars_Dock_Area_Left;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsManager AssistantToolbarsManager;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _FormAssistant_Toolbars_Dock_Area_Right;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _FormAssistant_Toolbars_Dock_Area_Top;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _FormAssistant_Toolbars_Dock_Area_Bottom;
        private Allabex.Core.MonoControls.MonoPanel FormAssistant_Fill_Panel;
        private System.Timers.Timer AssistantTimer;
        private Allabex.Core.MonoControls.MonoPictureBox AssistantPictureBox;
        private Allabex.Core.MonoControls.Misc.MonoDesktopAlert AssistantDesktopAlert;
    }
}
