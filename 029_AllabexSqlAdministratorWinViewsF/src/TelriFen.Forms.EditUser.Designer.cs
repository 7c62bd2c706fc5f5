namespace Allabex.SqlAdministrator.WinViews.Forms
{
    partial class FormEditUser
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEditUser));
            this.tbLogin = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
            this.cbPasswordChange = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabGroups = new System.Windows.Forms.TabPage();
            this.lvGroups = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.tabAuditGroups = new System.Windows.Forms.TabPage();
            this.lvAuditGroup = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.tabComplexes = new System.Windows.Forms.TabPage();
            this.lvComplexes = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.tabExecutor = new System.Windows.Forms.TabPage();
            this.ksPanel2 = new Allabex.Core.WinViews.Controls.KSPanel();
            this.executorPhoneText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            this.executorPostText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.executorFioText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.groupBoxPassword = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.tbPassword2 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.tbPassword = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraButton1 = new Infragistics.Win.Misc.UltraButton();
            this.btOK = new Infragistics.Win.Misc.UltraButton();
            this.groupFilter = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.tbComment = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblComment = new Infragistics.Win.Misc.UltraLabel();
            this.gbProfiles = new Infragistics.Win.Misc.UltraGroupBox();
            this.cbAutoloadProfile = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbFloatProfile = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.cbAdmArmBank = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbAdmSys = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            this.rbAdmArm3 = new System.Windows.Forms.RadioButton();
            this.rbAdmArm2 = new System.Windows.Forms.RadioButton();
            this.rbAdmArm1 = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.tbLogin)).BeginInit();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbPasswordChange)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabGroups.SuspendLayout();
            this.tabAuditGroups.SuspendLayout();
            this.tabComplexes.SuspendLayout();
            this.tabExecutor.SuspendLayout();
            this.ksPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.executorPhoneText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.executorPostText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.executorFioText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxPassword)).BeginInit();
            this.groupBoxPassword.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbPassword2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbProfiles)).BeginInit();
            this.gbProfiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbAutoloadProfile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFloatProfile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbAdmArmBank)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAdmSys)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbLogin
            // 
            this.tbLogin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbLogin.Enabled = false;
            this.tbLogin.Location = new System.Drawing.Point(122, 5);
            this.tbLogin.Name = "tbLogin";
            this.tbLogin.Size = new System.Drawing.Size(501, 21);
            this.tbLogin.TabIndex = 0;
            this.tbLogin.TextChanged += new System.EventHandler(this.tbLogin_TextChanged);
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.cbPasswordChange);
            this.ksPanel1.Controls.Add(this.tabControl1);
            this.ksPanel1.Controls.Add(this.groupBoxPassword);
            this.ksPanel1.Controls.Add(this.ultraLabel1);
            this.ksPanel1.Controls.Add(this.ultraButton1);
            this.ksPanel1.Controls.Add(this.btOK);
            this.ksPanel1.Controls.Add(this.groupFilter);
            this.ksPanel1.Controls.Add(this.tbComment);
            this.ksPanel1.Controls.Add(this.lblComment);
            this.ksPanel1.Controls.Add(this.gbProfiles);
            this.ksPanel1.Controls.Add(this.ultraGroupBox1);
            this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(640, 543);
            this.ksPanel1.TabIndex = 16;
            // 
            // cbPasswordChange
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            this.cbPasswordChange.Appearance = appearance1;
            this.cbPasswordChange.AutoSize = true;
            this.cbPasswordChange.BackColor = System.Drawing.Color.Transparent;
            this.cbPasswordChange.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbPasswordChange.Location = new System.Drawing.Point(28, 31);
            this.cbPasswordChange.Name = "cbPasswordChange";
            this.cbPasswordChange.Size = new System.Drawing.Size(190, 17);
            this.cbPasswordChange.TabIndex = 25;
            this.cbPasswordChange.Text = "Изменить пароль пользователя";
            this.cbPasswordChange.CheckedChanged += new System.EventHandler(this.cbPasswordChange_CheckedChanged);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabGroups);
            this.tabControl1.Controls.Add(this.tabAuditGroups);
            this.tabControl1.Controls.Add(this.tabComplexes);
            this.tabControl1.Controls.Add(this.tabExecutor);
            this.tabControl1.Location = new System.Drawing.Point(15, 329);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(610, 173);
            this.tabControl1.TabIndex = 7;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabGroups
            // 
            this.tabGroups.Controls.Add(this.lvGroups);
            this.tabGroups.Location = new System.Drawing.Point(4, 22);
            this.tabGroups.Name = "tabGroups";
            this.tabGroups.Padding = new System.Windows.Forms.Padding(3);
            this.tabGroups.Size = new System.Drawing.Size(602, 147);
            this.tabGroups.TabIndex = 0;
            this.tabGroups.Text = "Принадлежность группе";
            this.tabGroups.UseVisualStyleBackColor = true;
            // 
            // lvGroups
            // 
            this.lvGroups.CheckBoxes = true;
            this.lvGroups.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvGroups.FullRowSelect = true;
            this.lvGroups.GridLines = true;
            this.lvGroups.HideSelection = false;
            this.lvGroups.Location = new System.Drawing.Point(3, 3);
            this.lvGroups.MultiSelect = false;
            this.lvGroups.Name = "lvGroups";
            this.lvGroups.Size = new System.Drawing.Size(596, 141);
            this.lvGroups.TabIndex = 0;
            this.lvGroups.UseCompatibleStateImageBehavior = false;
            this.lvGroups.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Наименование группы";
            this.columnHeader1.Width = 154;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Примечание";
            this.columnHeader2.Width = 217;
            // 
            // tabAuditGroups
            // 
            this.tabAuditGroups.Controls.Add(this.lvAuditGroup);
            this.tabAuditGroups.Location = new System.Drawing.Point(4, 22);
            this.tabAuditGroups.Name = "tabAuditGroups";
            this.tabAuditGroups.Padding = new System.Windows.Forms.Padding(3);
            this.tabAuditGroups.Size = new System.Drawing.Size(602, 147);
            this.tabAuditGroups.TabIndex = 1;
            this.tabAuditGroups.Text = "Управление группой";
            this.tabAuditGroups.UseVisualStyleBackColor = true;
            // 
            // lvAuditGroup
            // 
            this.lvAuditGroup.CheckBoxes = true;
            this.lvAuditGroup.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            this.lvAuditGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvAuditGroup.Enabled = false;
            this.lvAuditGroup.FullRowSelect = true;
            this.lvAuditGroup.GridLines = true;
            this.lvAuditGroup.HideSelection = false;
            this.lvAuditGroup.Location = new System.Drawing.Point(3, 3);
            this.lvAuditGroup.MultiSelect = false;
            this.lvAuditGroup.Name = "lvAuditGroup";
            this.lvAuditGroup.Size = new System.Drawing.Size(596, 141);
            this.lvAuditGroup.TabIndex = 0;
            this.lvAuditGroup.UseCompatibleStateImageBehavior = false;
            this.lvAuditGroup.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Наименование группы";
            this.columnHeader3.Width = 154;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Примечание";
            this.columnHeader4.Width = 217;
            // 
            // tabComplexes
            // 
            this.tabComplexes.Controls.Add(this.lvComplexes);
            this.tabComplexes.Location = new System.Drawing.Point(4, 22);
            this.tabComplexes.Name = "tabComplexes";
            this.tabComplexes.Padding = new System.Windows.Forms.Padding(3);
            this.tabComplexes.Size = new System.Drawing.Size(602, 147);
            this.tabComplexes.TabIndex = 1;
            this.tabComplexes.Text = "Комплексы";
            this.tabComplexes.UseVisualStyleBackColor = true;
            // 
            // lvComplexes
            // 
            this.lvComplexes.CheckBoxes = true;
            this.lvComplexes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5});
            this.lvComplexes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvComplexes.FullRowSelect = true;
            this.lvComplexes.GridLines = true;
            this.lvComplexes.HideSelection = false;
            this.lvComplexes.Location = new System.Drawing.Point(3, 3);
            this.lvComplexes.MultiSelect = false;
            this.lvComplexes.Name = "lvComplexes";
            this.lvComplexes.Size = new System.Drawing.Size(596, 141);
            this.lvComplexes.TabIndex = 0;
            this.lvComplexes.UseCompatibleStateImageBehavior = false;
            this.lvComplexes.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Наименование комплекса";
            this.columnHeader5.Width = 589;
            // 
            // tabExecutor
            // 
            this.tabExecutor.Controls.Add(this.ksPanel2);
            this.tabExecutor.Location = new System.Drawing.Point(4, 22);
            this.tabExecutor.Name = "tabExecutor";
            this.tabExecutor.Size = new System.Drawing.Size(602, 147);
            this.tabExecutor.TabIndex = 2;
            this.tabExecutor.Text = "Исполнитель";
            this.tabExecutor.UseVisualStyleBackColor = true;
            // 
            // ksPanel2
            // 
            this.ksPanel2.AutoScroll = false;
            this.ksPanel2.Controls.Add(this.executorPhoneText);
            this.ksPanel2.Controls.Add(this.ultraLabel6);
            this.ksPanel2.Controls.Add(this.executorPostText);
            this.ksPanel2.Controls.Add(this.ultraLabel5);
            this.ksPanel2.Controls.Add(this.executorFioText);
            this.ksPanel2.Controls.Add(this.ultraLabel4);
            this.ksPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ksPanel2.Location = new System.Drawing.Point(0, 0);
            this.ksPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.ksPanel2.Name = "ksPanel2";
            this.ksPanel2.Size = new System.Drawing.Size(602, 147);
            this.ksPanel2.TabIndex = 0;
            // 
            // executorPhoneText
            // 
            this.executorPhoneText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.executorPhoneText.Location = new System.Drawing.Point(100, 69);
            this.executorPhoneText.MaxLength = 50;
            this.executorPhoneText.Name = "executorPhoneText";
            this.executorPhoneText.Size = new System.Drawing.Size(192, 21);
            this.executorPhoneText.TabIndex = 5;
            // 
            // ultraLabel6
            // 
            this.ultraLabel6.AutoSize = true;
            this.ultraLabel6.Location = new System.Drawing.Point(6, 73);
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.Size = new System.Drawing.Size(55, 14);
            this.ultraLabel6.TabIndex = 4;
            this.ultraLabel6.Text = "Телефон:";
            // 
            // executorPostText
            // 
            this.executorPostText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.executorPostText.Location = new System.Drawing.Point(100, 42);
            this.executorPostText.MaxLength = 254;
            this.executorPostText.Name = "executorPostText";
            this.executorPostText.Size = new System.Drawing.Size(485, 21);
            this.executorPostText.TabIndex = 3;
            // 
            // ultraLabel5
            // 
            this.ultraLabel5.AutoSize = true;
            this.ultraLabel5.Location = new System.Drawing.Point(6, 46);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size(66, 14);
            this.ultraLabel5.TabIndex = 2;
            this.ultraLabel5.Text = "Должность:";
            // 
            // executorFioText
            // 
            this.executorFioText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.executorFioText.Location = new System.Drawing.Point(100, 15);
            this.executorFioText.MaxLength = 254;
            this.executorFioText.Name = "executorFioText";
            this.executorFioText.Size = new System.Drawing.Size(485, 21);
            this.executorFioText.TabIndex = 1;
            // 
            // ultraLabel4
            // 
            this.ultraLabel4.AutoSize = true;
            this.ultraLabel4.Location = new System.Drawing.Point(6, 19);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(34, 14);
            this.ultraLabel4.TabIndex = 0;
            this.ultraLabel4.Text = "ФИО:";
            // 
            // groupBoxPassword
            // 
            this.groupBoxPassword.Controls.Add(this.ultraLabel3);
            this.groupBoxPassword.Controls.Add(this.ultraLabel2);
            this.groupBoxPassword.Controls.Add(this.tbPassword2);
            this.groupBoxPassword.Controls.Add(this.tbPassword);
            this.groupBoxPassword.Enabled = false;
            this.groupBoxPassword.Location = new System.Drawing.Point(15, 37);
            this.groupBoxPassword.Name = "groupBoxPassword";
            this.groupBoxPassword.Size = new System.Drawing.Size(608, 81);
            this.groupBoxPassword.TabIndex = 22;
            // 
            // ultraLabel3
            // 
            appearance2.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel3.Appearance = appearance2;
            this.ultraLabel3.AutoSize = true;
            this.ultraLabel3.Location = new System.Drawing.Point(11, 44);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(133, 14);
            this.ultraLabel3.TabIndex = 22;
            this.ultraLabel3.Text = "Подтверждение пароля:";
            // 
            // ultraLabel2
            // 
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel2.Appearance = appearance3;
            this.ultraLabel2.AutoSize = true;
            this.ultraLabel2.Location = new System.Drawing.Point(10, 17);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(123, 14);
            this.ultraLabel2.TabIndex = 22;
            this.ultraLabel2.Text = "Пароль пользователя:";
            // 
            // tbPassword2
            // 
            this.tbPassword2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbPassword2.Location = new System.Drawing.Point(150, 40);
            this.tbPassword2.Name = "tbPassword2";
            this.tbPassword2.PasswordChar = '*';
            this.tbPassword2.Size = new System.Drawing.Size(436, 21);
            this.tbPassword2.TabIndex = 1;
            this.tbPassword2.TextChanged += new System.EventHandler(this.tbPassword_TextChanged);
            // 
            // tbPassword
            // 
            this.tbPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbPassword.Location = new System.Drawing.Point(150, 13);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.Size = new System.Drawing.Size(436, 21);
            this.tbPassword.TabIndex = 0;
            this.tbPassword.TextChanged += new System.EventHandler(this.tbPassword_TextChanged);
            // 
            // ultraLabel1
            // 
            appearance4.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel1.Appearance = appearance4;
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new System.Drawing.Point(12, 9);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(106, 14);
            this.ultraLabel1.TabIndex = 16;
            this.ultraLabel1.Text = "Имя пользователя:";
            // 
            // ultraButton1
            // 
            this.ultraButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ultraButton1.Location = new System.Drawing.Point(550, 508);
            this.ultraButton1.Name = "ultraButton1";
            this.ultraButton1.Size = new System.Drawing.Size(75, 23);
            this.ultraButton1.TabIndex = 9;
            this.ultraButton1.Text = "Отмена";
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.Location = new System.Drawing.Point(469, 508);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 8;
            this.btOK.Text = "Сохранить";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // groupFilter
            // 
            this.groupFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupFilter.Location = new System.Drawing.Point(15, 510);
            this.groupFilter.Name = "groupFilter";
            this.groupFilter.Size = new System.Drawing.Size(443, 21);
            this.groupFilter.TabIndex = 5;
            this.groupFilter.TextChanged += new System.EventHandler(this.GroupFilter_TextChanged);
            // 
            // tbComment
            // 
            this.tbComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbComment.Location = new System.Drawing.Point(15, 304);
            this.tbComment.Name = "tbComment";
            this.tbComment.Size = new System.Drawing.Size(610, 21);
            this.tbComment.TabIndex = 4;
            // 
            // lblComment
            // 
            appearance5.BackColor = System.Drawing.Color.Transparent;
            this.lblComment.Appearance = appearance5;
            this.lblComment.AutoSize = true;
            this.lblComment.Location = new System.Drawing.Point(15, 284);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(74, 14);
            this.lblComment.TabIndex = 2;
            this.lblComment.Text = "Примечание:";
            // 
            // gbProfiles
            // 
            this.gbProfiles.Controls.Add(this.cbAutoloadProfile);
            this.gbProfiles.Controls.Add(this.cbFloatProfile);
            this.gbProfiles.Location = new System.Drawing.Point(91, 227);
            this.gbProfiles.Name = "gbProfiles";
            this.gbProfiles.Size = new System.Drawing.Size(534, 71);
            this.gbProfiles.TabIndex = 3;
            this.gbProfiles.Text = "Профили";
            // 
            // cbAutoloadProfile
            // 
            appearance6.BackColor = System.Drawing.Color.Transparent;
            this.cbAutoloadProfile.Appearance = appearance6;
            this.cbAutoloadProfile.AutoSize = true;
            this.cbAutoloadProfile.BackColor = System.Drawing.Color.Transparent;
            this.cbAutoloadProfile.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbAutoloadProfile.Location = new System.Drawing.Point(21, 44);
            this.cbAutoloadProfile.Name = "cbAutoloadProfile";
            this.cbAutoloadProfile.Size = new System.Drawing.Size(228, 17);
            this.cbAutoloadProfile.TabIndex = 1;
            this.cbAutoloadProfile.Text = "Загрузка профиля при первом запуске";
            this.cbAutoloadProfile.CheckedChanged += new System.EventHandler(this.cbAutoloadProfile_CheckedChanged);
            // 
            // cbFloatProfile
            // 
            appearance7.BackColor = System.Drawing.Color.Transparent;
            this.cbFloatProfile.Appearance = appearance7;
            this.cbFloatProfile.AutoSize = true;
            this.cbFloatProfile.BackColor = System.Drawing.Color.Transparent;
            this.cbFloatProfile.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbFloatProfile.Location = new System.Drawing.Point(21, 21);
            this.cbFloatProfile.Name = "cbFloatProfile";
            this.cbFloatProfile.Size = new System.Drawing.Size(157, 17);
            this.cbFloatProfile.TabIndex = 0;
            this.cbFloatProfile.Text = "Перемещаемый профиль";
            this.cbFloatProfile.CheckedChanged += new System.EventHandler(this.cbFloatProfile_CheckedChanged);
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Controls.Add(this.cbAdmArmBank);
            this.ultraGroupBox1.Controls.Add(this.cbAdmSys);
            this.ultraGroupBox1.Controls.Add(this.ultraGroupBox2);
            this.ultraGroupBox1.Location = new System.Drawing.Point(15, 124);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(610, 103);
            this.ultraGroupBox1.TabIndex = 0;
            this.ultraGroupBox1.Text = "Принадлежность администраторам";
            // 
            // cbAdmArmBank
            // 
            appearance8.BackColor = System.Drawing.Color.Transparent;
            this.cbAdmArmBank.Appearance = appearance8;
            this.cbAdmArmBank.AutoSize = true;
            this.cbAdmArmBank.BackColor = System.Drawing.Color.Transparent;
            this.cbAdmArmBank.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbAdmArmBank.Location = new System.Drawing.Point(257, 49);
            this.cbAdmArmBank.Name = "cbAdmArmBank";
            this.cbAdmArmBank.Size = new System.Drawing.Size(353, 17);
            this.cbAdmArmBank.TabIndex = 1;
            this.cbAdmArmBank.Text = "Работа с ЭОД (РКЦ/Банком), настройка автоматов комплекса";
            // 
            // cbAdmSys
            // 
            appearance9.BackColor = System.Drawing.Color.Transparent;
            this.cbAdmSys.Appearance = appearance9;
            this.cbAdmSys.AutoSize = true;
            this.cbAdmSys.BackColor = System.Drawing.Color.Transparent;
            this.cbAdmSys.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbAdmSys.Location = new System.Drawing.Point(257, 26);
            this.cbAdmSys.Name = "cbAdmSys";
            this.cbAdmSys.Size = new System.Drawing.Size(166, 17);
            this.cbAdmSys.TabIndex = 0;
            this.cbAdmSys.Text = "Системный администратор";
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.Controls.Add(this.rbAdmArm3);
            this.ultraGroupBox2.Controls.Add(this.rbAdmArm2);
            this.ultraGroupBox2.Controls.Add(this.rbAdmArm1);
            this.ultraGroupBox2.Location = new System.Drawing.Point(5, 19);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new System.Drawing.Size(246, 78);
            this.ultraGroupBox2.TabIndex = 0;
            // 
            // rbAdmArm3
            // 
            this.rbAdmArm3.AutoSize = true;
            this.rbAdmArm3.BackColor = System.Drawing.Color.Transparent;
            this.rbAdmArm3.Location = new System.Drawing.Point(8, 51);
            this.rbAdmArm3.Name = "rbAdmArm3";
            this.rbAdmArm3.Size = new System.Drawing.Size(163, 17);
            this.rbAdmArm3.TabIndex = 0;
            this.rbAdmArm3.TabStop = true;
            this.rbAdmArm3.Text = "Администратор комплекса";
            this.rbAdmArm3.UseVisualStyleBackColor = false;
            // 
            // rbAdmArm2
            // 
            this.rbAdmArm2.AutoSize = true;
            this.rbAdmArm2.BackColor = System.Drawing.Color.Transparent;
            this.rbAdmArm2.Location = new System.Drawing.Point(8, 31);
            this.rbAdmArm2.Name = "rbAdmArm2";
            this.rbAdmArm2.Size = new System.Drawing.Size(235, 17);
            this.rbAdmArm2.TabIndex = 2;
            this.rbAdmArm2.TabStop = true;
            this.rbAdmArm2.Text = "Пользователь с расширенными правами";
            this.rbAdmArm2.UseVisualStyleBackColor = false;
            this.rbAdmArm2.CheckedChanged += new System.EventHandler(this.rbAdmArm2_CheckedChanged);
            // 
            // rbAdmArm1
            // 
            this.rbAdmArm1.AutoSize = true;
            this.rbAdmArm1.BackColor = System.Drawing.Color.Transparent;
            this.rbAdmArm1.Location = new System.Drawing.Point(8, 10);
            this.rbAdmArm1.Name = "rbAdmArm1";
            this.rbAdmArm1.Size = new System.Drawing.Size(98, 17);
            this.rbAdmArm1.TabIndex = 1;
            this.rbAdmArm1.TabStop = true;
            this.rbAdmArm1.Text = "Пользователь";
            this.rbAdmArm1.UseVisualStyleBackColor = false;
            // 
            // FormEditUser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 543);
            this.Controls.Add(this.tbLogin);
            this.Controls.Add(this.ksPanel1);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(496, 519);
            this.Name = "FormEditUser";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Редактирование пользователя";
            this.Load += new System.EventHandler(this.FormEditUser_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FormEditUser_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormEditUser_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.tbLogin)).EndInit();
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbPasswordChange)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabGroups.ResumeLayout(false);
            this.tabAuditGroups.ResumeLayout(false);
            this.tabComplexes.ResumeLayout(false);
            this.tabExecutor.ResumeLayout(false);
            this.ksPanel2.ResumeLayout(false);
            this.ksPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.executorPhoneText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.executorPostText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.executorFioText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxPassword)).EndInit();
            this.groupBoxPassword.ResumeLayout(false);
            this.groupBoxPassword.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbPassword2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbProfiles)).EndInit();
            this.gbProfiles.ResumeLayout(false);
            this.gbProfiles.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbAutoloadProfile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFloatProfile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbAdmArmBank)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAdmSys)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            this.ultraGroupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Infragistics.Win.UltraWinEditors.UltraTextEditor tbLogin;
        private Allabex.Core.WinViews.Controls.KSPanel ksPanel1;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbAdmArmBank;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbAdmSys;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
        private System.Windows.Forms.RadioButton rbAdmArm3;
        private System.Windows.Forms.RadioButton rbAdmArm2;
        private System.Windows.Forms.RadioButton rbAdmArm1;
        private Infragistics.Win.Misc.UltraGroupBox gbProfiles;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbAutoloadProfile;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbFloatProfile;
        private Infragistics.Win.Misc.UltraLabel lblComment;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor tbComment;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor groupFilter;
        private Infragistics.Win.Misc.UltraButton ultraButton1;
        private Infragistics.Win.Misc.UltraButton btOK;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraGroupBox groupBoxPassword;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor tbPassword2;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor tbPassword;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabGroups;
        private System.Windows.Forms.ListView lvGroups;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.TabPage tabAuditGroups;
        private System.Windows.Forms.ListView lvAuditGroup;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.TabPage tabComplexes;
        private System.Windows.Forms.ListView lvComplexes;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbPasswordChange;
        private System.Windows.Forms.TabPage tabExecutor;
        private Allabex.Core.WinViews.Controls.KSPanel ksPanel2;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor executorPhoneText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor executorPostText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor executorFioText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
    }
}
