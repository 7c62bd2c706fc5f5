using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;

namespace Allabex.Core.MonoViews.Controls
{
    partial class ConnectionSettingsControl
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

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.connectionPanel = new MonoPanel();
            this.labelCertificate = new MonoLabel();
            this.buttonOpen = new MonoButton();
            this.uteCertificate = new MonoTextEditor();
            this.uteAppServer = new MonoTextEditor();
            this.btnInfo = new MonoButton();
            this.btnClear = new MonoButton();
            this.ksSeparatorLine3 = new KSSeparatorLine();
            this.ksSeparatorLine2 = new KSSeparatorLine();
            this.ksSeparatorLine1 = new KSSeparatorLine();
            this.uegbProxy = new MonoPanel();
            this.ProxyLogin = new MonoTextEditor();
            this.uteProxyServer = new MonoTextEditor();
            this.uteProxyPassword = new MonoTextEditor();
            this.label26 = new MonoLabel();
            this.label25 = new MonoLabel();
            this.UseDefaultProxy = new MonoCheckEditor();
            this.uteProxyServerPort = new MonoNumericUpDown();
            this.label7 = new MonoLabel();
            this.label8 = new MonoLabel();
            this.UseProxy = new MonoCheckEditor();
            this.uteAppServerPort = new MonoNumericUpDown();
            this.WebserviceTimeout = new MonoNumericUpDown();
            this.label30 = new MonoLabel();
            this.label11 = new MonoLabel();
            this.label10 = new MonoLabel();
            this.label6 = new MonoLabel();
            this.label5 = new MonoLabel();
            this.UseAppServer = new MonoCheckEditor();
            // 
            // connectionPanel
            // 
            this.connectionPanel.AutoSize = true;
            this.connectionPanel.Controls.Add(this.labelCertificate);
            this.connectionPanel.Controls.Add(this.buttonOpen);
            this.connectionPanel.Controls.Add(this.uteCertificate);
            this.connectionPanel.Controls.Add(this.uteAppServer);
            this.connectionPanel.Controls.Add(this.btnInfo);
            this.connectionPanel.Controls.Add(this.btnClear);
            this.connectionPanel.Controls.Add(this.ksSeparatorLine3);
            this.connectionPanel.Controls.Add(this.ksSeparatorLine2);
            this.connectionPanel.Controls.Add(this.ksSeparatorLine1);
            this.connectionPanel.Controls.Add(this.uegbProxy);
            this.connectionPanel.Controls.Add(this.UseProxy);
            this.connectionPanel.Controls.Add(this.uteAppServerPort);
            this.connectionPanel.Controls.Add(this.WebserviceTimeout);
            this.connectionPanel.Controls.Add(this.label30);
            this.connectionPanel.Controls.Add(this.label11);
            this.connectionPanel.Controls.Add(this.label10);
            this.connectionPanel.Controls.Add(this.label6);
            this.connectionPanel.Controls.Add(this.label5);
            this.connectionPanel.Controls.Add(this.UseAppServer);
            this.connectionPanel.Dock = MonoDockStyle.Top;
            this.connectionPanel.Location = new System.Drawing.Point(0, 0);
            this.connectionPanel.Name = "connectionPanel";
            this.connectionPanel.Size = new System.Drawing.Size(360, 322);
            this.connectionPanel.TabIndex = 1;
            // 
            // labelCertificate
            // 
            this.labelCertificate.AutoSize = true;
            this.labelCertificate.BackColor = System.Drawing.Color.Transparent;
            this.labelCertificate.ForeColor = System.Drawing.Color.Brown;
            this.labelCertificate.Location = new System.Drawing.Point(17, 263);
            this.labelCertificate.Name = "labelCertificate";
            this.labelCertificate.Size = new System.Drawing.Size(210, 13);
            this.labelCertificate.TabIndex = 63;
            this.labelCertificate.Text = "Срок действия сертификата истек!";
            this.labelCertificate.Visible = false;
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(250, 241);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(19, 19);
            this.buttonOpen.TabIndex = 12;
            this.buttonOpen.TabStop = false;
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // uteCertificate
            // 
            this.uteCertificate.BackColor = System.Drawing.Color.White;
            this.uteCertificate.ForeColor = System.Drawing.Color.Gray;
            this.uteCertificate.Location = new System.Drawing.Point(15, 240);
            this.uteCertificate.Name = "uteCertificate";
            this.uteCertificate.Size = new System.Drawing.Size(231, 20);
            this.uteCertificate.TabIndex = 11;
            // 
            // uteAppServer
            // 
            this.uteAppServer.Location = new System.Drawing.Point(84, 41);
            this.uteAppServer.Name = "uteAppServer";
            this.uteAppServer.Size = new System.Drawing.Size(166, 20);
            this.uteAppServer.TabIndex = 2;
            // 
            // btnInfo
            // 
            this.btnInfo.BackColor = System.Drawing.Color.Transparent;
            this.btnInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnInfo.Location = new System.Drawing.Point(273, 237);
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(75, 23);
            this.btnInfo.TabIndex = 13;
            this.btnInfo.Text = "Просмотр";
            // 
            // btnClear
            // 
            this.btnClear.BackColor = System.Drawing.Color.Transparent;
            this.btnClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnClear.Location = new System.Drawing.Point(273, 266);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 23);
            this.btnClear.TabIndex = 14;
            this.btnClear.Text = "Сброс";
            // 
            // ksSeparatorLine3
            // 
            this.ksSeparatorLine3.Location = new System.Drawing.Point(97, 221);
            this.ksSeparatorLine3.Name = "ksSeparatorLine3";
            this.ksSeparatorLine3.Orientation = MonoOrientation.Horizontal;
            this.ksSeparatorLine3.Size = new System.Drawing.Size(251, 2);
            this.ksSeparatorLine3.TabIndex = 62;
            this.ksSeparatorLine3.TabStop = false;
            // 
            // ksSeparatorLine2
            // 
            this.ksSeparatorLine2.Location = new System.Drawing.Point(188, 111);
            this.ksSeparatorLine2.Name = "ksSeparatorLine2";
            this.ksSeparatorLine2.Orientation = MonoOrientation.Horizontal;
            this.ksSeparatorLine2.Size = new System.Drawing.Size(160, 2);
            this.ksSeparatorLine2.TabIndex = 61;
            this.ksSeparatorLine2.TabStop = false;
            // 
            // ksSeparatorLine1
            // 
            this.ksSeparatorLine1.Location = new System.Drawing.Point(212, 23);
            this.ksSeparatorLine1.Name = "ksSeparatorLine1";
            this.ksSeparatorLine1.Orientation = MonoOrientation.Horizontal;
            this.ksSeparatorLine1.Size = new System.Drawing.Size(136, 2);
            this.ksSeparatorLine1.TabIndex = 60;
            this.ksSeparatorLine1.TabStop = false;
            // 
            // uegbProxy
            // 
            this.uegbProxy.Controls.Add(this.ProxyLogin);
            this.uegbProxy.Controls.Add(this.uteProxyServer);
            this.uegbProxy.Controls.Add(this.uteProxyPassword);
            this.uegbProxy.Controls.Add(this.label26);
            this.uegbProxy.Controls.Add(this.label25);
            this.uegbProxy.Controls.Add(this.UseDefaultProxy);
            this.uegbProxy.Controls.Add(this.uteProxyServerPort);
            this.uegbProxy.Controls.Add(this.label7);
            this.uegbProxy.Controls.Add(this.label8);
            this.uegbProxy.Location = new System.Drawing.Point(24, 120);
            this.uegbProxy.Name = "uegbProxy";
            this.uegbProxy.Size = new System.Drawing.Size(328, 89);
            this.uegbProxy.TabIndex = 59;
            // 
            // ProxyLogin
            // 
            this.ProxyLogin.Location = new System.Drawing.Point(60, 60);
            this.ProxyLogin.Name = "ProxyLogin";
            this.ProxyLogin.Size = new System.Drawing.Size(109, 20);
            this.ProxyLogin.TabIndex = 9;
            // 
            // uteProxyServer
            // 
            this.uteProxyServer.Location = new System.Drawing.Point(59, 31);
            this.uteProxyServer.Name = "uteProxyServer";
            this.uteProxyServer.Size = new System.Drawing.Size(167, 20);
            this.uteProxyServer.TabIndex = 7;
            // 
            // uteProxyPassword
            // 
            this.uteProxyPassword.Location = new System.Drawing.Point(225, 60);
            this.uteProxyPassword.Name = "uteProxyPassword";
            this.uteProxyPassword.Size = new System.Drawing.Size(98, 20);
            this.uteProxyPassword.TabIndex = 10;
            // 
            // label26
            // 
            this.label26.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(174, 63);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(48, 13);
            this.label26.TabIndex = 71;
            this.label26.BackColor = System.Drawing.Color.Transparent;
            this.label26.Text = "Пароль:";
            // 
            // label25
            // 
            this.label25.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(2, 63);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(32, 13);
            this.label25.TabIndex = 70;
            this.label25.BackColor = System.Drawing.Color.Transparent;
            this.label25.Text = "Имя:";
            // 
            // UseDefaultProxy
            // 
            this.UseDefaultProxy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.UseDefaultProxy.Location = new System.Drawing.Point(7, 4);
            this.UseDefaultProxy.Name = "UseDefaultProxy";
            this.UseDefaultProxy.Size = new System.Drawing.Size(315, 20);
            this.UseDefaultProxy.TabIndex = 6;
            this.UseDefaultProxy.Text = "Использовать настройки Internet Explorer";
            this.UseDefaultProxy.BackColor = System.Drawing.Color.Transparent;
            // 
            // uteProxyServerPort
            // 
            this.uteProxyServerPort.Location = new System.Drawing.Point(268, 31);
            this.uteProxyServerPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.uteProxyServerPort.Name = "uteProxyServerPort";
            this.uteProxyServerPort.Size = new System.Drawing.Size(55, 20);
            this.uteProxyServerPort.TabIndex = 8;
            this.uteProxyServerPort.TextAlign = MonoHorizontalAlignment.Right;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(227, 34);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(35, 13);
            this.label7.TabIndex = 61;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Text = "Порт:";
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(2, 34);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(47, 13);
            this.label8.TabIndex = 60;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Text = "Сервер:";
            // 
            // UseProxy
            // 
            this.UseProxy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.UseProxy.AutoSize = true;
            this.UseProxy.ForeColor = System.Drawing.Color.MediumBlue;
            this.UseProxy.Location = new System.Drawing.Point(10, 101);
            this.UseProxy.Name = "UseProxy";
            this.UseProxy.Size = new System.Drawing.Size(177, 17);
            this.UseProxy.TabIndex = 5;
            this.UseProxy.Text = "Использовать прокси-сервер";
            this.UseProxy.BackColor = System.Drawing.Color.Transparent;
            // 
            // uteAppServerPort
            // 
            this.uteAppServerPort.Location = new System.Drawing.Point(293, 41);
            this.uteAppServerPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.uteAppServerPort.Name = "uteAppServerPort";
            this.uteAppServerPort.Size = new System.Drawing.Size(55, 20);
            this.uteAppServerPort.TabIndex = 3;
            this.uteAppServerPort.TextAlign = MonoHorizontalAlignment.Right;
            // 
            // WebserviceTimeout
            // 
            this.WebserviceTimeout.Location = new System.Drawing.Point(178, 70);
            this.WebserviceTimeout.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.WebserviceTimeout.Name = "WebserviceTimeout";
            this.WebserviceTimeout.Size = new System.Drawing.Size(72, 20);
            this.WebserviceTimeout.TabIndex = 4;
            this.WebserviceTimeout.TextAlign = MonoHorizontalAlignment.Right;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.15094358F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label30.ForeColor = System.Drawing.Color.MediumBlue;
            this.label30.Location = new System.Drawing.Point(12, 214);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(85, 13);
            this.label30.TabIndex = 11;
            this.label30.BackColor = System.Drawing.Color.Transparent;
            this.label30.Text = "Настройка SSL";
            // 
            // label11
            // 
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(256, 74);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(42, 13);
            this.label11.TabIndex = 43;
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Text = "секунд";
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(29, 74);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(98, 13);
            this.label10.TabIndex = 41;
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Text = "Таймаут сервера:";
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(254, 44);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 13);
            this.label6.TabIndex = 33;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Text = "Порт:";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(29, 44);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(47, 13);
            this.label5.TabIndex = 32;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Text = "Сервер:";
            // 
            // UseAppServer
            // 
            this.UseAppServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.UseAppServer.AutoSize = true;
            this.UseAppServer.ForeColor = System.Drawing.Color.MediumBlue;
            this.UseAppServer.Location = new System.Drawing.Point(10, 14);
            this.UseAppServer.Name = "UseAppServer";
            this.UseAppServer.Size = new System.Drawing.Size(203, 17);
            this.UseAppServer.TabIndex = 1;
            this.UseAppServer.Text = "Использовать сервер приложений";
            this.UseAppServer.BackColor = System.Drawing.Color.Transparent;
            // 
            // ConnectionSettingsControl
            // 
            this.AutoSize = true;
            this.Controls.Add(this.connectionPanel);
            this.Name = "ConnectionSettingsControl";
            this.Size = new System.Drawing.Size(360, 322);
        }

        #endregion

        internal MonoCheckEditor UseDefaultProxy;
        internal MonoNumericUpDown uteProxyServerPort;
        private MonoLabel label7;
        private MonoLabel label8;
        internal MonoCheckEditor UseProxy;
        internal MonoNumericUpDown uteAppServerPort;
        internal MonoNumericUpDown WebserviceTimeout;
        private MonoLabel label11;
        private MonoLabel label10;
        private MonoLabel label6;
        private MonoLabel label5;
        internal MonoCheckEditor UseAppServer;
        private MonoPanel connectionPanel;
        internal MonoTextEditor uteProxyPassword;
        private MonoLabel label26;
        private MonoLabel label25;
        internal MonoTextEditor uteAppServer;
        private MonoLabel label30;
        private MonoTextEditor uteCertificate;
        internal MonoTextEditor ProxyLogin;
        internal MonoTextEditor uteProxyServer;
        private MonoPanel uegbProxy;
        private MonoButton btnInfo;
        private MonoButton btnClear;
        private KSSeparatorLine ksSeparatorLine3;
        private KSSeparatorLine ksSeparatorLine2;
        private KSSeparatorLine ksSeparatorLine1;
        private MonoLabel labelCertificate;
        internal MonoButton buttonOpen;
    }
}
