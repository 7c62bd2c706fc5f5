namespace Allabex.Core.MonoViews.UI
{
    partial class AboutView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutView));
            Allabex.Core.MonoControls.MonoAppearance monoAppearance1 = new Allabex.Core.MonoControls.MonoAppearance();
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.ultraPictureBox1 = new Allabex.Core.MonoControls.MonoPictureBox();
            this.ksPanel2 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.ksPanel4 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.picProgress2 = new Allabex.Core.MonoControls.MonoPictureBox();
            this.labelRegistr = new Allabex.Core.MonoControls.MonoLabel();
            this.linkHistoryVersion = new Allabex.Core.MonoControls.MonoLinkLabel();
            this.picProgress = new Allabex.Core.MonoControls.MonoPictureBox();
            this.linkLabelHistory = new Allabex.Core.MonoControls.MonoLinkLabel();
            this.labelAppServerVersion = new Allabex.Core.MonoControls.MonoLabel();
            this.labelAppServer = new Allabex.Core.MonoControls.MonoLabel();
            this.labelDB = new Allabex.Core.MonoControls.MonoLabel();
            this.labelServer = new Allabex.Core.MonoControls.MonoLabel();
            this.labelCopyright = new Allabex.Core.MonoControls.MonoLabel();
            this.labelName = new Allabex.Core.MonoControls.MonoLabel();
            this.uteAbout = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.ksPanel3 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.labelBrokerName = new Allabex.Core.MonoControls.MonoLabel();
            this.labelBrokerPhone = new Allabex.Core.MonoControls.MonoLabel();
            this.linkLabelBrokerWeb = new Allabex.Core.MonoControls.MonoLinkLabel();
            this.linkLabelBrokerEmail = new Allabex.Core.MonoControls.MonoLinkLabel();
            this.labelCompanyName = new Allabex.Core.MonoControls.MonoLabel();
            this.linkLabelWeb = new Allabex.Core.MonoControls.MonoLinkLabel();
            this.linkLabelEmail = new Allabex.Core.MonoControls.MonoLinkLabel();
            this.labelPhone = new Allabex.Core.MonoControls.MonoLabel();
            this.btClose = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btCopy = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.ksPanel1.SuspendLayout();
            this.ksPanel2.SuspendLayout();
            this.ksPanel4.SuspendLayout();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ultraPictureBox1);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Top;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(448, 72);
            this.ksPanel1.TabIndex = 0;
            // 
            // ultraPictureBox1
            // 
            this.ultraPictureBox1.AutoSize = true;
            this.ultraPictureBox1.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Top;
            this.ultraPictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("ultraPictureBox1.Image")));
            this.ultraPictureBox1.Location = new System.Drawing.Point(0, 0);
            this.ultraPictureBox1.MaintainAspectRatio = false;
            this.ultraPictureBox1.Margin = new Allabex.Core.MonoControls.MonoPadding(4);
            this.ultraPictureBox1.Name = "ultraPictureBox1";
            this.ultraPictureBox1.ScaleImage = Allabex.Core.MonoControls.MonoScaleImage.UpOnly;
            this.ultraPictureBox1.Size = new System.Drawing.Size(448, 70);
            this.ultraPictureBox1.SizeMode = Allabex.Core.MonoControls.MonoPictureBoxSizeMode.StretchImage;
            this.ultraPictureBox1.TabIndex = 67;
            this.ultraPictureBox1.UseAppStyling = false;
            // 
            // ksPanel2
            // 
            this.ksPanel2.AutoScroll = false;
            this.ksPanel2.Controls.Add(this.ksPanel4);
            this.ksPanel2.Controls.Add(this.ksPanel3);
            this.ksPanel2.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel2.Location = new System.Drawing.Point(0, 72);
            this.ksPanel2.Name = "ksPanel2";
            this.ksPanel2.Size = new System.Drawing.Size(448, 273);
            this.ksPanel2.TabIndex = 1;
            // 
            // ksPanel4
            // 
            this.ksPanel4.AutoScroll = false;
            this.ksPanel4.Controls.Add(this.picProgress2);
            this.ksPanel4.Controls.Add(this.labelRegistr);
            this.ksPanel4.Controls.Add(this.linkHistoryVersion);
            this.ksPanel4.Controls.Add(this.picProgress);
            this.ksPanel4.Controls.Add(this.linkLabelHistory);
            this.ksPanel4.Controls.Add(this.labelAppServerVersion);
            this.ksPanel4.Controls.Add(this.labelAppServer);
            this.ksPanel4.Controls.Add(this.labelDB);
            this.ksPanel4.Controls.Add(this.labelServer);
            this.ksPanel4.Controls.Add(this.labelCopyright);
            this.ksPanel4.Controls.Add(this.labelName);
            this.ksPanel4.Controls.Add(this.uteAbout);
            this.ksPanel4.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel4.Location = new System.Drawing.Point(0, 0);
            this.ksPanel4.Name = "ksPanel4";
            this.ksPanel4.Size = new System.Drawing.Size(448, 175);
            this.ksPanel4.TabIndex = 1;
            this.ksPanel4.UseAppStyling = false;
            // 
            // picProgress2
            // 
            this.picProgress2.Image = global::Allabex.Core.MonoViews.Properties.Resources.ajax_loader4;
            this.picProgress2.Location = new System.Drawing.Point(12, 111);
            this.picProgress2.Name = "picProgress2";
            this.picProgress2.Size = new System.Drawing.Size(20, 20);
            this.picProgress2.TabIndex = 87;
            this.picProgress2.TabStop = false;
            // 
            // labelRegistr
            // 
            this.labelRegistr.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.labelRegistr.AutoSize = true;
            this.labelRegistr.BackColor = System.Drawing.Color.Transparent;
            this.labelRegistr.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelRegistr.Location = new System.Drawing.Point(10, 112);
            this.labelRegistr.Name = "labelRegistr";
            this.labelRegistr.Size = new System.Drawing.Size(75, 13);
            this.labelRegistr.TabIndex = 86;
            this.labelRegistr.Text = "Регистрация:";
            // 
            // linkHistoryVersion
            // 
            this.linkHistoryVersion.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.linkHistoryVersion.AutoSize = true;
            this.linkHistoryVersion.BackColor = System.Drawing.Color.Transparent;
            this.linkHistoryVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.linkHistoryVersion.Location = new System.Drawing.Point(10, 95);
            this.linkHistoryVersion.Name = "linkHistoryVersion";
            this.linkHistoryVersion.Size = new System.Drawing.Size(59, 17);
            this.linkHistoryVersion.TabIndex = 85;
            this.linkHistoryVersion.TabStop = true;
            this.linkHistoryVersion.Text = "Версия {0}";
            this.linkHistoryVersion.UseCompatibleTextRendering = true;
            // 
            // picProgress
            // 
            this.picProgress.Image = global::Allabex.Core.MonoViews.Properties.Resources.ajax_loader4;
            this.picProgress.Location = new System.Drawing.Point(13, 150);
            this.picProgress.Name = "picProgress";
            this.picProgress.Size = new System.Drawing.Size(20, 20);
            this.picProgress.TabIndex = 84;
            this.picProgress.TabStop = false;
            // 
            // linkLabelHistory
            // 
            this.linkLabelHistory.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.linkLabelHistory.AutoSize = true;
            this.linkLabelHistory.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelHistory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.linkLabelHistory.Location = new System.Drawing.Point(10, 26);
            this.linkLabelHistory.Name = "linkLabelHistory";
            this.linkLabelHistory.Size = new System.Drawing.Size(59, 17);
            this.linkLabelHistory.TabIndex = 83;
            this.linkLabelHistory.TabStop = true;
            this.linkLabelHistory.Text = "Версия {0}";
            this.linkLabelHistory.UseCompatibleTextRendering = true;
            // 
            // labelAppServerVersion
            // 
            this.labelAppServerVersion.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.labelAppServerVersion.AutoSize = true;
            this.labelAppServerVersion.BackColor = System.Drawing.Color.Transparent;
            this.labelAppServerVersion.Location = new System.Drawing.Point(10, 151);
            this.labelAppServerVersion.Name = "labelAppServerVersion";
            this.labelAppServerVersion.Size = new System.Drawing.Size(47, 13);
            this.labelAppServerVersion.TabIndex = 82;
            this.labelAppServerVersion.Text = "Версия:";
            // 
            // labelAppServer
            // 
            this.labelAppServer.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.labelAppServer.AutoSize = true;
            this.labelAppServer.BackColor = System.Drawing.Color.Transparent;
            this.labelAppServer.Location = new System.Drawing.Point(10, 136);
            this.labelAppServer.Name = "labelAppServer";
            this.labelAppServer.Size = new System.Drawing.Size(112, 13);
            this.labelAppServer.TabIndex = 81;
            this.labelAppServer.Text = "Сервер приложений:";
            // 
            // labelDB
            // 
            this.labelDB.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.labelDB.AutoSize = true;
            this.labelDB.BackColor = System.Drawing.Color.Transparent;
            this.labelDB.Location = new System.Drawing.Point(10, 80);
            this.labelDB.Name = "labelDB";
            this.labelDB.Size = new System.Drawing.Size(75, 13);
            this.labelDB.TabIndex = 80;
            this.labelDB.Text = "База данных:";
            // 
            // labelServer
            // 
            this.labelServer.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.labelServer.AutoSize = true;
            this.labelServer.BackColor = System.Drawing.Color.Transparent;
            this.labelServer.Location = new System.Drawing.Point(10, 65);
            this.labelServer.Name = "labelServer";
            this.labelServer.Size = new System.Drawing.Size(47, 13);
            this.labelServer.TabIndex = 79;
            this.labelServer.Text = "Сервер:";
            // 
            // labelCopyright
            // 
            this.labelCopyright.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.labelCopyright.AutoSize = true;
            this.labelCopyright.BackColor = System.Drawing.Color.Transparent;
            this.labelCopyright.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCopyright.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelCopyright.Location = new System.Drawing.Point(10, 41);
            this.labelCopyright.Name = "labelCopyright";
            this.labelCopyright.Size = new System.Drawing.Size(54, 13);
            this.labelCopyright.TabIndex = 78;
            this.labelCopyright.Text = "Copyright";
            // 
            // labelName
            // 
            this.labelName.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.labelName.AutoSize = true;
            this.labelName.BackColor = System.Drawing.Color.Transparent;
            this.labelName.Location = new System.Drawing.Point(10, 11);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(35, 13);
            this.labelName.TabIndex = 77;
            this.labelName.Text = "Name";
            // 
            // uteAbout
            // 
            monoAppearance1.BackColor = System.Drawing.Color.White;
            this.uteAbout.Appearance = monoAppearance1;
            this.uteAbout.BackColor = System.Drawing.Color.White;
            this.uteAbout.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.uteAbout.Location = new System.Drawing.Point(0, 0);
            this.uteAbout.Margin = new Allabex.Core.MonoControls.MonoPadding(6);
            this.uteAbout.Multiline = true;
            this.uteAbout.Name = "uteAbout";
            this.uteAbout.ReadOnly = true;
            this.uteAbout.Size = new System.Drawing.Size(448, 175);
            this.uteAbout.TabIndex = 76;
            this.uteAbout.Text = "ultraTextEditor1";
            this.uteAbout.WordWrap = false;
            // 
            // ksPanel3
            // 
            this.ksPanel3.AutoScroll = false;
            this.ksPanel3.Controls.Add(this.labelBrokerName);
            this.ksPanel3.Controls.Add(this.labelBrokerPhone);
            this.ksPanel3.Controls.Add(this.linkLabelBrokerWeb);
            this.ksPanel3.Controls.Add(this.linkLabelBrokerEmail);
            this.ksPanel3.Controls.Add(this.labelCompanyName);
            this.ksPanel3.Controls.Add(this.linkLabelWeb);
            this.ksPanel3.Controls.Add(this.linkLabelEmail);
            this.ksPanel3.Controls.Add(this.labelPhone);
            this.ksPanel3.Controls.Add(this.btClose);
            this.ksPanel3.Controls.Add(this.btCopy);
            this.ksPanel3.Dock = Allabex.Core.MonoControls.MonoDockStyle.Bottom;
            this.ksPanel3.Location = new System.Drawing.Point(0, 175);
            this.ksPanel3.Name = "ksPanel3";
            this.ksPanel3.Size = new System.Drawing.Size(448, 98);
            this.ksPanel3.TabIndex = 0;
            // 
            // labelBrokerName
            // 
            this.labelBrokerName.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.labelBrokerName.BackColor = System.Drawing.Color.Transparent;
            this.labelBrokerName.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelBrokerName.ForeColor = System.Drawing.Color.Navy;
            this.labelBrokerName.Location = new System.Drawing.Point(218, 5);
            this.labelBrokerName.Name = "labelBrokerName";
            this.labelBrokerName.Size = new System.Drawing.Size(218, 12);
            this.labelBrokerName.TabIndex = 90;
            this.labelBrokerName.Text = "Представитель:";
            // 
            // labelBrokerPhone
            // 
            this.labelBrokerPhone.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.labelBrokerPhone.BackColor = System.Drawing.Color.Transparent;
            this.labelBrokerPhone.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelBrokerPhone.ForeColor = System.Drawing.Color.Navy;
            this.labelBrokerPhone.Location = new System.Drawing.Point(218, 19);
            this.labelBrokerPhone.Name = "labelBrokerPhone";
            this.labelBrokerPhone.Size = new System.Drawing.Size(218, 12);
            this.labelBrokerPhone.TabIndex = 87;
            this.labelBrokerPhone.Text = "Телефон:";
            // 
            // linkLabelBrokerWeb
            // 
            this.linkLabelBrokerWeb.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.linkLabelBrokerWeb.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelBrokerWeb.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.linkLabelBrokerWeb.ForeColor = System.Drawing.Color.Navy;
            this.linkLabelBrokerWeb.Location = new System.Drawing.Point(218, 33);
            this.linkLabelBrokerWeb.Name = "linkLabelBrokerWeb";
            this.linkLabelBrokerWeb.Size = new System.Drawing.Size(218, 12);
            this.linkLabelBrokerWeb.TabIndex = 88;
            this.linkLabelBrokerWeb.TabStop = true;
            this.linkLabelBrokerWeb.Text = "www";
            this.linkLabelBrokerWeb.LinkClicked += new Allabex.Core.MonoControls.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // linkLabelBrokerEmail
            // 
            this.linkLabelBrokerEmail.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.linkLabelBrokerEmail.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelBrokerEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.linkLabelBrokerEmail.ForeColor = System.Drawing.Color.Navy;
            this.linkLabelBrokerEmail.Location = new System.Drawing.Point(218, 47);
            this.linkLabelBrokerEmail.Name = "linkLabelBrokerEmail";
            this.linkLabelBrokerEmail.Size = new System.Drawing.Size(218, 13);
            this.linkLabelBrokerEmail.TabIndex = 89;
            this.linkLabelBrokerEmail.TabStop = true;
            this.linkLabelBrokerEmail.Text = "E-mail";
            this.linkLabelBrokerEmail.LinkClicked += new Allabex.Core.MonoControls.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // labelCompanyName
            // 
            this.labelCompanyName.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            this.labelCompanyName.AutoSize = true;
            this.labelCompanyName.BackColor = System.Drawing.Color.Transparent;
            this.labelCompanyName.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCompanyName.ForeColor = System.Drawing.Color.Navy;
            this.labelCompanyName.Location = new System.Drawing.Point(12, 5);
            this.labelCompanyName.Name = "labelCompanyName";
            this.labelCompanyName.Size = new System.Drawing.Size(94, 12);
            this.labelCompanyName.TabIndex = 86;
            this.labelCompanyName.Text = "© OOO \"Альфатех\"";
            // 
            // linkLabelWeb
            // 
            this.linkLabelWeb.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            this.linkLabelWeb.AutoSize = true;
            this.linkLabelWeb.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelWeb.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.linkLabelWeb.ForeColor = System.Drawing.Color.Navy;
            this.linkLabelWeb.Location = new System.Drawing.Point(12, 33);
            this.linkLabelWeb.Name = "linkLabelWeb";
            this.linkLabelWeb.Size = new System.Drawing.Size(29, 12);
            this.linkLabelWeb.TabIndex = 84;
            this.linkLabelWeb.TabStop = true;
            this.linkLabelWeb.Text = "www";
            this.linkLabelWeb.LinkClicked += new Allabex.Core.MonoControls.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // linkLabelEmail
            // 
            this.linkLabelEmail.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            this.linkLabelEmail.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.linkLabelEmail.ForeColor = System.Drawing.Color.Navy;
            this.linkLabelEmail.Location = new System.Drawing.Point(12, 47);
            this.linkLabelEmail.Name = "linkLabelEmail";
            this.linkLabelEmail.Size = new System.Drawing.Size(128, 13);
            this.linkLabelEmail.TabIndex = 85;
            this.linkLabelEmail.TabStop = true;
            this.linkLabelEmail.Text = "E-mail";
            this.linkLabelEmail.LinkClicked += new Allabex.Core.MonoControls.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // labelPhone
            // 
            this.labelPhone.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            this.labelPhone.AutoSize = true;
            this.labelPhone.BackColor = System.Drawing.Color.Transparent;
            this.labelPhone.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelPhone.ForeColor = System.Drawing.Color.Navy;
            this.labelPhone.Location = new System.Drawing.Point(11, 19);
            this.labelPhone.Name = "labelPhone";
            this.labelPhone.Size = new System.Drawing.Size(47, 12);
            this.labelPhone.TabIndex = 83;
            this.labelPhone.Text = "Телефон:";
            // 
            // btClose
            // 
            this.btClose.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.btClose.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.OK;
            this.btClose.Location = new System.Drawing.Point(361, 63);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(75, 23);
            this.btClose.TabIndex = 77;
            this.btClose.Text = "Закрыть";
            // 
            // btCopy
            // 
            this.btCopy.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.btCopy.Location = new System.Drawing.Point(262, 63);
            this.btCopy.Name = "btCopy";
            this.btCopy.Size = new System.Drawing.Size(93, 23);
            this.btCopy.TabIndex = 76;
            this.btCopy.Text = "Копировать >>";
            this.btCopy.Click += new System.EventHandler(this.btCopy_Click);
            // 
            // AboutView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.CancelButton = this.btClose;
            this.Size = new System.Drawing.Size(448, 345);
            this.Controls.Add(this.ksPanel2);
            this.Controls.Add(this.ksPanel1);
            this.FormBorderStyle = Allabex.Core.MonoControls.MonoFormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutView";
            this.ShowInTaskbar = false;
            this.StartPosition = Allabex.Core.MonoControls.MonoFormStartPosition.CenterParent;
            this.Text = "О программе";
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            this.ksPanel2.ResumeLayout(false);
            this.ksPanel4.ResumeLayout(false);
            this.ksPanel4.PerformLayout();

        }

        #endregion

        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
        private Allabex.Core.MonoControls.MonoPictureBox ultraPictureBox1;
        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel2;
        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel3;
        private Allabex.Core.MonoControls.MonoLabel labelBrokerName;
        private Allabex.Core.MonoControls.MonoLabel labelBrokerPhone;
        private Allabex.Core.MonoControls.MonoLinkLabel linkLabelBrokerWeb;
        private Allabex.Core.MonoControls.MonoLinkLabel linkLabelBrokerEmail;
        private Allabex.Core.MonoControls.MonoLabel labelCompanyName;
        private Allabex.Core.MonoControls.MonoLinkLabel linkLabelWeb;
        private Allabex.Core.MonoControls.MonoLinkLabel linkLabelEmail;
        private Allabex.Core.MonoControls.MonoLabel labelPhone;
        private Allabex.Core.MonoControls.Misc.MonoButton btClose;
        private Allabex.Core.MonoControls.Misc.MonoButton btCopy;
        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel4;
        private Allabex.Core.MonoControls.MonoLinkLabel linkHistoryVersion;
        private Allabex.Core.MonoControls.MonoPictureBox picProgress;
        private Allabex.Core.MonoControls.MonoLinkLabel linkLabelHistory;
        private Allabex.Core.MonoControls.MonoLabel labelAppServerVersion;
        private Allabex.Core.MonoControls.MonoLabel labelAppServer;
        private Allabex.Core.MonoControls.MonoLabel labelDB;
        private Allabex.Core.MonoControls.MonoLabel labelServer;
        private Allabex.Core.MonoControls.MonoLabel labelCopyright;
        private Allabex.Core.MonoControls.MonoLabel labelName;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor uteAbout;
        private Allabex.Core.MonoControls.MonoLabel labelRegistr;
        private Allabex.Core.MonoControls.MonoPictureBox picProgress2;
    }
}
