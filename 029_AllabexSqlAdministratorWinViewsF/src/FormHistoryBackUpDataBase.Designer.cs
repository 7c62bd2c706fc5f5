namespace Allabex.SqlAdministrator.WinViews.Forms
{
    partial class FormHistoryBackUpDataBase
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHistoryBackUpDataBase));
            this.ubOK = new Infragistics.Win.Misc.UltraButton();
            this.lvLastBackUpFile = new System.Windows.Forms.ListView();
            this.name = new System.Windows.Forms.ColumnHeader();
            this.size = new System.Windows.Forms.ColumnHeader();
            this.startDate = new System.Windows.Forms.ColumnHeader();
            this.finishDate = new System.Windows.Forms.ColumnHeader();
            this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.uceNumberOfRows = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uceNumberOfRows)).BeginInit();
            this.SuspendLayout();
            // 
            // ubOK
            // 
            this.ubOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.ubOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ubOK.Location = new System.Drawing.Point(637, 304);
            this.ubOK.Margin = new System.Windows.Forms.Padding(2);
            this.ubOK.Name = "ubOK";
            this.ubOK.Size = new System.Drawing.Size(75, 23);
            this.ubOK.TabIndex = 1;
            this.ubOK.Text = "OK";
            // 
            // lvLastBackUpFile
            // 
            this.lvLastBackUpFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lvLastBackUpFile.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.name,
            this.size,
            this.startDate,
            this.finishDate});
            this.lvLastBackUpFile.FullRowSelect = true;
            this.lvLastBackUpFile.GridLines = true;
            this.lvLastBackUpFile.LabelWrap = false;
            this.lvLastBackUpFile.Location = new System.Drawing.Point(9, 24);
            this.lvLastBackUpFile.Margin = new System.Windows.Forms.Padding(2);
            this.lvLastBackUpFile.MultiSelect = false;
            this.lvLastBackUpFile.Name = "lvLastBackUpFile";
            this.lvLastBackUpFile.Size = new System.Drawing.Size(704, 268);
            this.lvLastBackUpFile.TabIndex = 0;
            this.lvLastBackUpFile.UseCompatibleStateImageBehavior = false;
            this.lvLastBackUpFile.View = System.Windows.Forms.View.Details;
            // 
            // name
            // 
            this.name.Text = "Физическое имя файла";
            this.name.Width = 250;
            // 
            // size
            // 
            this.size.Text = "Размер";
            this.size.Width = 120;
            // 
            // startDate
            // 
            this.startDate.Text = "Начальное время";
            this.startDate.Width = 160;
            // 
            // finishDate
            // 
            this.finishDate.Text = "Конечное время";
            this.finishDate.Width = 160;
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ultraLabel1);
            this.ksPanel1.Controls.Add(this.uceNumberOfRows);
            this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(721, 337);
            this.ksPanel1.TabIndex = 9;
            // 
            // ultraLabel1
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel1.Appearance = appearance1;
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new System.Drawing.Point(12, 8);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(186, 14);
            this.ultraLabel1.TabIndex = 2;
            this.ultraLabel1.Text = "Информация о резервных копиях:";
            // 
            // uceNumberOfRows
            // 
            this.uceNumberOfRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            appearance2.BackColor = System.Drawing.Color.Transparent;
            this.uceNumberOfRows.Appearance = appearance2;
            this.uceNumberOfRows.AutoSize = true;
            this.uceNumberOfRows.BackColor = System.Drawing.Color.Transparent;
            this.uceNumberOfRows.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.uceNumberOfRows.Location = new System.Drawing.Point(14, 303);
            this.uceNumberOfRows.Margin = new System.Windows.Forms.Padding(2);
            this.uceNumberOfRows.Name = "uceNumberOfRows";
            this.uceNumberOfRows.Size = new System.Drawing.Size(180, 17);
            this.uceNumberOfRows.TabIndex = 0;
            this.uceNumberOfRows.Text = "Только последние 10 записей";
            this.uceNumberOfRows.CheckedChanged += new System.EventHandler(this.uceNumberOfRows_CheckedChanged);
            // 
            // FormHistoryBackUpDataBase
            // 
            this.AcceptButton = this.ubOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(721, 337);
            this.Controls.Add(this.lvLastBackUpFile);
            this.Controls.Add(this.ubOK);
            this.Controls.Add(this.ksPanel1);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormHistoryBackUpDataBase";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "История резервного копирования БД";
            this.Load += new System.EventHandler(this.FormRestoreDataBase_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FormHistoryBackUpDataBase_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormHistoryBackUpDataBase_HelpRequested);
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uceNumberOfRows)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraButton ubOK;
        private System.Windows.Forms.ListView lvLastBackUpFile;
        private System.Windows.Forms.ColumnHeader name;
        private System.Windows.Forms.ColumnHeader size;
        private System.Windows.Forms.ColumnHeader startDate;
        private System.Windows.Forms.ColumnHeader finishDate;
        private Allabex.Core.WinViews.Controls.KSPanel ksPanel1;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor uceNumberOfRows;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
    }
}
