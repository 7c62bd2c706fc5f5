/*
 * A modal dialog that asks for a new password twice and enables OK only when both entries match
 * and the first is at least MinLength characters long. CheckPassw recomputes that state and the
 * minimum-length hint on load and whenever either field changes. OKClick repeats both checks and
 * then raises CallHandler with an UPDATE event carrying the password, leaving the subscriber to
 * call CloseOK. With no subscriber, it closes the dialog with an OK result itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;

namespace Allabex.Core.MonoViews.Forms
{
    public class FormChangePassword : BaseForm
    {
        private IContainer components = null;
        private KSPanel ksPanel1;
        private MonoButton btnOK;
        private MonoTextEditor utePasswordNew2;
        private MonoTextEditor utePasswordNew;
        private MonoLabel ultraLabel3;
        private MonoLabel ultraLabel2;
        private MonoButton btnCancel;
        private MonoLabel lbMinLength;

        public event ViewEH CallHandler;

        public String NewPassword
        {
            get { return utePasswordNew.Text; }
        }

        private int m_minLength;
        /// <summary>
        /// Set this before the form loads, because the Load handler builds the hint label from it.
        /// The default 0 accepts any matching pair, including two empty fields.
        /// </summary>
        public Int32 MinLength
        {
            get
            {
                return this.m_minLength;
            }
            set
            {
                m_minLength = value;
            }
        }

        public FormChangePassword()
        {
            InitializeComponent();
        }

        private void FormChangePassword_Load(object sender, EventArgs e)
        {
            CheckPassw();
        }

        public void CloseOK()
        {
            DialogResult = MonoDialogResult.OK;
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            OKClick();
        }

        /// <summary>
        /// Return submits only while OK is enabled, so the keyboard path obeys the same checks as
        /// the button.
        /// </summary>
        private void FormChangePassword_KeyDown(object sender, MonoKeyEventArgs e)
        {
            if (e.KeyCode == MonoKeys.Return && btnOK.Enabled)
            {
                OKClick();
            }
        }

        /// <summary>
        /// The checks are repeated here instead of relying on the button state alone; with
        /// MinLength 6, two matching 5-character entries show the length error and return without
        /// raising CallHandler.
        /// </summary>
        private void OKClick()
        {
            if (utePasswordNew.Text != utePasswordNew2.Text)
            {
                ErrorHelper.ShowError("Введенные пароли не совпадают. Введите в оба поля пароль для данного пользователя.");
                return;
            }
            if (utePasswordNew.Text.Length < MinLength)
            {
                ErrorHelper.ShowError("Число символов в пароле не должно быть меньше " + MinLength);
                return;
            }
            if (CallHandler != null) 
              CallHandler(this, new ViewEventArgs2(@"UPDATE", new Object[] { NewPassword }));
            else
                CloseOK();
        }

        private void utePasswordNew_TextChanged(object sender, EventArgs e)
        {
            CheckPassw();
        }

        private void utePasswordNew2_TextChanged(object sender, EventArgs e)
        {
            CheckPassw();
        }

        private void CheckPassw()
        {
            this.lbMinLength.Text = "(минимум " + Allabex.Core.Utils.Utils.GetNumber("символ", this.MinLength) + ")";
            if (utePasswordNew.Text != utePasswordNew2.Text)
                btnOK.Enabled = false;
            else if (utePasswordNew.Text.Length < MinLength)
                btnOK.Enabled = false;
            else
                btnOK.Enabled = true;
        }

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
            Allabex.Core.MonoControls.MonoAppearance monoAppearance1 = new Allabex.Core.MonoControls.MonoAppearance();
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.lbMinLength = new MonoLabel();
            this.utePasswordNew2 = new MonoTextEditor();
            this.utePasswordNew = new MonoTextEditor();
            this.ultraLabel3 = new MonoLabel();
            this.ultraLabel2 = new MonoLabel();
            this.btnCancel = new MonoButton();
            this.btnOK = new MonoButton();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utePasswordNew2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.utePasswordNew)).BeginInit();
            this.SuspendLayout();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.lbMinLength);
            this.ksPanel1.Controls.Add(this.utePasswordNew2);
            this.ksPanel1.Controls.Add(this.utePasswordNew);
            this.ksPanel1.Controls.Add(this.ultraLabel3);
            this.ksPanel1.Controls.Add(this.ultraLabel2);
            this.ksPanel1.Controls.Add(this.btnCancel);
            this.ksPanel1.Controls.Add(this.btnOK);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(366, 126);
            this.ksPanel1.TabIndex = 0;
            // 
            // lbMinLength
            // 
            monoAppearance1.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lbMinLength.Appearance = monoAppearance1;
            this.lbMinLength.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbMinLength.Location = new System.Drawing.Point(128, 66);
            this.lbMinLength.Name = "lbMinLength";
            this.lbMinLength.Size = new System.Drawing.Size(226, 13);
            this.lbMinLength.TabIndex = 6;
            this.lbMinLength.Text = "(минимум 1 символ)";
            // 
            // utePasswordNew2
            // 
            this.utePasswordNew2.Location = new System.Drawing.Point(128, 43);
            this.utePasswordNew2.PasswordChar = '*';
            this.utePasswordNew2.Name = "utePasswordNew2";
            this.utePasswordNew2.Size = new System.Drawing.Size(226, 21);
            this.utePasswordNew2.TabIndex = 3;
            this.utePasswordNew2.TextChanged += new System.EventHandler(this.utePasswordNew2_TextChanged);
            // 
            // utePasswordNew
            // 
            this.utePasswordNew.Location = new System.Drawing.Point(128, 16);
            this.utePasswordNew.PasswordChar = '*';
            this.utePasswordNew.Name = "utePasswordNew";
            this.utePasswordNew.Size = new System.Drawing.Size(226, 21);
            this.utePasswordNew.TabIndex = 2;
            this.utePasswordNew.TextChanged += new System.EventHandler(this.utePasswordNew_TextChanged);
            // 
            // ultraLabel3
            // 
           
            this.ultraLabel3.AutoSize = true;
            this.ultraLabel3.Location = new System.Drawing.Point(13, 47);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(92, 14);
            this.ultraLabel3.TabIndex = 5;
            this.ultraLabel3.Text = "Подтверждение:";
            // 
            // ultraLabel2
            // 
            
            this.ultraLabel2.AutoSize = true;
            this.ultraLabel2.Location = new System.Drawing.Point(13, 20);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(83, 14);
            this.ultraLabel2.TabIndex = 4;
            this.ultraLabel2.Text = "Новый пароль:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((MonoAnchorStyles)((MonoAnchorStyles.Bottom | MonoAnchorStyles.Right)));
            this.btnCancel.DialogResult = MonoDialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(279, 91);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Отмена";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((MonoAnchorStyles)((MonoAnchorStyles.Bottom | MonoAnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(198, 91);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "ОК";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FormChangePassword
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Size = new System.Drawing.Size(366, 126);
            this.Controls.Add(this.ksPanel1);
            this.FormBorderStyle = MonoFormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FormChangePassword";
            this.StartPosition = MonoFormStartPosition.CenterParent;
            this.Text = "Смена пароля";
            this.Load += new System.EventHandler(this.FormChangePassword_Load);
            this.KeyDown += new MonoKeyEventHandler(this.FormChangePassword_KeyDown);
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utePasswordNew2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utePasswordNew)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
