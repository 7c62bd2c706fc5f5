/*
 * Lays out a dialog with read-only Object and User/Group fields above a tree, plus OK, Cancel and
 * Apply buttons. The public properties expose the two fields, the tree and the OK and Apply
 * buttons so other code can fill and handle them. OK and Cancel close the form through their
 * dialog results.
 */
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoViews.Controls;

namespace Allabex.Core.MonoViews.Forms
{
	/// <summary>
	/// Назначение прав доступа к панели инструментов
	/// </summary>
    public class FormAccessToolbar : BaseForm
    {
        private KSPanel ksPanel1;
        private MonoLabel label2;
        private MonoTextEditor uteUser;
        private MonoTree ultraObjTree;
        private MonoLabel label1;
        private MonoTextEditor uteObject;
        private MonoButton btnApply;
        private MonoButton btnCancel;
        private MonoButton btnOk;
        private System.ComponentModel.IContainer components = null;
        public FormAccessToolbar()
        {
            InitializeComponent();
            Initialize();
        }
        public MonoTextEditor UteObject { get { return uteObject; } }
        public MonoTextEditor UteUser { get { return uteUser; } }
        public MonoTree UltraObjTree { get { return ultraObjTree; } }
        /// <summary>
        /// Apply has no DialogResult, so clicking it leaves the form open, and this form wires no
        /// Click handler to it.
        /// </summary>
        public MonoButton BtnApply { get { return btnApply; } }
        public MonoButton BtnOk { get { return btnOk; } }
        protected override void Dispose(bool disposing)
        { if (disposing && (components != null)) components.Dispose(); base.Dispose(disposing); }

        private void InitializeComponent()
        {
            ksPanel1 = new KSPanel();
            label2 = new MonoLabel();
            uteUser = new MonoTextEditor();
            ultraObjTree = new MonoTree();
            label1 = new MonoLabel();
            uteObject = new MonoTextEditor();
            btnApply = new MonoButton();
            btnCancel = new MonoButton();
            btnOk = new MonoButton();
            ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)uteUser).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraObjTree).BeginInit();
            ((System.ComponentModel.ISupportInitialize)uteObject).BeginInit();
            SuspendLayout();
            // 
            // ksPanel1
            // 
            ksPanel1.AutoScroll = false;
            ksPanel1.Controls.Add(label2);
            ksPanel1.Controls.Add(uteUser);
            ksPanel1.Controls.Add(ultraObjTree);
            ksPanel1.Controls.Add(label1);
            ksPanel1.Controls.Add(uteObject);
            ksPanel1.Controls.Add(btnApply);
            ksPanel1.Controls.Add(btnCancel);
            ksPanel1.Controls.Add(btnOk);
            ksPanel1.Dock = MonoDockStyle.Fill;
            ksPanel1.Location = new System.Drawing.Point(0, 0);
            ksPanel1.Name = "ksPanel1";
            ksPanel1.Size = new System.Drawing.Size(501, 368);
            ksPanel1.TabIndex = 0;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.BackColor = System.Drawing.Color.Transparent;
            label2.Location = new System.Drawing.Point(10, 44);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(123, 13);
            label2.TabIndex = 30;
            label2.Text = "Пользователь/Группа:";
            // 
            // uteUser
            // 
            uteUser.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            uteUser.Location = new System.Drawing.Point(135, 40);
            uteUser.Name = "uteUser";
            uteUser.ReadOnly = true;
            uteUser.Size = new System.Drawing.Size(358, 21);
            uteUser.TabIndex = 29;
            // 
            // ultraObjTree
            // 
            ultraObjTree.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            ultraObjTree.Location = new System.Drawing.Point(8, 72);
            ultraObjTree.Name = "ultraObjTree";
            ultraObjTree.Size = new System.Drawing.Size(485, 253);
            ultraObjTree.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.Transparent;
            label1.Location = new System.Drawing.Point(81, 19);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(48, 13);
            label1.TabIndex = 27;
            label1.Text = "Объект:";
            // 
            // uteObject
            // 
            uteObject.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            uteObject.Location = new System.Drawing.Point(135, 15);
            uteObject.Name = "uteObject";
            uteObject.ReadOnly = true;
            uteObject.Size = new System.Drawing.Size(358, 21);
            uteObject.TabIndex = 26;
            // 
            // btnApply
            // 
            btnApply.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            btnApply.Location = new System.Drawing.Point(418, 331);
            btnApply.Name = "btnApply";
            btnApply.Size = new System.Drawing.Size(75, 23);
            btnApply.TabIndex = 4;
            btnApply.Text = "Применить";
            // 
            // btnCancel
            // 
            btnCancel.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            btnCancel.DialogResult = MonoDialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(337, 331);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Отмена";
            // 
            // btnOk
            // 
            btnOk.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            btnOk.DialogResult = MonoDialogResult.OK;
            btnOk.Location = new System.Drawing.Point(256, 331);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(75, 23);
            btnOk.TabIndex = 2;
            btnOk.Text = "ОК";
            // 
            // FormAccessToolbar
            // 
            AcceptButton = btnOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Size = new System.Drawing.Size(501, 368);
            Controls.Add(ksPanel1);
            MinimumSize = new System.Drawing.Size(300, 300);
            Name = "FormAccessToolbar";
            Text = "Назначение прав доступа к панели инструментов";
            ksPanel1.ResumeLayout(false);
            ksPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)uteUser).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraObjTree).EndInit();
            ((System.ComponentModel.ISupportInitialize)uteObject).EndInit();
            ResumeLayout(false);
        }
    }
}
