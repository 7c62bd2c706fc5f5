using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.PropertyGrid;

namespace Allabex.Core.MonoViews.Controls

{
	partial class LoginSettingsControl
	{
		private MonoLabel label3;
		private MonoLabel label14;
		private MonoLabel label13;
		private MonoLabel label12;
		private MonoLabel label9;
		internal MonoButton btnActivation;
		private MonoLabel profileLabel;
		internal MonoCheckEditor IsOffline;
		internal MonoButton btnProfiles;
		internal MonoComboEditor Profile;
		internal CancellableComboBox cmbServer;
		internal MonoComboEditor cmbDataSource;

		internal CancellableComboBox cmbDataBase;
		internal MonoToolTip toolTip;
		private MonoLabel labelDataBase;
		private MonoNumericUpDown CommandTimeout;
		private MonoNumericUpDown ConnectionTimeout;
		private MonoLabel label1;
		public MonoSystemTabControl tcLoginSettings;
		private MonoPanel miscPanel;
		private MonoTabPage registrationTabPage;
		private MonoTabPage miscTabPage;
		private MonoPanel registrationPanel;
		private MonoTabPage connectionTabPage;
		private MonoTabPage updateTabPage;
		private MonoTabPage cacheTabPage;

		/// <summary> 
		/// Требуется переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором компонентов

		/// <summary> 
		/// Обязательный метод поддержки конструктора - не изменяйте 
		/// содержимое данного метода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tcLoginSettings = new MonoSystemTabControl();
			this.registrationTabPage = new MonoTabPage();
			this.registrationPanel = new MonoPanel();
			this.cmbDataSource = new Allabex.Core.MonoControls.MonoGtkEditors.MonoComboEditor();
			this.label1 = new Allabex.Core.MonoControls.MonoLabel();
			this.cmbDataBase = new CancellableComboBox();
			this.cmbServer = new CancellableComboBox();
			this.Profile = new Allabex.Core.MonoControls.MonoGtkEditors.MonoComboEditor();
			this.IsOffline = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
			this.CommandTimeout = new Allabex.Core.MonoControls.MonoGtkEditors.MonoNumericUpDown();
			this.ConnectionTimeout = new Allabex.Core.MonoControls.MonoGtkEditors.MonoNumericUpDown();
			this.label3 = new Allabex.Core.MonoControls.MonoLabel();
			this.label14 = new Allabex.Core.MonoControls.MonoLabel();
			this.labelDataBase = new Allabex.Core.MonoControls.MonoLabel();
			this.label13 = new Allabex.Core.MonoControls.MonoLabel();
			this.label12 = new Allabex.Core.MonoControls.MonoLabel();
			this.label9 = new Allabex.Core.MonoControls.MonoLabel();
			this.btnProfiles = new Allabex.Core.MonoControls.Misc.MonoButton();
			this.profileLabel = new Allabex.Core.MonoControls.MonoLabel();
			this.btnActivation = new Allabex.Core.MonoControls.Misc.MonoButton();
			this.connectionTabPage = new MonoTabPage();
			this.updateTabPage = new MonoTabPage();
			this.cacheTabPage = new MonoTabPage();
			this.miscTabPage = new MonoTabPage();
			this.miscPanel = new MonoPanel();
			this.toolTip = new Allabex.Core.MonoControls.MonoToolTip(this.components);
			// 
			// tcLoginSettings
			// 
			this.tcLoginSettings.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
			this.tcLoginSettings.Location = new System.Drawing.Point(6, 3);
			this.tcLoginSettings.Name = "tcLoginSettings";
			this.tcLoginSettings.SelectedIndex = 0;
			this.tcLoginSettings.Size = new System.Drawing.Size(362, 345);
			this.tcLoginSettings.TabIndex = 18;
			// 
			// registrationTabPage
			// 
			this.registrationTabPage.Controls.Add(this.registrationPanel);
			this.registrationTabPage.Location = new System.Drawing.Point(4, 24);
			this.registrationTabPage.Name = "registrationTabPage";
			this.registrationTabPage.Size = new System.Drawing.Size(354, 317);
			this.registrationTabPage.TabIndex = 0;
			this.registrationTabPage.Text = "Регистрация";
			// 
			// registrationPanel
			// 
			this.registrationPanel.Controls.Add(this.cmbDataSource);
			this.registrationPanel.Controls.Add(this.label1);
			this.registrationPanel.Controls.Add(this.cmbDataBase);
			this.registrationPanel.Controls.Add(this.cmbServer);
			this.registrationPanel.Controls.Add(this.Profile);
			this.registrationPanel.Controls.Add(this.IsOffline);
			this.registrationPanel.Controls.Add(this.CommandTimeout);
			this.registrationPanel.Controls.Add(this.ConnectionTimeout);
			this.registrationPanel.Controls.Add(this.label3);
			this.registrationPanel.Controls.Add(this.label14);
			this.registrationPanel.Controls.Add(this.labelDataBase);
			this.registrationPanel.Controls.Add(this.label13);
			this.registrationPanel.Controls.Add(this.label12);
			this.registrationPanel.Controls.Add(this.label9);
			this.registrationPanel.Controls.Add(this.btnProfiles);
			this.registrationPanel.Controls.Add(this.profileLabel);
			this.registrationPanel.Controls.Add(this.btnActivation);
			this.registrationPanel.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
			this.registrationPanel.Location = new System.Drawing.Point(0, 0);
			this.registrationPanel.Name = "registrationPanel";
			this.registrationPanel.Size = new System.Drawing.Size(354, 317);
			this.registrationPanel.TabIndex = 0;
			// 
			// cmbDataSource
			// 
			this.cmbDataSource.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
			 | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
			this.cmbDataSource.AutoCompleteMode = Allabex.Core.MonoControls.MonoAutoCompleteMode.Suggest;
			this.cmbDataSource.AutoCompleteSource = Allabex.Core.MonoControls.MonoAutoCompleteSource.ListItems;
			this.cmbDataSource.DropDownStyle = Allabex.Core.MonoControls.MonoDropDownStyle.DropDownList;
			this.cmbDataSource.Location = new System.Drawing.Point(139, 112);
			this.cmbDataSource.Name = "cmbDataSource";
			this.cmbDataSource.Size = new System.Drawing.Size(198, 21);
			this.cmbDataSource.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.Text = "СУБД:";
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(38, 115);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 13);
			this.label1.TabIndex = 74;
			// 
			// cmbDataBase
			// 
			this.cmbDataBase.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
			 | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
			this.cmbDataBase.AutoCompleteMode = Allabex.Core.MonoControls.MonoAutoCompleteMode.Suggest;
			this.cmbDataBase.AutoCompleteSource = Allabex.Core.MonoControls.MonoAutoCompleteSource.ListItems;
			this.cmbDataBase.Location = new System.Drawing.Point(139, 166);
			this.cmbDataBase.MaxDropDownItems = 10;
			this.cmbDataBase.Name = "cmbDataBase";
			this.cmbDataBase.Size = new System.Drawing.Size(198, 21);
			this.cmbDataBase.TabIndex = 7;
			this.toolTip.SetToolTip(this.cmbDataBase, "База данных");
			// 
			// cmbServer
			// 
			this.cmbServer.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
			 | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
			this.cmbServer.AutoCompleteMode = Allabex.Core.MonoControls.MonoAutoCompleteMode.Suggest;
			this.cmbServer.AutoCompleteSource = Allabex.Core.MonoControls.MonoAutoCompleteSource.ListItems;
			this.cmbServer.Location = new System.Drawing.Point(139, 139);
			this.cmbServer.Name = "cmbServer";
			this.cmbServer.Size = new System.Drawing.Size(198, 21);
			this.cmbServer.TabIndex = 6;
			this.toolTip.SetToolTip(this.cmbServer, "Сервер баз данных");
			// 
			// Profile
			// 
			this.Profile.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
			this.Profile.AutoCompleteMode = Allabex.Core.MonoControls.MonoAutoCompleteMode.Suggest;
			this.Profile.AutoCompleteSource = Allabex.Core.MonoControls.MonoAutoCompleteSource.ListItems;
			this.Profile.Location = new System.Drawing.Point(115, 20);
			this.Profile.Name = "Profile";
			this.Profile.Size = new System.Drawing.Size(198, 21);
			this.Profile.TabIndex = 0;
			this.toolTip.SetToolTip(this.Profile, "Профиль пользователя");
			// 
			// IsOffline
			// 
			this.IsOffline.Text = "Работать в автономном режиме";
			this.IsOffline.Location = new System.Drawing.Point(19, 291);
			this.IsOffline.Name = "IsOffline";
			this.IsOffline.Size = new System.Drawing.Size(191, 17);
			this.IsOffline.TabIndex = 10;
			// 
			// CommandTimeout
			// 
			this.CommandTimeout.Location = new System.Drawing.Point(178, 219);
            this.CommandTimeout.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
			this.CommandTimeout.Name = "CommandTimeout";
			this.CommandTimeout.Size = new System.Drawing.Size(71, 20);
			this.CommandTimeout.TabIndex = 9;
			this.CommandTimeout.TextAlign = MonoHorizontalAlignment.Right;
			this.CommandTimeout.Visible = false;
			// 
			// ConnectionTimeout
			// 
			this.ConnectionTimeout.Location = new System.Drawing.Point(178, 195);
            this.ConnectionTimeout.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
			this.ConnectionTimeout.Name = "ConnectionTimeout";
			this.ConnectionTimeout.Size = new System.Drawing.Size(71, 20);
			this.ConnectionTimeout.TabIndex = 8;
			this.ConnectionTimeout.TextAlign = MonoHorizontalAlignment.Right;
			this.ConnectionTimeout.Visible = false;
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Text = "Сервер:";
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.label13.AutoSize = true;
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(38, 142);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(47, 13);
			this.label3.TabIndex = 68;
			// 
			// label14
			// 
			this.label14.BackColor = System.Drawing.Color.Transparent;
			this.label14.Text = "секунд";
			this.label14.AutoSize = true;
			this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(254, 224);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(42, 13);
			this.label14.TabIndex = 65;
			this.label14.Visible = false;
			// 
			// labelDataBase
			// 
			this.labelDataBase.BackColor = System.Drawing.Color.Transparent;
			this.labelDataBase.Text = "База данных:";
			this.labelDataBase.AutoSize = true;
			this.labelDataBase.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.labelDataBase.AutoSize = true;
			this.labelDataBase.Location = new System.Drawing.Point(38, 169);
			this.labelDataBase.Name = "labelDataBase";
			this.labelDataBase.Size = new System.Drawing.Size(75, 13);
			this.labelDataBase.TabIndex = 69;
			// 
			// label13
			// 
			this.label13.BackColor = System.Drawing.Color.Transparent;
			this.label13.Text = "секунд";
			this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.label13.Location = new System.Drawing.Point(254, 200);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(42, 13);
			this.label13.TabIndex = 64;
			this.label13.AutoSize = true;
			this.label13.Visible = false;
			// 
			// label12
			// 
			this.label12.BackColor = System.Drawing.Color.Transparent;
			this.label12.Name = "label12";
			this.label12.Text = "Таймаут выполнения:";
			this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.label12.Location = new System.Drawing.Point(38, 225);
			this.label12.Size = new System.Drawing.Size(118, 13);
			this.label12.TabIndex = 71;
			this.label12.AutoSize = true;
			this.label12.Visible = false;
			// 
			// label9
			// 
			this.label9.BackColor = System.Drawing.Color.Transparent;
			this.label9.Text = "Таймаут подключения:";
			this.label9.AutoSize = true;
			this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(38, 200);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(123, 13);
			this.label9.TabIndex = 70;
			this.label9.Visible = false;
			// 
			// btnProfiles
			// 
			this.btnProfiles.Location = new System.Drawing.Point(317, 21);
			this.btnProfiles.Name = "btnProfiles";
			this.btnProfiles.Size = new System.Drawing.Size(19, 19);
			this.btnProfiles.TabIndex = 1;
			this.btnProfiles.TabStop = false;
			this.toolTip.SetToolTip(this.btnProfiles, "Профили...");
			// 
			// profileLabel
			// 
			this.profileLabel.Text = "Профиль:";
			this.profileLabel.BackColor = System.Drawing.Color.Transparent;
			this.profileLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.profileLabel.AutoSize = true;
			this.profileLabel.Location = new System.Drawing.Point(16, 19);
			this.profileLabel.Name = "profileLabel";
			this.profileLabel.Size = new System.Drawing.Size(56, 13);
			this.profileLabel.TabIndex = 56;
			// 
			// btnActivation
			// 
			this.btnActivation.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Right;
			this.btnActivation.Location = new System.Drawing.Point(254, 289);
			this.btnActivation.Name = "btnActivation";
			this.btnActivation.Size = new System.Drawing.Size(83, 23);
			this.btnActivation.TabIndex = 11;
			this.btnActivation.Text = "Активация...";
            this.btnActivation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			// 
			// connectionTabPage
			// 
			this.connectionTabPage.Location = new System.Drawing.Point(4, 24);
			this.connectionTabPage.Name = "connectionTabPage";
			this.connectionTabPage.Size = new System.Drawing.Size(354, 317);
			this.connectionTabPage.TabIndex = 1;
			this.connectionTabPage.Text = "Соединение";
			// 
			// updateTabPage
			// 
			this.updateTabPage.Location = new System.Drawing.Point(4, 24);
			this.updateTabPage.Name = "updateTabPage";
			this.updateTabPage.Size = new System.Drawing.Size(354, 317);
			this.updateTabPage.TabIndex = 2;
			this.updateTabPage.Text = "Обновления";
			// 
			// cacheTabPage
			// 
			this.cacheTabPage.Location = new System.Drawing.Point(4, 24);
			this.cacheTabPage.Name = "cacheTabPage";
			this.cacheTabPage.Size = new System.Drawing.Size(354, 317);
			this.cacheTabPage.TabIndex = 3;
			this.cacheTabPage.Text = "Кэширование";
			// 
			// miscTabPage
			// 
			this.miscTabPage.Controls.Add(this.miscPanel);
			this.miscTabPage.Location = new System.Drawing.Point(4, 24);
			this.miscTabPage.Name = "miscTabPage";
			this.miscTabPage.Size = new System.Drawing.Size(354, 317);
			this.miscTabPage.TabIndex = 4;
			this.miscTabPage.Text = "Дополнительно";
			// 
			// miscPanel
			// 
			this.miscPanel.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
			this.miscPanel.Location = new System.Drawing.Point(0, 0);
			this.miscPanel.Name = "miscPanel";
			this.miscPanel.TabIndex = 1;
			// 
			// LoginSettingsControl
			// 
            this.tcLoginSettings.Tabs.Add(registrationTabPage);
            this.tcLoginSettings.Tabs.Add(connectionTabPage);
            this.tcLoginSettings.Tabs.Add(updateTabPage);
            this.tcLoginSettings.Tabs.Add(cacheTabPage);
            this.tcLoginSettings.Tabs.Add(miscTabPage);
			this.Controls.Add(this.tcLoginSettings);
			this.Name = "LoginSettingsControl";
			this.Size = new System.Drawing.Size(374, 351);
			this.Visible = true;
		}

        #endregion

    }
}
