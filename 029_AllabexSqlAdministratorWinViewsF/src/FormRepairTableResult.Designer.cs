namespace Allabex.SqlAdministrator.WinViews.Forms
{
    partial class FormRepairTableResult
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRepairTableResult));
            this.uteDbInfo = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ubSave = new Infragistics.Win.Misc.UltraButton();
            this.ubCancel = new Infragistics.Win.Misc.UltraButton();
            this.ubRefresh = new Infragistics.Win.Misc.UltraButton();
            this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
            ((System.ComponentModel.ISupportInitialize)(this.uteDbInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // uteDbInfo
            // 
            this.uteDbInfo.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Disabled;
            this.uteDbInfo.AlwaysInEditMode = true;
            this.uteDbInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.uteDbInfo.AutoSize = false;
            this.uteDbInfo.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2003;
            this.uteDbInfo.Location = new System.Drawing.Point(9, 10);
            this.uteDbInfo.Margin = new System.Windows.Forms.Padding(2);
            this.uteDbInfo.Multiline = true;
            this.uteDbInfo.Name = "uteDbInfo";
            this.uteDbInfo.ReadOnly = true;
            this.uteDbInfo.Scrollbars = System.Windows.Forms.ScrollBars.Both;
            this.uteDbInfo.Size = new System.Drawing.Size(451, 318);
            this.uteDbInfo.TabIndex = 0;
            this.uteDbInfo.WordWrap = false;
            // 
            // ubSave
            // 
            this.ubSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubSave.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            this.ubSave.Location = new System.Drawing.Point(305, 342);
            this.ubSave.Margin = new System.Windows.Forms.Padding(2);
            this.ubSave.Name = "ubSave";
            this.ubSave.Size = new System.Drawing.Size(75, 23);
            this.ubSave.TabIndex = 1;
            this.ubSave.Text = "Сохранить";
            this.ubSave.Click += new System.EventHandler(this.ubSave_Click);
            // 
            // ubCancel
            // 
            this.ubCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            this.ubCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ubCancel.Location = new System.Drawing.Point(385, 342);
            this.ubCancel.Margin = new System.Windows.Forms.Padding(2);
            this.ubCancel.Name = "ubCancel";
            this.ubCancel.Size = new System.Drawing.Size(75, 23);
            this.ubCancel.TabIndex = 2;
            this.ubCancel.Text = "Отмена";
            // 
            // ubRefresh
            // 
            this.ubRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ubRefresh.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            this.ubRefresh.Location = new System.Drawing.Point(9, 342);
            this.ubRefresh.Margin = new System.Windows.Forms.Padding(2);
            this.ubRefresh.Name = "ubRefresh";
            this.ubRefresh.Size = new System.Drawing.Size(75, 23);
            this.ubRefresh.TabIndex = 3;
            this.ubRefresh.Text = "Обновить";
            this.ubRefresh.Click += new System.EventHandler(this.ubRefresh_Click);
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(469, 375);
            this.ksPanel1.TabIndex = 4;
            // 
            // FormRepairTableResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ubCancel;
            this.ClientSize = new System.Drawing.Size(469, 375);
            this.Controls.Add(this.ubCancel);
            this.Controls.Add(this.ubRefresh);
            this.Controls.Add(this.ubSave);
            this.Controls.Add(this.uteDbInfo);
            this.Controls.Add(this.ksPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormRepairTableResult";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ремонт таблиц БД";
            this.Load += new System.EventHandler(this.FormCheck_Load);
            ((System.ComponentModel.ISupportInitialize)(this.uteDbInfo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.UltraWinEditors.UltraTextEditor uteDbInfo;
        private Infragistics.Win.Misc.UltraButton ubSave;
        private Infragistics.Win.Misc.UltraButton ubCancel;
        private Infragistics.Win.Misc.UltraButton ubRefresh;
        private Allabex.Core.WinViews.Controls.KSPanel ksPanel1;
    }
}
