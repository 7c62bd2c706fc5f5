using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using System.ComponentModel;

namespace Allabex.Core.MonoViews.UI {
    partial class UserObjAccessView {
        private IContainer components = null;
        
        public UserObjAccessView() {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            Toolbar _FormAcsUserGroups_Toolbars_Dock_Area_Left_Toolbar = new Toolbar("UltraToolbar1");
            ButtonTool _FormAcsUserGroups_Toolbars_Dock_Area_Left_Toolbar_Tool0 = new ButtonTool("btoolObjAccess");
            ButtonTool _FormAcsUserGroups_Toolbars_Dock_Area_Left_Toolbar_Tool1 = new ButtonTool("btoolToolbarAccess");
            ButtonTool _FormAcsUserGroups_Toolbars_Dock_Area_Left_SharedTools0 = new ButtonTool("btoolObjAccess");
            ButtonTool _FormAcsUserGroups_Toolbars_Dock_Area_Left_SharedTools1 = new ButtonTool("btoolToolbarAccess");
            this.ultraToolbarsManager1 = new ToolbarsManager(this.components);
            this._FormAcsUserGroups_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            this._FormAcsUserGroups_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            this._FormAcsUserGroups_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            this._FormAcsUserGroups_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            this.AccessToolbar = new ToolbarsManager(this.components);
            this.ultraToolbarsDockArea1 = new ToolbarsDockArea();
            this.ultraToolbarsDockArea2 = new ToolbarsDockArea();
            this.ultraToolbarsDockArea3 = new ToolbarsDockArea();
            this.ultraToolbarsDockArea4 = new ToolbarsDockArea();
            this.additionalInfoPanel_Fill_Panel = new MonoPanel();
            this.label1 = new MonoLabel();
            this.uteObject = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.TreeToolbar = new ToolbarsManager(this.components);
            this._ksPanel3_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            this._ksPanel3_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            this._ksPanel3_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            this._ksPanel3_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            this.ksPanel3.SuspendLayout();
            this.additionalInfoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AccessToolbar)).BeginInit();
            this.additionalInfoPanel_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uteObject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TreeToolbar)).BeginInit();
            this.SuspendLayout();
            // 
            // Setting ksPanel3
            // 
            this.ksPanel3.Controls.Add(this._ksPanel3_Toolbars_Dock_Area_Left);
            this.ksPanel3.Controls.Add(this._ksPanel3_Toolbars_Dock_Area_Right);
            this.ksPanel3.Controls.Add(this._ksPanel3_Toolbars_Dock_Area_Bottom);
            this.ksPanel3.Controls.Add(this._ksPanel3_Toolbars_Dock_Area_Top);
            this.ksPanel3.Location = new System.Drawing.Point(0, 67);
            this.ksPanel3.Size = new System.Drawing.Size(464, 301);
            this.ksPanel3.Controls.SetChildIndex(this._ksPanel3_Toolbars_Dock_Area_Top, 0);
            this.ksPanel3.Controls.SetChildIndex(this._ksPanel3_Toolbars_Dock_Area_Bottom, 0);
            this.ksPanel3.Controls.SetChildIndex(this._ksPanel3_Toolbars_Dock_Area_Right, 0);
            this.ksPanel3.Controls.SetChildIndex(this._ksPanel3_Toolbars_Dock_Area_Left, 0);
            // 
            // Setting additionalInfoPanel
            // 
            this.additionalInfoPanel.Controls.Add(this.additionalInfoPanel_Fill_Panel);
            this.additionalInfoPanel.Controls.Add(this.ultraToolbarsDockArea3);
            this.additionalInfoPanel.Controls.Add(this.ultraToolbarsDockArea4);
            this.additionalInfoPanel.Controls.Add(this.ultraToolbarsDockArea2);
            this.additionalInfoPanel.Controls.Add(this.ultraToolbarsDockArea1);
            this.additionalInfoPanel.Size = new System.Drawing.Size(464, 67);
            // 
            // _FormAcsUserGroups_Toolbars_Dock_Area_Top
            // 
            this._FormAcsUserGroups_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 27);
            this._FormAcsUserGroups_Toolbars_Dock_Area_Top.Name = "_FormAcsUserGroups_Toolbars_Dock_Area_Top";
            this._FormAcsUserGroups_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(464, 0);
            this._FormAcsUserGroups_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _FormAcsUserGroups_Toolbars_Dock_Area_Bottom
            // 
            this._FormAcsUserGroups_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 442);
            this._FormAcsUserGroups_Toolbars_Dock_Area_Bottom.Name = "_FormAcsUserGroups_Toolbars_Dock_Area_Bottom";
            this._FormAcsUserGroups_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(464, 0);
            this._FormAcsUserGroups_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _FormAcsUserGroups_Toolbars_Dock_Area_Left
            // 
            this._FormAcsUserGroups_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._FormAcsUserGroups_Toolbars_Dock_Area_Left.Name = "_FormAcsUserGroups_Toolbars_Dock_Area_Left";
            this._FormAcsUserGroups_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 415);
            this._FormAcsUserGroups_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _FormAcsUserGroups_Toolbars_Dock_Area_Right
            // 
            this._FormAcsUserGroups_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(464, 27);
            this._FormAcsUserGroups_Toolbars_Dock_Area_Right.Name = "_FormAcsUserGroups_Toolbars_Dock_Area_Right";
            this._FormAcsUserGroups_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 415);
            this._FormAcsUserGroups_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // AccessToolbar
            // 
            _FormAcsUserGroups_Toolbars_Dock_Area_Left_Toolbar.Tools.AddRange(new ToolBase[] {
            _FormAcsUserGroups_Toolbars_Dock_Area_Left_Toolbar_Tool0,
            _FormAcsUserGroups_Toolbars_Dock_Area_Left_Toolbar_Tool1});
            this.AccessToolbar.Toolbars.Add(_FormAcsUserGroups_Toolbars_Dock_Area_Left_Toolbar);
            _FormAcsUserGroups_Toolbars_Dock_Area_Left_SharedTools0.SharedProps.Caption = "Права доступа на объект";
            _FormAcsUserGroups_Toolbars_Dock_Area_Left_SharedTools1.SharedProps.Caption = "Права доступа на элементы панели инструментов";
            this.AccessToolbar.Tools.AddRange(new ToolBase[] {
            _FormAcsUserGroups_Toolbars_Dock_Area_Left_SharedTools0,
            _FormAcsUserGroups_Toolbars_Dock_Area_Left_SharedTools1});
            // 
            // ultraToolbarsDockArea1
            // 
            this.ultraToolbarsDockArea1.BackColor = System.Drawing.SystemColors.Control;
            this.ultraToolbarsDockArea1.DockedPosition = DockedPosition.Top;
            this.ultraToolbarsDockArea1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraToolbarsDockArea1.Location = new System.Drawing.Point(0, 0);
            this.ultraToolbarsDockArea1.Name = "ultraToolbarsDockArea1";
            this.ultraToolbarsDockArea1.Size = new System.Drawing.Size(464, 27);
            this.ultraToolbarsDockArea1.ToolbarsManager = this.AccessToolbar;
            // 
            // ultraToolbarsDockArea2
            // 
            this.ultraToolbarsDockArea2.BackColor = System.Drawing.SystemColors.Control;
            this.ultraToolbarsDockArea2.DockedPosition = DockedPosition.Bottom;
            this.ultraToolbarsDockArea2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraToolbarsDockArea2.Location = new System.Drawing.Point(0, 67);
            this.ultraToolbarsDockArea2.Name = "ultraToolbarsDockArea2";
            this.ultraToolbarsDockArea2.Size = new System.Drawing.Size(464, 0);
            this.ultraToolbarsDockArea2.ToolbarsManager = this.AccessToolbar;
            // 
            // ultraToolbarsDockArea3
            // 
            this.ultraToolbarsDockArea3.BackColor = System.Drawing.SystemColors.Control;
            this.ultraToolbarsDockArea3.DockedPosition = DockedPosition.Left;
            this.ultraToolbarsDockArea3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraToolbarsDockArea3.Location = new System.Drawing.Point(0, 27);
            this.ultraToolbarsDockArea3.Name = "ultraToolbarsDockArea3";
            this.ultraToolbarsDockArea3.Size = new System.Drawing.Size(0, 40);
            this.ultraToolbarsDockArea3.ToolbarsManager = this.AccessToolbar;
            // 
            // ultraToolbarsDockArea4
            // 
            this.ultraToolbarsDockArea4.BackColor = System.Drawing.SystemColors.Control;
            this.ultraToolbarsDockArea4.DockedPosition = DockedPosition.Right;
            this.ultraToolbarsDockArea4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraToolbarsDockArea4.Location = new System.Drawing.Point(464, 27);
            this.ultraToolbarsDockArea4.Name = "ultraToolbarsDockArea4";
            this.ultraToolbarsDockArea4.Size = new System.Drawing.Size(0, 40);
            this.ultraToolbarsDockArea4.ToolbarsManager = this.AccessToolbar;
            // 
            // additionalInfoPanel_Fill_Panel
            // 
            this.additionalInfoPanel_Fill_Panel.Controls.Add(this.label1);
            this.additionalInfoPanel_Fill_Panel.Controls.Add(this.uteObject);
            this.additionalInfoPanel_Fill_Panel.Cursor = MonoCursors.Default;
            this.additionalInfoPanel_Fill_Panel.Dock = MonoDockStyle.Fill;
            this.additionalInfoPanel_Fill_Panel.Location = new System.Drawing.Point(0, 27);
            this.additionalInfoPanel_Fill_Panel.Name = "additionalInfoPanel_Fill_Panel";
            this.additionalInfoPanel_Fill_Panel.Size = new System.Drawing.Size(464, 40);
            this.additionalInfoPanel_Fill_Panel.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 13);
            this.label1.TabIndex = 17;
            this.label1.Text = "Объект:";
            // 
            // uteObject
            // 
            this.uteObject.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            this.uteObject.Location = new System.Drawing.Point(66, 8);
            this.uteObject.Name = "uteObject";
            this.uteObject.ReadOnly = true;
            this.uteObject.Size = new System.Drawing.Size(386, 21);
            this.uteObject.TabIndex = 16;
            // 
            // _ksPanel3_Toolbars_Dock_Area_Left
            // 
            this._ksPanel3_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._ksPanel3_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            this._ksPanel3_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ksPanel3_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 50);
            this._ksPanel3_Toolbars_Dock_Area_Left.Name = "_ksPanel3_Toolbars_Dock_Area_Left";
            this._ksPanel3_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 251);
            this._ksPanel3_Toolbars_Dock_Area_Left.ToolbarsManager = this.TreeToolbar;
            // 
            // _ksPanel3_Toolbars_Dock_Area_Right
            // 
            this._ksPanel3_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._ksPanel3_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            this._ksPanel3_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ksPanel3_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(464, 50);
            this._ksPanel3_Toolbars_Dock_Area_Right.Name = "_ksPanel3_Toolbars_Dock_Area_Right";
            this._ksPanel3_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 251);
            this._ksPanel3_Toolbars_Dock_Area_Right.ToolbarsManager = this.TreeToolbar;
            // 
            // _ksPanel3_Toolbars_Dock_Area_Top
            // 
            this._ksPanel3_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._ksPanel3_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            this._ksPanel3_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ksPanel3_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._ksPanel3_Toolbars_Dock_Area_Top.Name = "_ksPanel3_Toolbars_Dock_Area_Top";
            this._ksPanel3_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(464, 50);
            this._ksPanel3_Toolbars_Dock_Area_Top.ToolbarsManager = this.TreeToolbar;
            // 
            // _ksPanel3_Toolbars_Dock_Area_Bottom
            // 
            this._ksPanel3_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._ksPanel3_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            this._ksPanel3_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ksPanel3_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 301);
            this._ksPanel3_Toolbars_Dock_Area_Bottom.Name = "_ksPanel3_Toolbars_Dock_Area_Bottom";
            this._ksPanel3_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(464, 0);
            this._ksPanel3_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.TreeToolbar;
            // 
            // UserObjAccessView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Size = new System.Drawing.Size(464, 442);
            this.Name = "AccessView";
            this.ksPanel3.ResumeLayout(false);
            this.additionalInfoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AccessToolbar)).EndInit();
            this.additionalInfoPanel_Fill_Panel.ResumeLayout(false);
            this.additionalInfoPanel_Fill_Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uteObject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TreeToolbar)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
