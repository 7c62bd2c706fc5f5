namespace Allabex.Core.MonoViews.UI
{
    using Allabex.Core;
    using Allabex.Core.DomainObjects;
    using Allabex.Core.MonoControls;
    using Allabex.Core.MonoControls.Misc;
    using Allabex.Core.MonoControls.MonoGtkEditors;
    using Allabex.Core.MonoViews.Controls;
    using Allabex.Core.MonoViews.UI.Abstract;
    using Allabex.Core.ResourceProvider;
    using Allabex.Core.Utils;
    using System;
    using System.ComponentModel;
    using System.Drawing;

    public class BrokerEditView : NestedFormView
    {
        private ProjectClass projectClass;
        private KSPanel ksPanel1;
        private MonoButton ultraButton2;
        private MonoButton ultraButton1;
        private MonoTextEditor uteEmail;
        private MonoLabel label4;
        private MonoTextEditor uteWeb;
        private MonoLabel label3;
        private MonoTextEditor utePhone;
        private MonoLabel label2;
        private MonoTextEditor uteName;
        private MonoLabel label1;
        private MonoLabel label5;
        private MonoGroupBox ultraGroupBox1;

        public ProjectClass ProjectClass
        {
            get
            {
                return this.projectClass;
            }
            set
            {
                this.projectClass = value;
            }
        }

        private IContainer components = null;

        public BrokerEditView(ProjectClass projectClass)
        {
            this.InitializeComponent();
            this.ProjectClass = projectClass; 
        }
        private void BrokerEditView_Load(object sender, EventArgs e)
        {
            Icon = ResourceProvider.LoadIcon("allabex");

            if (ProjectClass != null)
            {
                uteName.Text = ProjectClass.BrokerName;
                utePhone.Text = ProjectClass.BrokerPhone;
                uteWeb.Text = ProjectClass.BrokerWeb;
                uteEmail.Text = ProjectClass.BrokerEmail;
            }
        }

        private void BrokerEditView_FormClosing(object sender, MonoFormClosingEventArgs e)
        {
            if (ProjectClass != null && this.DialogResult == MonoDialogResult.OK)
            {
                ProjectClass.BrokerName = uteName.Text;
                ProjectClass.BrokerPhone = utePhone.Text;
                ProjectClass.BrokerWeb = uteWeb.Text; 
                ProjectClass.BrokerEmail = uteEmail.Text; 
            }
        }

        private void uteEmail_Leave(object sender, EventArgs e)
        {
            string s = ((MonoTextEditor)sender).Text;

            if (!string.IsNullOrEmpty(s) && !s.Contains("@"))
            {
                ChooseBox.Show("Введен неверный формат электронной почты", "Ввод данных", ChooseIcons.Warning);
                ((MonoTextEditor)sender).Focus();
            }
        }
        

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ksPanel1 = new KSPanel();
            this.ultraGroupBox1 = new MonoGroupBox();
            this.uteName = new MonoTextEditor();
            this.label1 = new MonoLabel();
            this.label5 = new MonoLabel();
            this.uteWeb = new MonoTextEditor();
            this.label4 = new MonoLabel();
            this.label2 = new MonoLabel();
            this.label3 = new MonoLabel();
            this.utePhone = new MonoTextEditor();
            this.uteEmail = new MonoTextEditor();
            this.ultraButton2 = new MonoButton();
            this.ultraButton1 = new MonoButton();
            ((MonoControl)this.ksPanel1).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            ((MonoControl)this.ultraGroupBox1).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uteName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteWeb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.utePhone)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteEmail)).BeginInit();
            this.SuspendLayout();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            ((MonoControl)this.ksPanel1).Controls.Add((MonoControl)this.ultraGroupBox1);
            ((MonoControl)this.ksPanel1).Controls.Add((MonoControl)this.ultraButton2);
            ((MonoControl)this.ksPanel1).Controls.Add((MonoControl)this.ultraButton1);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            ((MonoControl)this.ksPanel1).Location = new System.Drawing.Point(0, 0);
            ((MonoControl)this.ksPanel1).Name = "ksPanel1";
            ((MonoControl)this.ksPanel1).Size = new System.Drawing.Size(438, 266);
            ((MonoControl)this.ksPanel1).TabIndex = 0;
            // 
            // ultraGroupBox1
            // 
            ((MonoControl)this.ultraGroupBox1).Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            ((MonoControl)this.ultraGroupBox1).Controls.Add((MonoControl)this.uteName);
            ((MonoControl)this.ultraGroupBox1).Controls.Add((MonoControl)this.label1);
            ((MonoControl)this.ultraGroupBox1).Controls.Add((MonoControl)this.label5);
            ((MonoControl)this.ultraGroupBox1).Controls.Add((MonoControl)this.uteWeb);
            ((MonoControl)this.ultraGroupBox1).Controls.Add((MonoControl)this.label4);
            ((MonoControl)this.ultraGroupBox1).Controls.Add((MonoControl)this.label2);
            ((MonoControl)this.ultraGroupBox1).Controls.Add((MonoControl)this.label3);
            ((MonoControl)this.ultraGroupBox1).Controls.Add((MonoControl)this.utePhone);
            ((MonoControl)this.ultraGroupBox1).Controls.Add((MonoControl)this.uteEmail);
            ((MonoControl)this.ultraGroupBox1).Location = new System.Drawing.Point(12, 12);
            ((MonoControl)this.ultraGroupBox1).Name = "ultraGroupBox1";
            ((MonoControl)this.ultraGroupBox1).Size = new System.Drawing.Size(414, 210);
            ((MonoControl)this.ultraGroupBox1).TabIndex = 9;
            this.ultraGroupBox1.Text = "Представитель Peldera";
            // 
            // uteName
            // 
            ((MonoControl)this.uteName).Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            ((MonoControl)this.uteName).Location = new System.Drawing.Point(72, 25);
            ((MonoControl)this.uteName).Name = "uteName";
            ((MonoControl)this.uteName).Size = new System.Drawing.Size(336, 21);
            ((MonoControl)this.uteName).TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            ((MonoControl)this.label1).Location = new System.Drawing.Point(6, 29);
            ((MonoControl)this.label1).Name = "label1";
            ((MonoControl)this.label1).Size = new System.Drawing.Size(60, 13);
            ((MonoControl)this.label1).TabIndex = 0;
            this.label1.Text = "Название:";
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            ((MonoControl)this.label5).Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            this.label5.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            ((MonoControl)this.label5).Location = new System.Drawing.Point(6, 146);
            ((MonoControl)this.label5).Name = "label5";
            ((MonoControl)this.label5).Size = new System.Drawing.Size(402, 40);
            ((MonoControl)this.label5).TabIndex = 7;
            this.label5.Text = "Указанные реквизиты будут отображаться в окне \"О программе\".\r\nЭлектронный адрес (Email) представителя также будет использоваться в качестве адреса для отправки отчетов об ошибке.\r\n";
            // 
            // uteWeb
            // 
            ((MonoControl)this.uteWeb).Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            ((MonoControl)this.uteWeb).Location = new System.Drawing.Point(72, 79);
            ((MonoControl)this.uteWeb).Name = "uteWeb";
            ((MonoControl)this.uteWeb).Size = new System.Drawing.Size(336, 21);
            ((MonoControl)this.uteWeb).TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            ((MonoControl)this.label4).Location = new System.Drawing.Point(6, 110);
            ((MonoControl)this.label4).Name = "label4";
            ((MonoControl)this.label4).Size = new System.Drawing.Size(35, 13);
            ((MonoControl)this.label4).TabIndex = 6;
            this.label4.Text = "Email:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            ((MonoControl)this.label2).Location = new System.Drawing.Point(6, 56);
            ((MonoControl)this.label2).Name = "label2";
            ((MonoControl)this.label2).Size = new System.Drawing.Size(55, 13);
            ((MonoControl)this.label2).TabIndex = 2;
            this.label2.Text = "Телефон:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            ((MonoControl)this.label3).Location = new System.Drawing.Point(6, 83);
            ((MonoControl)this.label3).Name = "label3";
            ((MonoControl)this.label3).Size = new System.Drawing.Size(34, 13);
            ((MonoControl)this.label3).TabIndex = 4;
            this.label3.Text = "Сайт:";
            // 
            // utePhone
            // 
            ((MonoControl)this.utePhone).Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            ((MonoControl)this.utePhone).Location = new System.Drawing.Point(72, 52);
            ((MonoControl)this.utePhone).Name = "utePhone";
            ((MonoControl)this.utePhone).Size = new System.Drawing.Size(336, 21);
            ((MonoControl)this.utePhone).TabIndex = 3;
            // 
            // uteEmail
            // 
            ((MonoControl)this.uteEmail).Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            ((MonoControl)this.uteEmail).Location = new System.Drawing.Point(72, 106);
            ((MonoControl)this.uteEmail).Name = "uteEmail";
            ((MonoControl)this.uteEmail).Size = new System.Drawing.Size(336, 21);
            ((MonoControl)this.uteEmail).TabIndex = 5;
            this.uteEmail.Leave += new EventHandler(this.uteEmail_Leave);
            // 
            // ultraButton2
            // 
            ((MonoControl)this.ultraButton2).Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.ultraButton2.DialogResult = MonoDialogResult.OK;
            ((MonoControl)this.ultraButton2).Location = new System.Drawing.Point(270, 231);
            ((MonoControl)this.ultraButton2).Name = "ultraButton2";
            ((MonoControl)this.ultraButton2).Size = new System.Drawing.Size(75, 23);
            ((MonoControl)this.ultraButton2).TabIndex = 6;
            this.ultraButton2.Text = "OK";
            // 
            // ultraButton1
            // 
            ((MonoControl)this.ultraButton1).Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.ultraButton1.DialogResult = MonoDialogResult.Cancel;
            ((MonoControl)this.ultraButton1).Location = new System.Drawing.Point(351, 231);
            ((MonoControl)this.ultraButton1).Name = "ultraButton1";
            ((MonoControl)this.ultraButton1).Size = new System.Drawing.Size(75, 23);
            ((MonoControl)this.ultraButton1).TabIndex = 1;
            this.ultraButton1.Text = "Отмена";
            // 
            // BrokerEditView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Caption = "Дополнительно";
            this.Size = new System.Drawing.Size(438, 266);
            this.Controls.Add((MonoControl)this.ksPanel1);
            this.FormBorderStyle = MonoFormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BrokerEditView";
            this.StartPosition = MonoFormStartPosition.CenterParent;
            this.Text = "Дополнительно";
            this.Load += new EventHandler(this.BrokerEditView_Load);
            this.FormClosing += new MonoForm.FormClosingEventHandler(this.BrokerEditView_FormClosing);
            ((MonoControl)this.ksPanel1).ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            ((MonoControl)this.ultraGroupBox1).ResumeLayout(false);
            ((MonoControl)this.ultraGroupBox1).PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uteName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteWeb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utePhone)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteEmail)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
