namespace Allabex.SqlAdministrator.WinViews.Forms
{
    partial class FormRestoreUsers
    {
        private const string HELP_ID_USER = "26010201040701";

        private const string HELP_ID_ALL = "26010201030404";

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor uteDbInfo;
        private Infragistics.Win.Misc.UltraButton ubClose;
        private Allabex.Core.WinViews.Controls.KSPanel ksPanel1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRestoreUsers));
            this.uteDbInfo = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ubClose = new Infragistics.Win.Misc.UltraButton();
            this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
            ((System.ComponentModel.ISupportInitialize)(this.uteDbInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // uteDbInfo
            // 
            this.uteDbInfo.AlphaBlendMode = ((Infragistics.Win.AlphaBlendMode)(1));
            this.uteDbInfo.AlwaysInEditMode = true;
            this.uteDbInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.uteDbInfo.AutoSize = false;
            this.uteDbInfo.DisplayStyle = ((Infragistics.Win.EmbeddableElementDisplayStyle)(4));
            this.uteDbInfo.Location = new System.Drawing.Point(9, 10);
            this.uteDbInfo.Margin = new System.Windows.Forms.Padding(2);
            this.uteDbInfo.Multiline = true;
            this.uteDbInfo.Name = "uteDbInfo";
            this.uteDbInfo.ReadOnly = true;
            this.uteDbInfo.Scrollbars = System.Windows.Forms.ScrollBars.Both;
            this.uteDbInfo.Size = new System.Drawing.Size(451, 322);
            this.uteDbInfo.TabIndex = 0;
            this.uteDbInfo.WordWrap = false;
            // 
            // ubClose
            // 
            this.ubClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubClose.ButtonStyle = ((Infragistics.Win.UIElementButtonStyle)(16));
            this.ubClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ubClose.Location = new System.Drawing.Point(385, 343);
            this.ubClose.Margin = new System.Windows.Forms.Padding(2);
            this.ubClose.Name = "ubClose";
            this.ubClose.Size = new System.Drawing.Size(75, 23);
            this.ubClose.TabIndex = 3;
            this.ubClose.Text = "Закрыть";
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(469, 375);
            this.ksPanel1.TabIndex = 5;
            // 
            // FormRestoreUsers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ubClose;
            this.ClientSize = new System.Drawing.Size(469, 375);
            this.Controls.Add(this.ubClose);
            this.Controls.Add(this.uteDbInfo);
            this.Controls.Add(this.ksPanel1);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormRestoreUsers";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Восстановление пользователей";
            this.Load += new System.EventHandler(this.FormRestoreUsers_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FormRestoreUsers_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormRestoreUsers_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.uteDbInfo)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
