using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
namespace Allabex.Core.MonoViews.Forms
{
    partial class FormAccessUserGroups
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose (bool disposing) {
            if (disposing && components != null) {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        protected void InitializeComponent () {
            this.components = new System.ComponentModel.Container ();
            Allabex.Core.MonoControls.ToolBar.Toolbar UltraToolbar1 = new Allabex.Core.MonoControls.ToolBar.Toolbar("UltraToolbar1");
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool ptool_access = new PopupMenuTool(PTOOL_ACCESS);
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool ptoolPopupMenu2 = new PopupMenuTool(PTOOL_ACCESS);
            Allabex.Core.MonoControls.ToolBar.ButtonTool btn_objAccess1 = new ButtonTool(BTOOL_OBJECT);
            Allabex.Core.MonoControls.ToolBar.ButtonTool btn_toolbarAccess1 = new ButtonTool(BTOOL_TOOLBAR);
            Allabex.Core.MonoControls.ToolBar.ButtonTool btn_objAccess = new ButtonTool(BTOOL_OBJECT);
            Allabex.Core.MonoControls.ToolBar.ButtonTool btn_toolbarAccess = new ButtonTool(BTOOL_TOOLBAR);
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnSeparator = new ButtonTool("-");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnSeparatorV = new ButtonTool("---");
            this._FormAcsUserGroups_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea ();
            this.ultraToolbarsManager1 = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this._FormAcsUserGroups_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea ();
            this._FormAcsUserGroups_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea ();
            this._FormAcsUserGroups_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea ();
            this.ksPanel1 = new KSPanel();
            this.label2 = new MonoLabel();
            this.uteSearch = new MonoTextEditor ();
            this.label1 = new MonoLabel();
            this.uteObject = new MonoTextEditor ();
            this.utreeUsers = new Allabex.Core.MonoControls.MonoWinTree.MonoTree();
            this.btnClose = new MonoButton();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uteSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteObject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.utreeUsers)).BeginInit();
            this.SuspendLayout();
            // 
            // _FormAcsUserGroups_Toolbars_Dock_Area_Left
            // 
            this._FormAcsUserGroups_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._FormAcsUserGroups_Toolbars_Dock_Area_Left.Name = "_FormAcsUserGroups_Toolbars_Dock_Area_Left";
            this._FormAcsUserGroups_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 345);
            this._FormAcsUserGroups_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;

            UltraToolbar1.Tools.AddRange (new Allabex.Core.MonoControls.ToolBar.ToolBase[] {ptool_access});
            this.ultraToolbarsManager1.Toolbars.Add (UltraToolbar1);

            // 
            // ptoolAccess
            // 
            ptoolPopupMenu2.SharedProps.Caption = "Права доступа";
            ptoolPopupMenu2.SharedProps.DisplayStyle = Allabex.Core.MonoControls.ToolBar.ToolDisplayStyle.ImageOnly;
            ptoolPopupMenu2.Tools.AddRange(new ToolBase[] {
                btn_objAccess1, btn_toolbarAccess1});
            // 
            // btn_objAccess
            // 
            btn_objAccess.SharedProps.Caption = "Права доступа на объект...";
            // 
            // btn_toolbarAccess
            // 
            btn_toolbarAccess.SharedProps.Caption = "Права доступа на элементы панели инструментов...";

            // 
            // separator
            // 
            btnSeparator.SharedProps.Caption = "-";

            // 
            // separatorV
            // 
            btnSeparatorV.SharedProps.Caption = "---";
            // 
            // ultraToolbarsManager1
            // 
            
            this.ultraToolbarsManager1.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            ptoolPopupMenu2,btn_objAccess,
            btn_toolbarAccess, btnSeparator, btnSeparatorV});

            // 
            // _FormAcsUserGroups_Toolbars_Dock_Area_Right
            // 
            this._FormAcsUserGroups_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(534, 23);
            this._FormAcsUserGroups_Toolbars_Dock_Area_Right.Name = "_FormAcsUserGroups_Toolbars_Dock_Area_Right";
            this._FormAcsUserGroups_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 345);
            this._FormAcsUserGroups_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _FormAcsUserGroups_Toolbars_Dock_Area_Top
            // 
            this._FormAcsUserGroups_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormAcsUserGroups_Toolbars_Dock_Area_Top.Name = "_FormAcsUserGroups_Toolbars_Dock_Area_Top";
            this._FormAcsUserGroups_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(534, 23);
            this._FormAcsUserGroups_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _FormAcsUserGroups_Toolbars_Dock_Area_Bottom
            // 
            this._FormAcsUserGroups_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormAcsUserGroups_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 368);
            this._FormAcsUserGroups_Toolbars_Dock_Area_Bottom.Name = "_FormAcsUserGroups_Toolbars_Dock_Area_Bottom";
            this._FormAcsUserGroups_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(534, 0);
            this._FormAcsUserGroups_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // ksPanel1
            // 
            this.ksPanel1.Controls.Add(this.label2);
            this.ksPanel1.Controls.Add(this.uteSearch);
            this.ksPanel1.Controls.Add(this.label1);
            this.ksPanel1.Controls.Add(this.uteObject);
            this.ksPanel1.Controls.Add(this.utreeUsers);
            this.ksPanel1.Controls.Add(this.btnClose);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 23);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(534, 345);
            this.ksPanel1.TabIndex = 10;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.Location = new System.Drawing.Point(12, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 13);
            this.label2.TabIndex = 17;
            this.label2.Text = "Поиск:";
            // 
            // uteSearch
            // 
            this.uteSearch.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right));
            this.uteSearch.Location = new System.Drawing.Point(66, 39);
            this.uteSearch.Name = "uteSearch";
            this.uteSearch.Size = new System.Drawing.Size(461, 21);
            this.uteSearch.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "Объект:";
            // 
            // uteObject
            // 
            this.uteObject.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right));
            this.uteObject.Location = new System.Drawing.Point(66, 12);
            this.uteObject.Name = "uteObject";
            this.uteObject.ReadOnly = true;
            this.uteObject.Size = new System.Drawing.Size(461, 21);
            this.uteObject.TabIndex = 14;
            // 
            // utreeUsers
            // 
            this.utreeUsers.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom)
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.utreeUsers.Location = new System.Drawing.Point(8, 72);
            this.utreeUsers.Name = "utreeUsers";
            this.utreeUsers.Size = new System.Drawing.Size(519, 232);
            this.utreeUsers.TabIndex = 2;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnClose.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(452, 310);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Закрыть";
            // 
            // FormAccessUserGroups
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Size = new System.Drawing.Size(534, 368);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._FormAcsUserGroups_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormAcsUserGroups_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormAcsUserGroups_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FormAcsUserGroups_Toolbars_Dock_Area_Bottom);
            this.MinimumSize = new System.Drawing.Size(300, 300);
            this.Name = "FormAccessUserGroups";
            this.Text = "Список пользователей и групп";
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uteSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteObject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utreeUsers)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

    }
}
