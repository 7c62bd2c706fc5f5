namespace Allabex.SqlAdministrator.WinViews.Forms
{
    partial class FormRepairDataBase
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRepairDataBase));
            this.uteServerInfo = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ubSave = new Infragistics.Win.Misc.UltraButton();
            this.ubRefresh = new Infragistics.Win.Misc.UltraButton();
            this.ubCancel = new Infragistics.Win.Misc.UltraButton();
            this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
            ((System.ComponentModel.ISupportInitialize)(this.uteServerInfo)).BeginInit();
            this.SuspendLayout();
            //
            // uteServerInfo
            //
            this.uteServerInfo.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.InDesigner;
            this.uteServerInfo.AlwaysInEditMode = true;
            this.uteServerInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.uteServerInfo.AutoSize = false;
            this.uteServerInfo.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Standard;
            this.uteServerInfo.Location = new System.Drawing.Point(9, 10);
            this.uteServerInfo.Margin = new System.Windows.Forms.Padding(2);
            this.uteServerInfo.Multiline = true;
            this.uteServerInfo.Name = "uteServerInfo";
            this.uteServerInfo.ReadOnly = true;
            this.uteServerInfo.Scrollbars = System.Windows.Forms.ScrollBars.Both;
            this.uteServerInfo.Size = new System.Drawing.Size(451, 314);
            this.uteServerInfo.TabIndex = 0;
            this.uteServerInfo.WordWrap = false;
            //
            // ubSave
            //
            this.ubSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubSave.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.ubSave.Location = new System.Drawing.Point(305, 339);
            this.ubSave.Margin = new System.Windows.Forms.Padding(2);
            this.ubSave.Name = "ubSave";
            this.ubSave.Size = new System.Drawing.Size(75, 23);
            this.ubSave.TabIndex = 1;
            this.ubSave.Text = "Сохранить";
            this.ubSave.Click += new System.EventHandler(this.ubSave_Click);
            //
            // ubRefresh
            //
            this.ubRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ubRefresh.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.ubRefresh.Location = new System.Drawing.Point(9, 339);
            this.ubRefresh.Margin = new System.Windows.Forms.Padding(2);
            this.ubRefresh.Name = "ubRefresh";
            this.ubRefresh.Size = new System.Drawing.Size(75, 23);
            this.ubRefresh.TabIndex = 3;
            this.ubRefresh.Text = "Обновить";
            this.ubRefresh.Click += new System.EventHandler(this.ubRefresh_Click);
            //
            // ubCancel
            //
            this.ubCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.ubCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ubCancel.Location = new System.Drawing.Point(385, 339);
            this.ubCancel.Margin = new System.Windows.Forms.Padding(2);
            this.ubCancel.Name = "ubCancel";
            this.ubCancel.Size = new System.Drawing.Size(75, 23);
            this.ubCancel.TabIndex = 2;
            this.ubCancel.Text = "Отмена";
            //
            // ksPanel1
            //
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(469, 371);
            this.ksPanel1.TabIndex = 5;
            //
            // FormRepairDataBase
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ubCancel;
            this.ClientSize = new System.Drawing.Size(469, 371);
            this.Controls.Add(this.ubCancel);
            this.Controls.Add(this.ubRefresh);
            this.Controls.Add(this.ubSave);
            this.Controls.Add(this.uteServerInfo);
            this.Controls.Add(this.ksPanel1);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormRepairDataBase";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ремонт БД";
            this.Load += new System.EventHandler(this.FormRepairDataBase_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FormRepairDataBase_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormRepairDataBase_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.uteServerInfo)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Infragistics.Win.UltraWinEditors.UltraTextEditor uteServerInfo;
        private Infragistics.Win.Misc.UltraButton ubSave;
        private Infragistics.Win.Misc.UltraButton ubRefresh;
        private Infragistics.Win.Misc.UltraButton ubCancel;
        private Allabex.Core.WinViews.Controls.KSPanel ksPanel1;
    }
}
