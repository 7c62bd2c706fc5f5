namespace Allabex.Core.MonoViews.UI.Bookmark
{
    partial class BookmarkManagerView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            Allabex.Core.MonoControls.ToolBar.Toolbar utManager = new Allabex.Core.MonoControls.ToolBar.Toolbar("utManager");
            this.ultraTree = new Allabex.Core.MonoControls.MonoWinTree.MonoTree();
            this.btnCancel = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.utmBookmarkManager = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this._BaseForm_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.txtSearch = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.ultraTree.AllowDrop = true;
            this.ultraTree.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom)
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right));
            this.ultraTree.Location = new System.Drawing.Point(3, 0);
            this.ultraTree.Name = "ultraTree";
            this.ultraTree.Size = new System.Drawing.Size(602, 219);
            this.ultraTree.TabIndex = 2;
            this.btnCancel.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnCancel.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(521, 225);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Закрыть";
            this.utmBookmarkManager.Toolbars.AddRange(new Allabex.Core.MonoControls.ToolBar.Toolbar[] {
            utManager});
            this._BaseForm_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._BaseForm_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._BaseForm_Toolbars_Dock_Area_Top.Name = "_BaseForm_Toolbars_Dock_Area_Top";
            this._BaseForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(608, 23);
            this._BaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmBookmarkManager;
            this._BaseForm_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._BaseForm_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 283);
            this._BaseForm_Toolbars_Dock_Area_Bottom.Name = "_BaseForm_Toolbars_Dock_Area_Bottom";
            this._BaseForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(608, 0);
            this._BaseForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmBookmarkManager;
            this._BaseForm_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._BaseForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._BaseForm_Toolbars_Dock_Area_Left.Name = "_BaseForm_Toolbars_Dock_Area_Left";
            this._BaseForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 260);
            this._BaseForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmBookmarkManager;
            this._BaseForm_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._BaseForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(608, 23);
            this._BaseForm_Toolbars_Dock_Area_Right.Name = "_BaseForm_Toolbars_Dock_Area_Right";
            this._BaseForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 260);
            this._BaseForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmBookmarkManager;
            this.txtSearch.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.txtSearch.Location = new System.Drawing.Point(406, 3);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(199, 21);
            this.txtSearch.TabIndex = 11;

            this.ksPanel1.Controls.Add(ultraTree);
            this.ksPanel1.Controls.Add(btnCancel);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Location = new System.Drawing.Point(0, 23);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(608, 260);
            this.ksPanel1.TabIndex = 6;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Size = new System.Drawing.Size(608, 283);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Top);
            this.Name = "BookmarkManagerView";
            this.Text = "BookmarkManagerView";
        }

        #endregion

        private Allabex.Core.MonoControls.MonoWinTree.MonoTree ultraTree;
        private Allabex.Core.MonoControls.Misc.MonoButton btnCancel;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsManager utmBookmarkManager;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor txtSearch;
        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Left;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Right;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Bottom;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Top;
    }
}
