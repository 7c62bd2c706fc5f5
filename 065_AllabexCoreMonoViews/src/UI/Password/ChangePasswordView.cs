/*
 * Shows a modal dialog where the user types a new password twice, with OK enabled only when both
 * entries match and reach a minimum length. Draw stores whether it was called from login and the
 * minimum length, then shows the dialog over the login view or the main form and disposes it once
 * closed. Load and every text change run CheckPassw to keep the OK button and length hint current.
 * OK, by button or Enter, raises PasswordChanging and locks the form with progress shown, and the
 * subscriber ends that state through OnSuccess or Abort. Draw returns true unless the dialog was
 * cancelled.
 */
using Allabex.Core.DomainControllers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.UI.Abstract;
using System;
using MonoGtkEditors = Allabex.Core.MonoControls.MonoGtkEditors;

namespace Allabex.Core.MonoViews.UI.Password
{
    /// <summary>
    /// Mono представление смены паролая
    /// </summary>
    public class ChangePasswordView : FormView, IChangePasswordView
    {
        #region Поля
        /// <summary>
        /// Компонент
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Минимальная длина
        /// </summary>
        private Int32 m_minLength;
        /// <summary>
        /// Представление входа
        /// </summary>
        private ILoginView _loginView;
        /// <summary>
        /// смена вызвана из логина
        /// </summary>
        private bool m_onLogin;

        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        public ChangePasswordView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Событие смены пароля
        /// </summary>
        public event EventHandler<PasswordChangingEventArgs> PasswordChanging;

        /// <summary>
        /// Представление входа
        /// </summary>
        public ILoginView LoginView
        {
            set { _loginView = value; }
            get { return _loginView; }
        }

        /// <summary>
        /// Window closed
        /// </summary>
        public bool IsClosed
        {
            // True once the form is hidden, disposing or disposed, so a caller can tell whether
            // the dialog is still showing.
            get { return (!Visible || Disposing || IsDisposed); }
        }

        /// <summary>
        /// Отрисовка
        /// </summary>
        /// <param name="onLogin">Вызов из логина</param>
        /// <param name="minLength">Минимальная длина</param>
        public bool Draw(bool onLogin, Int32 minLength, string message)
        {
            Text = SmartApplication.Instance.ApplicationName;

            // A null or empty message keeps the designer's default title text.
            if (!string.IsNullOrEmpty(message))
            {
                lblTitle.Text = message;
            }

            // These must be set before ShowDialog, because Load runs Abort and CheckPassw, which
            // read m_minLength for the OK state and hint.
            m_onLogin = onLogin;
            m_minLength = minLength;

            // The as cast yields null when LoginView is unset or not a MonoForm, and then the main
            // form is the owner.
            MonoDialogResult res = ShowDialog(LoginView as MonoForm ?? CommonUI.MainForm);

            // The view is disposed right after the dialog returns, so IsClosed is true from then
            // on and the instance is not shown again.
            Dispose();
            return res != MonoDialogResult.Cancel;
        }

        /// <summary>
        /// Вызывается после успешной смены пароля
        /// </summary>
        public void OnSuccess()
        {
            // Closing with OK makes Draw return true.
            DialogResult = MonoDialogResult.OK;
            Close();
        }

        /// <summary>
        /// Вызывается после ошибки смены пароля
        /// </summary>
        public void Abort()
        {
            // OK is disabled first and then re-evaluated by CheckPassw from the current entries,
            // so the form returns to its editable state.
            utePasswordNew.Enabled = true;
            utePasswordNew2.Enabled = true;
            btnOK.Enabled = false;
            picProgress.Visible = false;
            txtProgress.Visible = false;
            
            CheckPassw();
        }

        /// <summary>
        /// Событие загрузки формы
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы</param>
        private void ChangePasswordView_Load(Object sender, EventArgs e)
        {
            // Abort doubles as the initial setup: progress hidden, editors enabled, OK state and
            // hint computed from the values Draw stored.
            Abort();
        }

        /// <summary>
        /// Событие изменения текста нового пароля
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы</param>
        private void utePasswordNew_TextChanged(Object sender, EventArgs e)
        {
            CheckPassw();
        }

        /// <summary>
        /// Событие изменения текста проверки нового пароля
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы</param>
        private void utePasswordNew2_TextChanged(Object sender, EventArgs e)
        {
            CheckPassw();
        }

        /// <summary>
        /// Событие нажатия кнопки ОК
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы</param>
        private void btnOK_Click(Object sender, EventArgs e)
        {
            OKClick();
        }

        /// <summary>
        /// Событие нажатия клавиши
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы</param>
        private void ChangePasswordView_KeyDown(Object sender, MonoKeyEventArgs e)
        {
            // Enter acts only when OK is enabled, so it follows the same gate as the button.
            if (e.KeyCode == MonoKeys.Enter && btnOK.Enabled)
            {
                OKClick();
            }
        }

        /// <summary>
        /// Событие нажатия OK
        /// </summary>
        private void OKClick()
        {
            // A mismatch shows an error and leaves the dialog open with nothing else done.
            if (utePasswordNew.Text != utePasswordNew2.Text)
            {
                ErrorHelper.ShowError("Введенные пароли не совпадают. Введите в оба поля пароль для данного пользователя.");
            }
            else
            {
                if (utePasswordNew.Text.Length < m_minLength)
                {
                    ErrorHelper.ShowError("Число символов в пароле не должно быть меньше " + m_minLength);
                }

                // With a subscriber, the dialog stays open and locked with progress shown until
                // the handler calls OnSuccess or Abort. Without a subscriber it closes with OK at
                // once. The lock comes before the event, so an Abort from inside the handler is
                // not undone.
                if (PasswordChanging != null)
                {
                    utePasswordNew.Enabled = false;
                    utePasswordNew2.Enabled = false;
                    btnOK.Enabled = false;
                    picProgress.Visible = true;
                    txtProgress.Visible = true;
                    // The handler receives the login flag and the new password text, and it is
                    // expected to call OnSuccess or Abort.
                    PasswordChanging(this, new PasswordChangingEventArgs(m_onLogin, utePasswordNew.Text));
                }
                else
                {
                    DialogResult = MonoDialogResult.OK;
                    Close();
                }

            }
        }

        /// <summary>
        /// Проверка пароля
        /// </summary>
        private void CheckPassw()
        {
            // The hint is refreshed on every check, so it reflects the m_minLength that Draw set
            // rather than the designer text.
            lbMinLength.Text = "(минимум " + Core.Utils.Utils.GetNumber("символ", m_minLength) + ")";

            // With a minimum of 6, "abc123" in both fields enables OK, "abc12" in both disables
            // it, and "abc123" with "abc124" disables it; with a minimum of 0, two empty fields
            // enable it.
            if (utePasswordNew.Text != utePasswordNew2.Text)
            {
                btnOK.Enabled = false;
            }
            else if (utePasswordNew.Text.Length < m_minLength)
            {
                btnOK.Enabled = false;
            }
            else
                btnOK.Enabled = true;
        }

        /// <summary>
        /// Освобождение используемых ресурсов.
        /// </summary>
        /// <param name="disposing">
        /// true если управляемый ресурс должен быть удален; иначе false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit dispose, before the base form
            // releases its own resources.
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
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.txtProgress = new Allabex.Core.MonoControls.MonoLabel();
            this.picProgress = new Allabex.Core.MonoControls.MonoPictureBox();
            this.lbMinLength = new Allabex.Core.MonoControls.MonoLabel();
            this.utePasswordNew2 = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.utePasswordNew = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.ultraLabel3 = new Allabex.Core.MonoControls.MonoLabel();
            this.ultraLabel2 = new Allabex.Core.MonoControls.MonoLabel();
            this.btnCancel = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnOK = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.lblTitle = new Allabex.Core.MonoControls.MonoLabel();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.lblTitle);
            this.ksPanel1.Controls.Add(this.txtProgress);
            this.ksPanel1.Controls.Add(this.picProgress);
            this.ksPanel1.Controls.Add(this.lbMinLength);
            this.ksPanel1.Controls.Add(this.utePasswordNew2);
            this.ksPanel1.Controls.Add(this.utePasswordNew);
            this.ksPanel1.Controls.Add(this.ultraLabel3);
            this.ksPanel1.Controls.Add(this.ultraLabel2);
            this.ksPanel1.Controls.Add(this.btnCancel);
            this.ksPanel1.Controls.Add(this.btnOK);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(366, 141);
            this.ksPanel1.TabIndex = 1;
            // 
            // txtProgress
            // 
            this.txtProgress.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left;
            this.txtProgress.BackColor = System.Drawing.Color.Transparent;
            this.txtProgress.ForeColor = System.Drawing.SystemColors.GrayText;
            this.txtProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.txtProgress.Location = new System.Drawing.Point(39, 118);
            this.txtProgress.Name = "txtProgress";
            this.txtProgress.Size = new System.Drawing.Size(153, 13);
            this.txtProgress.TabIndex = 54;
            this.txtProgress.Text = "сохранение пароля...";
            // 
            // picProgress
            // 
            this.picProgress.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left;
            this.picProgress.Location = new System.Drawing.Point(13, 114);
            this.picProgress.Name = "picProgress";
            this.picProgress.Size = new System.Drawing.Size(20, 20);
            this.picProgress.TabIndex = 53;
            this.picProgress.TabStop = false;
            // 
            // lbMinLength
            // 
            this.lbMinLength.BackColor = System.Drawing.Color.Transparent;
            this.lbMinLength.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lbMinLength.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbMinLength.Location = new System.Drawing.Point(128, 86);
            this.lbMinLength.Name = "lbMinLength";
            this.lbMinLength.Size = new System.Drawing.Size(226, 13);
            this.lbMinLength.TabIndex = 6;
            this.lbMinLength.Text = "(минимум 1 символ)";
            // 
            // utePasswordNew2
            // 
            this.utePasswordNew2.Location = new System.Drawing.Point(128, 63);
            this.utePasswordNew2.Name = "utePasswordNew2";
            this.utePasswordNew2.PasswordChar = '*';
            this.utePasswordNew2.Size = new System.Drawing.Size(226, 21);
            this.utePasswordNew2.TabIndex = 3;
            this.utePasswordNew2.TextChanged += new System.EventHandler(this.utePasswordNew2_TextChanged);
            // 
            // utePasswordNew
            // 
            this.utePasswordNew.Location = new System.Drawing.Point(128, 36);
            this.utePasswordNew.Name = "utePasswordNew";
            this.utePasswordNew.PasswordChar = '*';
            this.utePasswordNew.Size = new System.Drawing.Size(226, 21);
            this.utePasswordNew.TabIndex = 2;
            this.utePasswordNew.TextChanged += new System.EventHandler(this.utePasswordNew_TextChanged);
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel3.AutoSize = true;
            this.ultraLabel3.Location = new System.Drawing.Point(13, 67);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(92, 14);
            this.ultraLabel3.TabIndex = 5;
            this.ultraLabel3.Text = "Подтверждение:";
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel2.AutoSize = true;
            this.ultraLabel2.Location = new System.Drawing.Point(13, 40);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(83, 14);
            this.ultraLabel2.TabIndex = 4;
            this.ultraLabel2.Text = "Новый пароль:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.btnCancel.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(279, 111);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Отмена";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.btnOK.Location = new System.Drawing.Point(198, 111);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "ОК";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Location = new System.Drawing.Point(12, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(342, 14);
            this.lblTitle.TabIndex = 55;
            this.lblTitle.Text = "Укажите новый пароль для входа в комплекс";
            // 
            // ChangePasswordView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Caption = "Смена пароля";
            this.Size = new System.Drawing.Size(366, 141);
            this.Controls.Add(this.ksPanel1);
            this.FormBorderStyle = Allabex.Core.MonoControls.MonoFormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePasswordView";
            this.StartPosition = Allabex.Core.MonoControls.MonoFormStartPosition.CenterParent;
            this.Text = "Смена пароля";
            this.Load += new System.EventHandler(this.ChangePasswordView_Load);
            this.KeyDown += new Allabex.Core.MonoControls.MonoKeyEventHandler(this.ChangePasswordView_KeyDown);

		}
		#endregion

        KSPanel ksPanel1;
        MonoLabel lblTitle;
        private MonoLabel lbMinLength;
        private MonoGtkEditors.MonoTextEditor utePasswordNew2;
        private MonoGtkEditors.MonoTextEditor utePasswordNew;
        private MonoLabel ultraLabel3;
        private MonoLabel ultraLabel2;
        private MonoButton btnCancel;
        private MonoButton btnOK;
        /// <summary>
        /// These two controls are visible only while a PasswordChanging handler is in progress,
        /// between OKClick and the next Abort.
        /// </summary>
        MonoPictureBox picProgress;
        MonoLabel txtProgress;
    }
}
