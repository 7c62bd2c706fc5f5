namespace Allabex.SqlAdministrator.WinViews.Forms
{
	partial class FormSSASRestoreDB
	{
		private System.ComponentModel.IContainer components = null;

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
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSSASRestoreDB));
			this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
			this.btCancel = new Infragistics.Win.Misc.UltraButton();
			this.btOK = new Infragistics.Win.Misc.UltraButton();
			this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
			this.tbPassword = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.cmbbxSecurity = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.cbSecurity = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.cbOverwrite = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.tbFilename = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.tbDatabaseName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.ksPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
			this.ultraGroupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbPassword)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbbxSecurity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbSecurity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbOverwrite)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbFilename)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbDatabaseName)).BeginInit();
			this.SuspendLayout();
			// 
			// ksPanel1
			// 
			this.ksPanel1.AutoScroll = false;
			this.ksPanel1.Controls.Add(this.btCancel);
			this.ksPanel1.Controls.Add(this.btOK);
			this.ksPanel1.Controls.Add(this.ultraGroupBox2);
			this.ksPanel1.Controls.Add(this.tbFilename);
			this.ksPanel1.Controls.Add(this.ultraLabel2);
			this.ksPanel1.Controls.Add(this.tbDatabaseName);
			this.ksPanel1.Controls.Add(this.ultraLabel1);
			this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ksPanel1.Location = new System.Drawing.Point(0, 0);
			this.ksPanel1.Name = "ksPanel1";
			this.ksPanel1.Size = new System.Drawing.Size(412, 223);
			this.ksPanel1.TabIndex = 0;
			// 
			// btCancel
			// 
			this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(325, 194);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 1;
			this.btCancel.Text = "Отмена";
			// 
			// btOK
			// 
			this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btOK.Location = new System.Drawing.Point(244, 194);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 0;
			this.btOK.Text = "Выполнить";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// ultraGroupBox2
			// 
			this.ultraGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.ultraGroupBox2.Controls.Add(this.tbPassword);
			this.ultraGroupBox2.Controls.Add(this.ultraLabel3);
			this.ultraGroupBox2.Controls.Add(this.cmbbxSecurity);
			this.ultraGroupBox2.Controls.Add(this.cbSecurity);
			this.ultraGroupBox2.Controls.Add(this.cbOverwrite);
			this.ultraGroupBox2.Location = new System.Drawing.Point(9, 72);
			this.ultraGroupBox2.Name = "ultraGroupBox2";
			this.ultraGroupBox2.Size = new System.Drawing.Size(391, 117);
			this.ultraGroupBox2.TabIndex = 21;
			this.ultraGroupBox2.Text = "Опции";
			// 
			// tbPassword
			// 
			this.tbPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tbPassword.Location = new System.Drawing.Point(134, 80);
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.Size = new System.Drawing.Size(246, 21);
			this.tbPassword.TabIndex = 3;
			// 
			// ultraLabel3
			// 
			this.ultraLabel3.AutoSize = true;
			this.ultraLabel3.Location = new System.Drawing.Point(7, 80);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new System.Drawing.Size(122, 14);
			this.ultraLabel3.TabIndex = 17;
			this.ultraLabel3.Text = "Использовать пароль:";
			// 
			// cmbbxSecurity
			// 
			this.cmbbxSecurity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbbxSecurity.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			valueListItem1.DataValue = "Копировать всё";
			valueListItem1.DisplayText = "Копировать всё";
			valueListItem2.DataValue = "Кроме пользователей";
			valueListItem2.DisplayText = "Кроме пользователей";
			this.cmbbxSecurity.Items.AddRange(new Infragistics.Win.ValueListItem[] {
			valueListItem1,
			valueListItem2});
			this.cmbbxSecurity.Location = new System.Drawing.Point(249, 40);
			this.cmbbxSecurity.Name = "cmbbxSecurity";
			this.cmbbxSecurity.Size = new System.Drawing.Size(131, 21);
			this.cmbbxSecurity.TabIndex = 2;
			// 
			// cbSecurity
			// 
			appearance1.BackColor = System.Drawing.Color.Transparent;
			this.cbSecurity.Appearance = appearance1;
			this.cbSecurity.AutoSize = true;
			this.cbSecurity.BackColor = System.Drawing.Color.Transparent;
			this.cbSecurity.BackColorInternal = System.Drawing.Color.Transparent;
			this.cbSecurity.Checked = true;
			this.cbSecurity.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbSecurity.Location = new System.Drawing.Point(7, 43);
			this.cbSecurity.Name = "cbSecurity";
			this.cbSecurity.Size = new System.Drawing.Size(231, 17);
			this.cbSecurity.TabIndex = 1;
			this.cbSecurity.Text = "Включать информацию о безопасности";
			this.cbSecurity.CheckedChanged += new System.EventHandler(this.cbSecurity_CheckedChanged);
			// 
			// cbOverwrite
			// 
			appearance2.BackColor = System.Drawing.Color.Transparent;
			this.cbOverwrite.Appearance = appearance2;
			this.cbOverwrite.AutoSize = true;
			this.cbOverwrite.BackColor = System.Drawing.Color.Transparent;
			this.cbOverwrite.BackColorInternal = System.Drawing.Color.Transparent;
			this.cbOverwrite.Location = new System.Drawing.Point(7, 20);
			this.cbOverwrite.Name = "cbOverwrite";
			this.cbOverwrite.Size = new System.Drawing.Size(221, 17);
			this.cbOverwrite.TabIndex = 0;
			this.cbOverwrite.Text = "Восстанавливать поверх старой базы";
			// 
			// tbFilename
			// 
			this.tbFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tbFilename.Location = new System.Drawing.Point(87, 45);
			this.tbFilename.Name = "tbFilename";
			this.tbFilename.Size = new System.Drawing.Size(313, 21);
			this.tbFilename.TabIndex = 1;
			this.tbFilename.Text = ".abf";
			// 
			// ultraLabel2
			// 
			this.ultraLabel2.AutoSize = true;
			this.ultraLabel2.Location = new System.Drawing.Point(9, 49);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(67, 14);
			this.ultraLabel2.TabIndex = 18;
			this.ultraLabel2.Text = "Имя файла:";
			// 
			// tbDatabaseName
			// 
			this.tbDatabaseName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tbDatabaseName.Location = new System.Drawing.Point(87, 12);
			this.tbDatabaseName.Name = "tbDatabaseName";
			this.tbDatabaseName.Size = new System.Drawing.Size(313, 21);
			this.tbDatabaseName.TabIndex = 0;
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.AutoSize = true;
			this.ultraLabel1.Location = new System.Drawing.Point(9, 16);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(75, 14);
			this.ultraLabel1.TabIndex = 16;
			this.ultraLabel1.Text = "База данных:";
			// 
			// FormSSASRestoreDB
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(412, 223);
			this.Controls.Add(this.ksPanel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(420, 257);
			this.Name = "FormSSASRestoreDB";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Восстановление БД";
			this.Load += new System.EventHandler(this.FormSSASRestoreDB_Load);
			this.ksPanel1.ResumeLayout(false);
			this.ksPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
			this.ultraGroupBox2.ResumeLayout(false);
			this.ultraGroupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbPassword)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbbxSecurity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbSecurity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbOverwrite)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbFilename)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbDatabaseName)).EndInit();
			this.ResumeLayout(false);
		}

		private Allabex.Core.WinViews.Controls.KSPanel ksPanel1;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor tbFilename;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor tbDatabaseName;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbOverwrite;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbSecurity;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbbxSecurity;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor tbPassword;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.Misc.UltraButton btOK;
		private Infragistics.Win.Misc.UltraButton btCancel;
	}
}
