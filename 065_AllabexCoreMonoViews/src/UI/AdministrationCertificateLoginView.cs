/*
 * Modal dialog that asks for a login and a password, plus a repeated password when it is built
 * with accept set to true. The caller sets Login, Password and optionally Note before ShowDialog,
 * and Load copies them into the editors. The OK button, or Enter in the password editor, runs
 * OK(), which checks the input before returning the OK result. FormClosing copies the editor text
 * back into Login and Password on every close.
 */
using System.Drawing;

using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Utils;

namespace Allabex.Core.MonoViews.UI
{
    /// <summary>
	/// Login and password dialog for the server account.
	/// </summary>
	public class AdministrationCertificateLoginView : MonoForm
	{
		private string m_login;
		private string m_password;
		/// <summary>
		/// When true, the repeat-password row is shown, and OK() requires it to match the password.
		/// </summary>
		private bool m_accept;

		private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
		private Allabex.Core.MonoControls.Misc.MonoButton ubtnOK;
		private Allabex.Core.MonoControls.Misc.MonoButton ubtnCancel;
		private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor textBox2;
		private Allabex.Core.MonoControls.MonoLabel label2;
		private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor textBox1;
		private Allabex.Core.MonoControls.MonoLabel label1;
		private Allabex.Core.MonoControls.MonoLabel label3;
		private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor textBox3;
		private Allabex.Core.MonoControls.MonoLabel ksLabel21;

		public string Login
		{
			get { return m_login; }
			set { m_login = value; }
		}

		public string Password
		{
			get { return m_password; }
			set { m_password = value; }
		}

		/// <summary>
		/// Write-only, and it replaces the default note the constructor sets, so callers must set
		/// it after construction.
		/// </summary>
		public string Note
		{
			set
			{
				this.ksLabel21.Text = value;
			}
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public AdministrationCertificateLoginView(bool accept)
		{
			this.AutoScaleMode = MonoControls.AutoScaleMode.None;
			InitializeComponent();
			
			// Scaling and font changes run after InitializeComponent because they need the
			// controls to exist.
			FormUtils.ScaleForm(this);
			FormUtils.SetPlatformSpecificFont(this);

			m_accept = accept;
			this.ksLabel21.Text = "Укажите имя и пароль пользователя, под которым будет работать IIS";
		}

		private void AdministrationCertificateLoginView_Load(object sender, System.EventArgs e)
		{
			textBox1.Text = m_login;
			textBox2.Text = m_password;
			// Because the repeat field is prefilled with the same password, an unchanged stored
			// password passes the match check in accept mode.
			textBox3.Text = m_password;
			if (!m_accept)
			{
				this.label3.Visible = false;
				this.textBox3.Visible = false;
				this.textBox1.Location = new Point(this.textBox1.Location.X, this.textBox1.Location.Y);
				this.textBox2.Location = new Point(this.textBox2.Location.X, this.textBox2.Location.Y);
				this.textBox1.Size = new Size(this.textBox1.Size.Width, this.textBox1.Size.Height);
				this.textBox2.Size = new Size(this.textBox2.Size.Width, this.textBox2.Size.Height);
				// The form shrinks by the gap between the password row and the repeat row, which
				// is 68 − 42 = 26 pixels at design size.
				this.Size = new Size(this.Size.Width, this.Size.Height-(this.textBox3.Top-this.textBox2.Top));
			}

			// Removing the handler before adding it keeps a single subscription if Load runs more
			// than once.
			textBox2.KeyPress -= new MonoControls.MonoKeyPressEventHandler(textBox2_KeyPress);
			textBox2.KeyPress += new MonoControls.MonoKeyPressEventHandler(textBox2_KeyPress);

			// When a login is already known, focus moves straight to the password.
			if (!string.IsNullOrEmpty(m_login))
				textBox2.Focus();
		}

		private void textBox2_KeyPress(object sender, MonoKeyPressEventArgs e)
		{
			// Character 13 is the carriage return that Enter produces.
			if (e.KeyChar == (char)13)
			{
				OK();
			}
		}

		private void AdministrationCertificateLoginView_FormClosing(object sender, MonoFormClosingEventArgs e)
		{
			// This also runs on Cancel, so callers must check the dialog result before trusting
			// Login and Password.
			m_login = textBox1.Text;
			m_password = textBox2.Text;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            MonoAppearance monoAppearance1 = new MonoAppearance ();
			this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
			this.ksLabel21 = new Allabex.Core.MonoControls.MonoLabel ();
			this.label3 = new Allabex.Core.MonoControls.MonoLabel();
			this.textBox3 = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
			this.textBox2 = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
			this.label2 = new Allabex.Core.MonoControls.MonoLabel();
			this.textBox1 = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
			this.label1 = new Allabex.Core.MonoControls.MonoLabel();
			this.ubtnOK = new Allabex.Core.MonoControls.Misc.MonoButton();
			this.ubtnCancel = new Allabex.Core.MonoControls.Misc.MonoButton();
			this.ksPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ksPanel1
			// 
			this.ksPanel1.AutoScroll = false;
			this.ksPanel1.Controls.Add(this.ksLabel21);
			this.ksPanel1.Controls.Add(this.label3);
			this.ksPanel1.Controls.Add(this.textBox3);
			this.ksPanel1.Controls.Add(this.textBox2);
			this.ksPanel1.Controls.Add(this.label2);
			this.ksPanel1.Controls.Add(this.textBox1);
			this.ksPanel1.Controls.Add(this.label1);
			this.ksPanel1.Controls.Add(this.ubtnOK);
			this.ksPanel1.Controls.Add(this.ubtnCancel);
			this.ksPanel1.Dock = MonoControls.MonoDockStyle.Fill;
			this.ksPanel1.Location = new System.Drawing.Point(0, 0);
			this.ksPanel1.Name = "ksPanel1";
			this.ksPanel1.Size = new System.Drawing.Size(396, 190);
			this.ksPanel1.TabIndex = 0;
            // 
            // ksLabel21
            // 
            this.ksLabel21.Anchor = ((MonoControls.MonoAnchorStyles)((MonoControls.MonoAnchorStyles.Bottom | MonoControls.MonoAnchorStyles.Left | MonoControls.MonoAnchorStyles.Right)));
            monoAppearance1.ForeColor = System.Drawing.Color.Gray;
            this.ksLabel21.BackColor = System.Drawing.Color.Transparent;
            this.ksLabel21.Location = new System.Drawing.Point(15, 109);
            this.ksLabel21.Name = "ksLabel21";
            this.ksLabel21.Size = new System.Drawing.Size(369, 40);
            this.ksLabel21.TabIndex = 11;
            this.ksLabel21.Text = "Примечание:";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 71);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(103, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Повторите пароль:";
            // 
            // textBox3
            // 
            this.textBox3.Anchor = ((MonoControls.MonoAnchorStyles)((MonoControls.MonoAnchorStyles.Top | MonoControls.MonoAnchorStyles.Left | MonoControls.MonoAnchorStyles.Right)));
            this.textBox3.Location = new System.Drawing.Point(121, 68);
            this.textBox3.Name = "textBox3";
            this.textBox3.PasswordChar = '*';
            this.textBox3.Size = new System.Drawing.Size(263, 20);
            this.textBox3.TabIndex = 3;
            // 
            // textBox2
            // 
            this.textBox2.Anchor = ((MonoControls.MonoAnchorStyles)((MonoControls.MonoAnchorStyles.Top | MonoControls.MonoAnchorStyles.Left | MonoControls.MonoAnchorStyles.Right)));
            this.textBox2.Location = new System.Drawing.Point(121, 42);
            this.textBox2.Name = "textBox2";
            this.textBox2.PasswordChar = '*';
            this.textBox2.Size = new System.Drawing.Size(263, 20);
            this.textBox2.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Пароль:";
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((MonoControls.MonoAnchorStyles)((MonoControls.MonoAnchorStyles.Top | MonoControls.MonoAnchorStyles.Left | MonoControls.MonoAnchorStyles.Right)));
            this.textBox1.Location = new System.Drawing.Point(121, 16);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(263, 20);
            this.textBox1.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Логин:";
            // 
            // ubtnOK
            // 
            this.ubtnOK.Anchor = ((MonoControls.MonoAnchorStyles)((MonoControls.MonoAnchorStyles.Bottom | MonoControls.MonoAnchorStyles.Right)));
            this.ubtnOK.Location = new System.Drawing.Point(228, 155);
            this.ubtnOK.Name = "ubtnOK";
            this.ubtnOK.Size = new System.Drawing.Size(75, 23);
            this.ubtnOK.TabIndex = 4;
            this.ubtnOK.Text = "OK";
            this.ubtnOK.Click += new System.EventHandler(ubtnOK_Click);
            // 
            // ubtnCancel
            // 
            this.ubtnCancel.Anchor = ((MonoControls.MonoAnchorStyles)((MonoControls.MonoAnchorStyles.Bottom | MonoControls.MonoAnchorStyles.Right)));
            this.ubtnCancel.Location = new System.Drawing.Point(309, 155);
            this.ubtnCancel.Name = "ubtnCancel";
            this.ubtnCancel.Size = new System.Drawing.Size(75, 23);
            this.ubtnCancel.TabIndex = 5;
            this.ubtnCancel.Text = "Отмена";
            this.ubtnCancel.Click += new System.EventHandler(ubtnCancel_Click);
            // 
            // AdministrationCertificateLoginView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = MonoControls.AutoScaleMode.Font;
            this.Size = new System.Drawing.Size(396, 190);
            this.Controls.Add(this.ksPanel1);
            this.FormBorderStyle = MonoControls.MonoFormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdministrationCertificateLoginView";
            this.StartPosition = MonoControls.MonoFormStartPosition.CenterScreen;
            this.Text = "Смена логина и пароля";
            this.Load += new System.EventHandler(this.AdministrationCertificateLoginView_Load);
            this.FormClosing += new MonoControls.MonoForm.FormClosingEventHandler(this.AdministrationCertificateLoginView_FormClosing);
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		#region Events
		private void ubtnCancel_Click(object sender, System.EventArgs e)
		{
			// DialogResult is not set here, so ShowDialog does not return OK from this path.
			Close();
		}

		private void ubtnOK_Click(object sender, System.EventArgs e)
		{
			OK();
		}

		private void OK()
		{
			// The dialog stays open until a login is entered.
			if(string.IsNullOrEmpty(textBox1.Text))
			{
				ChooseBox.Show("Укажите логин!", "Ввод данных", ChooseIcons.Information);
				textBox1.Focus();
			}
			else if (m_accept && (textBox2.Text != textBox3.Text))
			{
				// A mismatch keeps the dialog open and focuses the repeat field.
				ChooseBox.Show("Пароли не совпадают", "Ввод пароля", ChooseBoxButtons.OK, ChooseIcons.Information);
				textBox3.Focus();
			}
			else
			{
                // DialogResult is set before Close so that ShowDialog returns OK to the caller.
                DialogResult = MonoDialogResult.OK;
				Close();
			}
		}
		#endregion
	}
}
