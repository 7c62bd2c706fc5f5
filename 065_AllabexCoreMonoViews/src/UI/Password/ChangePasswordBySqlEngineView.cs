/*
 * A modal dialog where the user types a new password twice. OK is enabled only while both fields
 * match and are not empty. When OK is pressed and PasswordChanging has a subscriber, the fields
 * are locked, progress is shown and the event carries the new password. The caller then ends the
 * wait with OnSuccess, which closes the dialog with OK, or with Abort, which unlocks the fields
 * and checks them again. ShowView draws the state, shows the dialog, disposes it and then raises a
 * closed event with OutcomeInfo.
 */
using System;
using System.ComponentModel;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.MonoViews.UI.Password
{
    /// <summary>Форма смены пароля</summary>
    public class ChangePasswordBySqlEngineView : Abstract.FormView, IChangePasswordBySqlEngineView
    {
        public event EventHandler<PasswordChangingEventArgs> PasswordChanging;

        private ILoginView m_loginView;

        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor utePasswordNew2;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor utePasswordNew;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel3;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel2;
        private Allabex.Core.MonoControls.Misc.MonoButton btnCancel;
        private Allabex.Core.MonoControls.Misc.MonoButton btnOK;
        private Allabex.Core.MonoControls.MonoPictureBox picProgress;
        private Allabex.Core.MonoControls.MonoLabel txtProgress;
        private System.ComponentModel.IContainer components = null;

        public ILoginView LoginView
        {
            get
            {
                return m_loginView;
            }
            set
            {
                m_loginView = value;
            }
        }

        public ChangePasswordBySqlEngineView()
        {
            this.InitializeComponent();
        }

        public override void ShowView(IViewState viewState)
        {
		    Draw(viewState);
			var changePasswordViewState = viewState as ChangePasswordViewState;
			ShowDialog();

			// The form is disposed as soon as the modal dialog returns. This is why OnSuccess and
			// Abort check Disposing and IsDisposed before touching controls.
			Dispose();
			FireViewEvent(new ClosedViewEventArgs(OutcomeInfo));
        }

        public void OnSuccess(string newPassword)
        {
            if (!Disposing && !IsDisposed)
            {
                DialogResult = MonoDialogResult.OK;
                Close();
            }
        }

        public void Abort()
        {
            if (!Disposing && !IsDisposed)
            {
                utePasswordNew.Enabled = true;
                utePasswordNew2.Enabled = true;
                // OK is turned off first. CheckPassw then turns it back on only if the fields
                // still match and are not empty.
                btnOK.Enabled = false;
                picProgress.Visible = false;
                txtProgress.Visible = false;
                CheckPassw();
            }
        }

        private void ChangePasswordView_Load(object sender, System.EventArgs e)
        {
            // Load calls Abort, so the dialog opens unlocked, with progress hidden and OK disabled
            // until both fields hold the same text.
            Abort();
        }

        private void utePasswordNew_TextChanged(object sender, System.EventArgs e)
        {
            CheckPassw();
        }

        private void utePasswordNew2_TextChanged(object sender, System.EventArgs e)
        {
            CheckPassw();
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            OKClick();
        }

        private void OKClick()
        {
            // CheckPassw normally keeps OK disabled when the fields differ, but OKClick checks the
            // match again and shows an error instead of going on.
            if (utePasswordNew.Text != utePasswordNew2.Text)
            {
                ErrorHelper.ShowError("Введенные пароли не совпадают. Введите в оба поля пароль для данного пользователя.");
                return;
            }
                        
            if (Allabex.Core.Utils.Utils.IsNullOrEmpty(utePasswordNew.Text))
            {
                ErrorHelper.ShowError("Пароль не может быть пустым");
            }

            // With a subscriber, the form stays open with the fields and OK locked and progress
            // shown, until OnSuccess or Abort is called. Without one, it closes with OK at once.
            // The lock comes before the event, so an Abort from inside the handler is not undone.
            if (PasswordChanging != null)
            {
                utePasswordNew.Enabled = false;
                utePasswordNew2.Enabled = false;
                btnOK.Enabled = false;
                picProgress.Visible = true;
                txtProgress.Visible = true;

                PasswordChanging(this, new PasswordChangingEventArgs(true, utePasswordNew.Text));
            }
            else
            {
                DialogResult = MonoDialogResult.OK;
                Close();
            }
        }

        private void CheckPassw()
        {
            // Example: "abc" and "abc" enable OK. "abc" and "ab" disable it, and so do two empty
            // fields.
            if (utePasswordNew.Text != utePasswordNew2.Text)
                btnOK.Enabled = false;
            else if (Allabex.Core.Utils.Utils.IsNullOrEmpty(utePasswordNew.Text))
                btnOK.Enabled = false;
            else btnOK.Enabled = true;
        }

        private void ChangePasswordView_KeyDown(object sender, MonoKeyEventArgs e)
        {
            // Enter goes through OKClick only while OK is enabled, so the keyboard follows the
            // same rule as the button.
            if (e.KeyCode == MonoKeys.Return && btnOK.Enabled)
                OKClick();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the TextChanged events of both fields to the checks, OK's click to OKClick, and
        /// the form's KeyDown and Load events. btnCancel is the CancelButton and has a Cancel
        /// dialog result.
        /// </summary>
        private void InitializeComponent()
        {
			this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
			this.txtProgress = new Allabex.Core.MonoControls.MonoLabel();
			this.picProgress = new Allabex.Core.MonoControls.MonoPictureBox();
			this.utePasswordNew2 = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
			this.utePasswordNew = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
			this.ultraLabel3 = new Allabex.Core.MonoControls.MonoLabel();
			this.ultraLabel2 = new Allabex.Core.MonoControls.MonoLabel();
			this.btnCancel = new Allabex.Core.MonoControls.Misc.MonoButton();
			this.btnOK = new Allabex.Core.MonoControls.Misc.MonoButton();
			// 
			// ksPanel1
			// 
			this.ksPanel1.AutoScroll = false;
			this.ksPanel1.Controls.Add(this.txtProgress);
			this.ksPanel1.Controls.Add(this.picProgress);
			this.ksPanel1.Controls.Add(this.utePasswordNew2);
			this.ksPanel1.Controls.Add(this.utePasswordNew);
			this.ksPanel1.Controls.Add(this.ultraLabel3);
			this.ksPanel1.Controls.Add(this.ultraLabel2);
			this.ksPanel1.Controls.Add(this.btnCancel);
			this.ksPanel1.Controls.Add(this.btnOK);
			this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
			this.ksPanel1.Location = new System.Drawing.Point(0, 0);
			this.ksPanel1.Name = "ksPanel1";
			this.ksPanel1.Size = new System.Drawing.Size(366, 109);
			this.ksPanel1.TabIndex = 1;
			// 
			// txtProgress
			// 
			this.txtProgress.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
			this.txtProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.txtProgress.Location = new System.Drawing.Point(39, 78);
			this.txtProgress.Name = "txtProgress";
			this.txtProgress.Size = new System.Drawing.Size(153, 13);
			this.txtProgress.TabIndex = 54;
			this.txtProgress.Text = "сохранение пароля...";
			// 
			// picProgress
			// 
			this.picProgress.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
			this.picProgress.Location = new System.Drawing.Point(13, 77);
			this.picProgress.Name = "picProgress";
			this.picProgress.Size = new System.Drawing.Size(20, 20);
			this.picProgress.TabIndex = 53;
			this.picProgress.TabStop = false;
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
			this.btnCancel.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
			this.btnCancel.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(279, 74);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Отмена";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(198, 74);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "ОК";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// ChangePasswordBySqlEngineView
			// 
			this.CancelButton = this.btnCancel;
			this.Caption = "Необходимо сменить пароль";
			this.Controls.Add(this.ksPanel1);
			this.FormBorderStyle = Allabex.Core.MonoControls.MonoFormBorderStyle.FixedDialog;
			this.Name = "ChangePasswordBySqlEngineView";
			this.Text = "Необходимо сменить пароль";
			this.KeyDown += new Allabex.Core.MonoControls.MonoKeyEventHandler(this.ChangePasswordView_KeyDown);
			this.Load += new System.EventHandler(this.ChangePasswordView_Load);

        }
    }
}
