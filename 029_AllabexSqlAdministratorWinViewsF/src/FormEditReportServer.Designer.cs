namespace Allabex.SqlAdministrator.WinViews.Forms
{
    partial class FormEditReportServer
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
            this.okButton = new Infragistics.Win.Misc.UltraButton();
            this.cancelButton = new Infragistics.Win.Misc.UltraButton();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            this.filesGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraLabel14 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel13 = new Infragistics.Win.Misc.UltraLabel();
            this.reportBackupDir = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
            this.reportNetworkRes = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
            this.reportPassword = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
            this.reportUserName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
            this.reportDbName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel11 = new Infragistics.Win.Misc.UltraLabel();
            this.reportServerName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel12 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            this.baseBackupDir = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.basePassword = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.baseUserName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.baseDbName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.baseServerName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.filesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportBackupDir)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportNetworkRes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportUserName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportDbName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportServerName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.baseBackupDir)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.basePassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.baseUserName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.baseDbName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.baseServerName)).BeginInit();
            this.SuspendLayout();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.okButton);
            this.ksPanel1.Controls.Add(this.cancelButton);
            this.ksPanel1.Controls.Add(this.ultraGroupBox2);
            this.ksPanel1.Controls.Add(this.ultraGroupBox1);
            this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(533, 603);
            this.ksPanel1.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(365, 568);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "ОК";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(446, 568);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Отмена";
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox2.Controls.Add(this.filesGrid);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel14);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel13);
            this.ultraGroupBox2.Controls.Add(this.reportBackupDir);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel7);
            this.ultraGroupBox2.Controls.Add(this.reportNetworkRes);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel8);
            this.ultraGroupBox2.Controls.Add(this.reportPassword);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel9);
            this.ultraGroupBox2.Controls.Add(this.reportUserName);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel10);
            this.ultraGroupBox2.Controls.Add(this.reportDbName);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel11);
            this.ultraGroupBox2.Controls.Add(this.reportServerName);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel12);
            this.ultraGroupBox2.Location = new System.Drawing.Point(12, 184);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new System.Drawing.Size(509, 378);
            this.ultraGroupBox2.TabIndex = 1;
            this.ultraGroupBox2.Text = "Сервер отчетов";
            // 
            // filesGrid
            // 
            this.filesGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.filesGrid.DisplayLayout.Appearance = appearance1;
            this.filesGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.filesGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.filesGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.filesGrid.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.filesGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.filesGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.filesGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.filesGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.filesGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.filesGrid.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.filesGrid.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.filesGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.filesGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.filesGrid.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.filesGrid.DisplayLayout.Override.CellAppearance = appearance8;
            this.filesGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.filesGrid.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.filesGrid.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.filesGrid.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.filesGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.filesGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.filesGrid.DisplayLayout.Override.RowAppearance = appearance11;
            this.filesGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.filesGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.filesGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.filesGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.filesGrid.Location = new System.Drawing.Point(6, 236);
            this.filesGrid.Name = "filesGrid";
            this.filesGrid.Size = new System.Drawing.Size(497, 136);
            this.filesGrid.TabIndex = 14;
            this.filesGrid.Text = "ultraGrid1";
            // 
            // ultraLabel14
            // 
            appearance13.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel14.Appearance = appearance13;
            this.ultraLabel14.AutoSize = true;
            this.ultraLabel14.Location = new System.Drawing.Point(6, 216);
            this.ultraLabel14.Name = "ultraLabel14";
            this.ultraLabel14.Size = new System.Drawing.Size(177, 14);
            this.ultraLabel14.TabIndex = 13;
            this.ultraLabel14.Text = "Файлы БД, для восстановления:";
            // 
            // ultraLabel13
            // 
            appearance14.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel13.Appearance = appearance14;
            this.ultraLabel13.AutoSize = true;
            this.ultraLabel13.Location = new System.Drawing.Point(6, 169);
            this.ultraLabel13.Name = "ultraLabel13";
            this.ultraLabel13.Size = new System.Drawing.Size(424, 14);
            this.ultraLabel13.TabIndex = 12;
            this.ultraLabel13.Text = "Каталог размещения файла  резервной копии (относительно сервера отчетов)";
            // 
            // reportBackupDir
            // 
            this.reportBackupDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.reportBackupDir.Location = new System.Drawing.Point(49, 189);
            this.reportBackupDir.Name = "reportBackupDir";
            this.reportBackupDir.Size = new System.Drawing.Size(452, 21);
            this.reportBackupDir.TabIndex = 11;
            // 
            // ultraLabel7
            // 
            appearance15.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel7.Appearance = appearance15;
            this.ultraLabel7.AutoSize = true;
            this.ultraLabel7.Location = new System.Drawing.Point(6, 122);
            this.ultraLabel7.Name = "ultraLabel7";
            this.ultraLabel7.Size = new System.Drawing.Size(265, 14);
            this.ultraLabel7.TabIndex = 10;
            this.ultraLabel7.Text = "Сетевой ресурс, доступный с основного сервера:";
            // 
            // reportNetworkRes
            // 
            this.reportNetworkRes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.reportNetworkRes.Location = new System.Drawing.Point(49, 142);
            this.reportNetworkRes.Name = "reportNetworkRes";
            this.reportNetworkRes.Size = new System.Drawing.Size(452, 21);
            this.reportNetworkRes.TabIndex = 9;
            // 
            // ultraLabel8
            // 
            appearance16.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel8.Appearance = appearance16;
            this.ultraLabel8.AutoSize = true;
            this.ultraLabel8.Location = new System.Drawing.Point(6, 57);
            this.ultraLabel8.Name = "ultraLabel8";
            this.ultraLabel8.Size = new System.Drawing.Size(191, 14);
            this.ultraLabel8.TabIndex = 8;
            this.ultraLabel8.Text = "Пользователь удаленного доступа:";
            // 
            // reportPassword
            // 
            this.reportPassword.Location = new System.Drawing.Point(223, 80);
            this.reportPassword.Name = "reportPassword";
            this.reportPassword.PasswordChar = '*';
            this.reportPassword.Size = new System.Drawing.Size(100, 21);
            this.reportPassword.TabIndex = 7;
            // 
            // ultraLabel9
            // 
            appearance17.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel9.Appearance = appearance17;
            this.ultraLabel9.AutoSize = true;
            this.ultraLabel9.Location = new System.Drawing.Point(173, 84);
            this.ultraLabel9.Name = "ultraLabel9";
            this.ultraLabel9.Size = new System.Drawing.Size(44, 14);
            this.ultraLabel9.TabIndex = 6;
            this.ultraLabel9.Text = "Пароль";
            // 
            // reportUserName
            // 
            this.reportUserName.Location = new System.Drawing.Point(49, 80);
            this.reportUserName.Name = "reportUserName";
            this.reportUserName.Size = new System.Drawing.Size(100, 21);
            this.reportUserName.TabIndex = 5;
            // 
            // ultraLabel10
            // 
            appearance18.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel10.Appearance = appearance18;
            this.ultraLabel10.AutoSize = true;
            this.ultraLabel10.Location = new System.Drawing.Point(6, 84);
            this.ultraLabel10.Name = "ultraLabel10";
            this.ultraLabel10.Size = new System.Drawing.Size(35, 14);
            this.ultraLabel10.TabIndex = 4;
            this.ultraLabel10.Text = "Логин";
            // 
            // reportDbName
            // 
            this.reportDbName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.reportDbName.Location = new System.Drawing.Point(223, 26);
            this.reportDbName.Name = "reportDbName";
            this.reportDbName.Size = new System.Drawing.Size(278, 21);
            this.reportDbName.TabIndex = 3;
            // 
            // ultraLabel11
            // 
            appearance19.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel11.Appearance = appearance19;
            this.ultraLabel11.AutoSize = true;
            this.ultraLabel11.Location = new System.Drawing.Point(173, 30);
            this.ultraLabel11.Name = "ultraLabel11";
            this.ultraLabel11.Size = new System.Drawing.Size(20, 14);
            this.ultraLabel11.TabIndex = 2;
            this.ultraLabel11.Text = "БД";
            // 
            // reportServerName
            // 
            this.reportServerName.Location = new System.Drawing.Point(49, 26);
            this.reportServerName.Name = "reportServerName";
            this.reportServerName.Size = new System.Drawing.Size(100, 21);
            this.reportServerName.TabIndex = 1;
            // 
            // ultraLabel12
            // 
            appearance20.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel12.Appearance = appearance20;
            this.ultraLabel12.AutoSize = true;
            this.ultraLabel12.Location = new System.Drawing.Point(6, 30);
            this.ultraLabel12.Name = "ultraLabel12";
            this.ultraLabel12.Size = new System.Drawing.Size(27, 14);
            this.ultraLabel12.TabIndex = 0;
            this.ultraLabel12.Text = "Имя";
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox1.Controls.Add(this.ultraLabel6);
            this.ultraGroupBox1.Controls.Add(this.baseBackupDir);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel5);
            this.ultraGroupBox1.Controls.Add(this.basePassword);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel3);
            this.ultraGroupBox1.Controls.Add(this.baseUserName);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel4);
            this.ultraGroupBox1.Controls.Add(this.baseDbName);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox1.Controls.Add(this.baseServerName);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox1.Location = new System.Drawing.Point(12, 12);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(509, 166);
            this.ultraGroupBox1.TabIndex = 0;
            this.ultraGroupBox1.Text = "Основной сервер";
            // 
            // ultraLabel6
            // 
            appearance21.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel6.Appearance = appearance21;
            this.ultraLabel6.AutoSize = true;
            this.ultraLabel6.Location = new System.Drawing.Point(6, 114);
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.Size = new System.Drawing.Size(213, 14);
            this.ultraLabel6.TabIndex = 10;
            this.ultraLabel6.Text = "Каталог размещения резервной копии:";
            // 
            // baseBackupDir
            // 
            this.baseBackupDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.baseBackupDir.Location = new System.Drawing.Point(49, 134);
            this.baseBackupDir.Name = "baseBackupDir";
            this.baseBackupDir.ReadOnly = true;
            this.baseBackupDir.Size = new System.Drawing.Size(452, 21);
            this.baseBackupDir.TabIndex = 9;
            // 
            // ultraLabel5
            // 
            appearance22.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel5.Appearance = appearance22;
            this.ultraLabel5.AutoSize = true;
            this.ultraLabel5.Location = new System.Drawing.Point(6, 57);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size(191, 14);
            this.ultraLabel5.TabIndex = 8;
            this.ultraLabel5.Text = "Пользователь удаленного доступа:";
            // 
            // basePassword
            // 
            this.basePassword.Location = new System.Drawing.Point(223, 80);
            this.basePassword.Name = "basePassword";
            this.basePassword.PasswordChar = '*';
            this.basePassword.Size = new System.Drawing.Size(100, 21);
            this.basePassword.TabIndex = 7;
            // 
            // ultraLabel3
            // 
            appearance23.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel3.Appearance = appearance23;
            this.ultraLabel3.AutoSize = true;
            this.ultraLabel3.Location = new System.Drawing.Point(173, 84);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(44, 14);
            this.ultraLabel3.TabIndex = 6;
            this.ultraLabel3.Text = "Пароль";
            // 
            // baseUserName
            // 
            this.baseUserName.Location = new System.Drawing.Point(49, 80);
            this.baseUserName.Name = "baseUserName";
            this.baseUserName.Size = new System.Drawing.Size(100, 21);
            this.baseUserName.TabIndex = 5;
            // 
            // ultraLabel4
            // 
            appearance24.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel4.Appearance = appearance24;
            this.ultraLabel4.AutoSize = true;
            this.ultraLabel4.Location = new System.Drawing.Point(6, 84);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(35, 14);
            this.ultraLabel4.TabIndex = 4;
            this.ultraLabel4.Text = "Логин";
            // 
            // baseDbName
            // 
            this.baseDbName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.baseDbName.Location = new System.Drawing.Point(223, 26);
            this.baseDbName.Name = "baseDbName";
            this.baseDbName.ReadOnly = true;
            this.baseDbName.Size = new System.Drawing.Size(278, 21);
            this.baseDbName.TabIndex = 3;
            // 
            // ultraLabel2
            // 
            appearance25.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel2.Appearance = appearance25;
            this.ultraLabel2.AutoSize = true;
            this.ultraLabel2.Location = new System.Drawing.Point(173, 30);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(20, 14);
            this.ultraLabel2.TabIndex = 2;
            this.ultraLabel2.Text = "БД";
            // 
            // baseServerName
            // 
            this.baseServerName.Location = new System.Drawing.Point(49, 26);
            this.baseServerName.Name = "baseServerName";
            this.baseServerName.ReadOnly = true;
            this.baseServerName.Size = new System.Drawing.Size(100, 21);
            this.baseServerName.TabIndex = 1;
            // 
            // ultraLabel1
            // 
            appearance26.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel1.Appearance = appearance26;
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new System.Drawing.Point(6, 30);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(27, 14);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Имя";
            // 
            // FormEditReportServer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(533, 603);
            this.Controls.Add(this.ksPanel1);
            this.HelpButton = true;
            this.MinimumSize = new System.Drawing.Size(541, 608);
            this.Name = "FormEditReportServer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройка сервера отчетов";
            this.Load += new System.EventHandler(this.FormEditReportServer_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FormEditReportServer_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormEditReportServer_HelpRequested);
            this.ksPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            this.ultraGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.filesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportBackupDir)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportNetworkRes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportUserName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportDbName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportServerName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.baseBackupDir)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.basePassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.baseUserName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.baseDbName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.baseServerName)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Allabex.Core.WinViews.Controls.KSPanel ksPanel1;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor baseDbName;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor baseServerName;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor basePassword;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor baseUserName;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel7;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor reportNetworkRes;
        private Infragistics.Win.Misc.UltraLabel ultraLabel8;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor reportPassword;
        private Infragistics.Win.Misc.UltraLabel ultraLabel9;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor reportUserName;
        private Infragistics.Win.Misc.UltraLabel ultraLabel10;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor reportDbName;
        private Infragistics.Win.Misc.UltraLabel ultraLabel11;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor reportServerName;
        private Infragistics.Win.Misc.UltraLabel ultraLabel12;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor baseBackupDir;
        private Infragistics.Win.Misc.UltraLabel ultraLabel14;
        private Infragistics.Win.Misc.UltraLabel ultraLabel13;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor reportBackupDir;
        private Infragistics.Win.UltraWinGrid.UltraGrid filesGrid;
        private Infragistics.Win.Misc.UltraButton okButton;
        private Infragistics.Win.Misc.UltraButton cancelButton;
    }
}
