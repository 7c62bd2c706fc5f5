/*
 * Asks for a portal address, login and password. The address and login are prefilled from the
 * constructor's arguments, and the password starts empty. OK and Cancel only set DialogResult, so
 * the three properties return the typed values whatever the result; the caller must check it.
 */
using System;
using System.ComponentModel;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Controls;

namespace Allabex.Core.MonoViews.Forms
{
    /// <summary>
    /// Dialog for the address of the vendor portal and the user's login and password on it, asked
    /// before the portal is opened for activation.
    /// </summary>
    public class FormPortalAddress : BaseForm
    {
        private IContainer components = null;
        private KSPanel ksPanel1;
        private MonoTextEditor uteAddress;
        private MonoTextEditor uteLogin;
        private MonoTextEditor utePassword;
        private MonoLabel lblAddress;
        private MonoLabel lblLogin;
        private MonoLabel lblPassword;
        private MonoButton btnOK;
        private MonoButton btnCancel;

        public FormPortalAddress(string portalAddress, string portalLogin)
        {
            InitializeComponent();
            uteAddress.Text = portalAddress;
            uteLogin.Text = portalLogin;
        }

        public string PortalAddress
        {
            get { return uteAddress.Text; }
        }

        public string PortalLogin
        {
            get { return uteLogin.Text; }
        }

        /// <summary>
        /// Returns the text as typed; the '*' PasswordChar masks it on screen only.
        /// </summary>
        public string PortalPassword
        {
            get { return utePassword.Text; }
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
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.uteAddress = new MonoTextEditor();
            this.uteLogin = new MonoTextEditor();
            this.utePassword = new MonoTextEditor();
            this.lblAddress = new MonoLabel();
            this.lblLogin = new MonoLabel();
            this.lblPassword = new MonoLabel();
            this.btnOK = new MonoButton();
            this.btnCancel = new MonoButton();
            this.ksPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.lblAddress);
            this.ksPanel1.Controls.Add(this.uteAddress);
            this.ksPanel1.Controls.Add(this.lblLogin);
            this.ksPanel1.Controls.Add(this.uteLogin);
            this.ksPanel1.Controls.Add(this.lblPassword);
            this.ksPanel1.Controls.Add(this.utePassword);
            this.ksPanel1.Controls.Add(this.btnOK);
            this.ksPanel1.Controls.Add(this.btnCancel);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(400, 150);
            // 
            // lblAddress / uteAddress
            // 
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new System.Drawing.Point(13, 20);
            this.lblAddress.Text = "Адрес портала:";
            this.uteAddress.Location = new System.Drawing.Point(128, 16);
            this.uteAddress.Size = new System.Drawing.Size(260, 21);
            this.uteAddress.TabIndex = 0;
            // 
            // lblLogin / uteLogin
            // 
            this.lblLogin.AutoSize = true;
            this.lblLogin.Location = new System.Drawing.Point(13, 47);
            this.lblLogin.Text = "Логин:";
            this.uteLogin.Location = new System.Drawing.Point(128, 43);
            this.uteLogin.Size = new System.Drawing.Size(260, 21);
            this.uteLogin.TabIndex = 1;
            // 
            // lblPassword / utePassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(13, 74);
            this.lblPassword.Text = "Пароль:";
            this.utePassword.Location = new System.Drawing.Point(128, 70);
            this.utePassword.Size = new System.Drawing.Size(260, 21);
            this.utePassword.PasswordChar = '*';
            this.utePassword.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = (MonoAnchorStyles.Bottom | MonoAnchorStyles.Right);
            this.btnOK.DialogResult = MonoDialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(232, 115);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "ОК";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = (MonoAnchorStyles.Bottom | MonoAnchorStyles.Right);
            this.btnCancel.DialogResult = MonoDialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(313, 115);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Отмена";
            // 
            // FormPortalAddress
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.Size = new System.Drawing.Size(400, 150);
            this.Controls.Add(this.ksPanel1);
            this.FormBorderStyle = MonoFormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FormPortalAddress";
            this.StartPosition = MonoFormStartPosition.CenterParent;
            this.Text = "Портал активации";
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
