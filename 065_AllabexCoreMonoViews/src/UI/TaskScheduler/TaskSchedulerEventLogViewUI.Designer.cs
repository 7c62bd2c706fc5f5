namespace Allabex.Core.MonoViews.UI.TaskScheduler
{
  partial class TaskSchedulerEventLogViewUI
  {

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container ();
            Allabex.Core.MonoControls.ToolBar.Toolbar toolbar1 = new Allabex.Core.MonoControls.ToolBar.Toolbar ("UltraToolbar1");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool1 = new Allabex.Core.MonoControls.ToolBar.ButtonTool ("btnClean");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool2 = new Allabex.Core.MonoControls.ToolBar.ButtonTool ("btnClean");
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel ();
            this.ugEventLog = new Allabex.Core.MonoControls.Grid.MonoGridControl ();
            this.btClose = new Allabex.Core.MonoControls.Misc.MonoButton ();
            this.utmEventLog = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager (this.components);
            this._BaseForm_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea ();
            this._BaseForm_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea ();
            this._BaseForm_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea ();
            this._BaseForm_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea ();
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add (this.ugEventLog);
            this.ksPanel1.Controls.Add (this.btClose);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point (0, 27);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size (592, 389);
            this.ksPanel1.TabIndex = 0;
            this.ugEventLog.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top |
                                     Allabex.Core.MonoControls.MonoAnchorStyles.Bottom |
                                     Allabex.Core.MonoControls.MonoAnchorStyles.Left |
                                     Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.ugEventLog.Location = new System.Drawing.Point (12, 12);
            this.ugEventLog.Name = "ugEventLog";
            this.ugEventLog.Size = new System.Drawing.Size (568, 336);
            this.ugEventLog.TabIndex = 55;
            this.ugEventLog.Text = "ultraGrid1";
            this.ugEventLog.DoubleClickRow += new Allabex.Core.MonoControls.Grid.MonoDoubleClickRowEventHandler (this.ugEventLog_DoubleClickRow);
            this.btClose.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.btClose.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
            this.btClose.Location = new System.Drawing.Point (505, 354);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size (75, 23);
            this.btClose.TabIndex = 54;
            this.btClose.Text = "Закрыть";
            toolbar1.Tools.AddRange (new Allabex.Core.MonoControls.ToolBar.ToolBase[] {buttonTool1});
            this.utmEventLog.Toolbars.AddRange (new Allabex.Core.MonoControls.ToolBar.Toolbar[] {toolbar1});
            buttonTool2.SharedProps.Caption = "Очистить журнал";
            this.utmEventLog.Tools.AddRange (new Allabex.Core.MonoControls.ToolBar.ToolBase[] {buttonTool2});
            this.utmEventLog.ToolClick += new Allabex.Core.MonoControls.ToolBar.ToolClickEventHandler (this.utmEventLog_ToolClick);
            this._BaseForm_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._BaseForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point (0, 27);
            this._BaseForm_Toolbars_Dock_Area_Left.Name = "_BaseForm_Toolbars_Dock_Area_Left";
            this._BaseForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size (0, 389);
            this._BaseForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmEventLog;
            this._BaseForm_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._BaseForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point (592, 27);
            this._BaseForm_Toolbars_Dock_Area_Right.Name = "_BaseForm_Toolbars_Dock_Area_Right";
            this._BaseForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size (0, 389);
            this._BaseForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmEventLog;
            this._BaseForm_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._BaseForm_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point (0, 0);
            this._BaseForm_Toolbars_Dock_Area_Top.Name = "_BaseForm_Toolbars_Dock_Area_Top";
            this._BaseForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size (592, 27);
            this._BaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmEventLog;
            this._BaseForm_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._BaseForm_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point (0, 416);
            this._BaseForm_Toolbars_Dock_Area_Bottom.Name = "_BaseForm_Toolbars_Dock_Area_Bottom";
            this._BaseForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size (592, 0);
            this._BaseForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmEventLog;
            this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Size = new System.Drawing.Size (592, 416);
            this.Controls.Add (this.ksPanel1);
            this.Controls.Add (this._BaseForm_Toolbars_Dock_Area_Left);
            this.Controls.Add (this._BaseForm_Toolbars_Dock_Area_Right);
            this.Controls.Add (this._BaseForm_Toolbars_Dock_Area_Bottom);
            this.Controls.Add (this._BaseForm_Toolbars_Dock_Area_Top);
            this.Name = "TaskSchedulerEventLogViewUI";
            this.ShowInTaskbar = true;
            this.Text = "Журнал";
    }

    #endregion

    #region Private members

    private System.ComponentModel.IContainer components = null;

    #endregion

    private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
    private Allabex.Core.MonoControls.Grid.MonoGridControl ugEventLog;
    private Allabex.Core.MonoControls.Misc.MonoButton btClose;
    private Allabex.Core.MonoControls.ToolBar.ToolbarsManager utmEventLog;
    private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Left;
    private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Right;
    private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Bottom;
    private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Top;
  }
}
