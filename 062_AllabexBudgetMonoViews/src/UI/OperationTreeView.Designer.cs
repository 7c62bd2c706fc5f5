namespace Allabex.Budget.MonoViews.UI {

    public partial class OperationTreeView : global::Allabex.Meta.MonoViews.UI.BaseDocumentEditView, Allabex.Budget.Views.IOperationTreeView, Allabex.Core.Views.UI.IPrintTreeView {

        private global::Allabex.Core.MonoControls.Misc.MonoButton btnClose;
        private global::Allabex.Core.MonoControls.MonoWinTree.MonoTree ultraOperationTree;
        private global::Allabex.Core.MonoControls.ToolBar.ToolbarsManager ultraToolbarsManager;
        private global::Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _OperationTreeView_Toolbars_Dock_Area_Left;
        private global::Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _OperationTreeView_Toolbars_Dock_Area_Right;
        private global::Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _OperationTreeView_Toolbars_Dock_Area_Bottom;
        private global::Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _OperationTreeView_Toolbars_Dock_Area_Top;
        private global::Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.ksPanel1 = new global::Allabex.Core.MonoViews.Controls.KSPanel();
            this.btnClose = new global::Allabex.Core.MonoControls.Misc.MonoButton();
            this.ultraOperationTree = new global::Allabex.Core.MonoControls.MonoWinTree.MonoTree();
            this.ultraToolbarsManager = new global::Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this._OperationTreeView_Toolbars_Dock_Area_Left = new global::Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._OperationTreeView_Toolbars_Dock_Area_Right = new global::Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._OperationTreeView_Toolbars_Dock_Area_Top = new global::Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._OperationTreeView_Toolbars_Dock_Area_Bottom = new global::Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraOperationTree)).BeginInit();
            this.SuspendLayout();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.btnClose);
            this.ksPanel1.Controls.Add(this.ultraOperationTree);
            this.ksPanel1.Dock = global::Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(452, 372);
            this.ksPanel1.TabIndex = 3;

            // 
            // btnClose
            // 
            this.btnClose.Anchor = global::Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | global::Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.btnClose.DialogResult = global::Allabex.Core.MonoControls.MonoDialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(370, 343);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Закрыть";

            // 
            // ultraToolbarsManager
            // 
            global::Allabex.Core.MonoControls.ToolBar.Toolbar tool1 = new global::Allabex.Core.MonoControls.ToolBar.Toolbar("UltraToolbar1");
            global::Allabex.Core.MonoControls.ToolBar.ButtonTool btnEditTree = new global::Allabex.Core.MonoControls.ToolBar.ButtonTool("btnEdit");
            global::Allabex.Core.MonoControls.ToolBar.ButtonTool btnPrintTree = new global::Allabex.Core.MonoControls.ToolBar.ButtonTool("btnPrintTree");

            global::Allabex.Core.MonoControls.ToolBar.ButtonTool ultraToolbarsManager_ButtonTool = new global::Allabex.Core.MonoControls.ToolBar.ButtonTool("btnEdit");
            global::Allabex.Core.MonoControls.ToolBar.ButtonTool btnPrintTreeNoCaption = new global::Allabex.Core.MonoControls.ToolBar.ButtonTool("btnPrintTree");

            btnPrintTree.InstanceProps.IsFirstInGroup = true;

            tool1.Tools.AddRange(new global::Allabex.Core.MonoControls.ToolBar.ToolBase[] { btnEditTree, btnPrintTree });
            this.ultraToolbarsManager.Toolbars.AddRange(new global::Allabex.Core.MonoControls.ToolBar.Toolbar[] { tool1 });

            ultraToolbarsManager_ButtonTool.SharedProps.Caption = "Редактировать";
            btnPrintTreeNoCaption.SharedProps.Caption = "Печать дерева";

            this.ultraToolbarsManager.Tools.AddRange(new global::Allabex.Core.MonoControls.ToolBar.ToolBase[] { ultraToolbarsManager_ButtonTool, btnPrintTreeNoCaption });

            this.ultraToolbarsManager.ToolClick += new global::Allabex.Core.MonoControls.ToolBar.ToolClickEventHandler(this.ultraToolbarsManager_ToolClick);

            // 
            // _OperationTreeView_Toolbars_Dock_Area_Left
            // 
            this._OperationTreeView_Toolbars_Dock_Area_Left.BackColor = global::System.Drawing.SystemColors.Control;
            this._OperationTreeView_Toolbars_Dock_Area_Left.DockedPosition = global::Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._OperationTreeView_Toolbars_Dock_Area_Left.ForeColor = global::System.Drawing.SystemColors.ControlText;
            this._OperationTreeView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._OperationTreeView_Toolbars_Dock_Area_Left.Name = "_OperationTreeView_Toolbars_Dock_Area_Left";
            this._OperationTreeView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 345);
            this._OperationTreeView_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _OperationTreeView_Toolbars_Dock_Area_Right
            // 
            this._OperationTreeView_Toolbars_Dock_Area_Right.BackColor = global::System.Drawing.SystemColors.Control;
            this._OperationTreeView_Toolbars_Dock_Area_Right.DockedPosition = global::Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._OperationTreeView_Toolbars_Dock_Area_Right.ForeColor = global::System.Drawing.SystemColors.ControlText;
            this._OperationTreeView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(452, 27);
            this._OperationTreeView_Toolbars_Dock_Area_Right.Name = "_OperationTreeView_Toolbars_Dock_Area_Right";
            this._OperationTreeView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 345);
            this._OperationTreeView_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _OperationTreeView_Toolbars_Dock_Area_Top
            // 
            this._OperationTreeView_Toolbars_Dock_Area_Top.BackColor = global::System.Drawing.SystemColors.Control;
            this._OperationTreeView_Toolbars_Dock_Area_Top.DockedPosition = global::Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._OperationTreeView_Toolbars_Dock_Area_Top.ForeColor = global::System.Drawing.SystemColors.ControlText;
            this._OperationTreeView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._OperationTreeView_Toolbars_Dock_Area_Top.Name = "_OperationTreeView_Toolbars_Dock_Area_Top";
            this._OperationTreeView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(452, 27);
            this._OperationTreeView_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _OperationTreeView_Toolbars_Dock_Area_Bottom
            // 
            this._OperationTreeView_Toolbars_Dock_Area_Bottom.BackColor = global::System.Drawing.SystemColors.Control;
            this._OperationTreeView_Toolbars_Dock_Area_Bottom.DockedPosition = global::Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._OperationTreeView_Toolbars_Dock_Area_Bottom.ForeColor = global::System.Drawing.SystemColors.ControlText;
            this._OperationTreeView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 372);
            this._OperationTreeView_Toolbars_Dock_Area_Bottom.Name = "_OperationTreeView_Toolbars_Dock_Area_Bottom";
            this._OperationTreeView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(452, 0);
            this._OperationTreeView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // ultraOperationTree
            // 
            this.ultraOperationTree.Anchor = global::Allabex.Core.MonoControls.MonoAnchorStyles.Top | global::Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | global::Allabex.Core.MonoControls.MonoAnchorStyles.Left | global::Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.ultraOperationTree.Location = new System.Drawing.Point(7, 7);
            this.ultraOperationTree.Name = "ultraOperationTree";
            this.ultraOperationTree.Size = new System.Drawing.Size(438, 330);
            this.ultraOperationTree.TabIndex = 3;
            this.ultraOperationTree.UseOsThemes = global::Allabex.Core.MonoControls.MonoDefaultableBoolean.True;

            // 
            // OperationTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Caption = "Дерево операций";
            this.Size = new System.Drawing.Size(452, 372);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._OperationTreeView_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._OperationTreeView_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._OperationTreeView_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._OperationTreeView_Toolbars_Dock_Area_Top);
            this.Name = "OperationTreeView";
            this.ShowInTaskbar = false;
            this.Text = "Дерево операций";
            this.ksPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraOperationTree)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
