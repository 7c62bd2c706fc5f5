namespace Allabex.Budget.MonoViews.UI
{
    partial class LockedDayDetalizationSettingsView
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            Allabex.Core.MonoControls.MonoAppearance appearance1 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance2 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance3 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance4 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance5 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance6 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance7 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance8 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance9 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance10 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance11 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance12 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance appearance13 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoValueListItem valueListItem1 = new Allabex.Core.MonoControls.MonoValueListItem((Allabex.Core.MonoControls.MonoValueList)null);
            Allabex.Core.MonoControls.MonoValueListItem valueListItem2 = new Allabex.Core.MonoControls.MonoValueListItem((Allabex.Core.MonoControls.MonoValueList)null);
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.utbOK = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.utbClose = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.ultraGrid = new Allabex.Core.MonoControls.Grid.MonoGridControl();
            this.ultraLabel = new Allabex.Core.MonoControls.MonoLabel();
            this.ultraGroupBox1 = new Allabex.Core.MonoControls.Misc.MonoGroupBox();
            this.ultraOptionSet = new Allabex.Core.MonoControls.MonoGtkEditors.MonoOptionSet();
            this.ultraLabel1 = new Allabex.Core.MonoControls.MonoLabel();
            this.ultraStatusBar = new Allabex.Core.MonoControls.MonoGtkStatusBar.MonoStatusBar();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraOptionSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraStatusBar)).BeginInit();
            this.SuspendLayout();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.utbOK);
            this.ksPanel1.Controls.Add(this.utbClose);
            this.ksPanel1.Controls.Add(this.ultraGrid);
            this.ksPanel1.Controls.Add(this.ultraLabel);
            this.ksPanel1.Controls.Add(this.ultraGroupBox1);
            this.ksPanel1.Controls.Add(this.ultraStatusBar);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(584, 362);
            this.ksPanel1.TabIndex = 0;
            // 
            // utbOK
            // 
            this.utbOK.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.utbOK.Enabled = false;
            this.utbOK.Location = new System.Drawing.Point(416, 310);
            this.utbOK.Name = "utbOK";
            this.utbOK.Size = new System.Drawing.Size(75, 23);
            this.utbOK.TabIndex = 15;
            this.utbOK.Text = "ОК";
            this.utbOK.Click += new System.EventHandler(this.utbOK_Click);
            // 
            // utbClose
            // 
            this.utbClose.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.utbClose.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
            this.utbClose.Location = new System.Drawing.Point(497, 310);
            this.utbClose.Name = "utbClose";
            this.utbClose.Size = new System.Drawing.Size(75, 23);
            this.utbClose.TabIndex = 16;
            this.utbClose.Text = "Отмена";
            // 
            // ultraGrid
            // 
            this.ultraGrid.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ultraGrid.Location = new System.Drawing.Point(12, 117);
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.Size = new System.Drawing.Size(560, 184);
            this.ultraGrid.TabIndex = 3;
            this.ultraGrid.Text = "ultraGrid1";
            // 
            // ultraLabel
            // 
            this.ultraLabel.Location = new System.Drawing.Point(12, 91);
            this.ultraLabel.Name = "ultraLabel";
            this.ultraLabel.Size = new System.Drawing.Size(560, 23);
            this.ultraLabel.TabIndex = 2;
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            appearance13.BackColorAlpha = Allabex.Core.MonoControls.MonoAlpha.Transparent;
            this.ultraGroupBox1.Appearance = appearance13;
            this.ultraGroupBox1.Controls.Add(this.ultraOptionSet);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox1.Location = new System.Drawing.Point(12, 12);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(560, 71);
            this.ultraGroupBox1.TabIndex = 1;
            // 
            // ultraOptionSet
            // 
            valueListItem1.DataValue = "Default Item";
            valueListItem1.DisplayText = "Да";
            valueListItem2.DataValue = "ValueListItem1";
            valueListItem2.DisplayText = "Нет";
            this.ultraOptionSet.Items.AddRange(new Allabex.Core.MonoControls.MonoValueListItem[] {
            valueListItem1,
            valueListItem2});
            this.ultraOptionSet.ItemSpacingVertical = 5;
            this.ultraOptionSet.Location = new System.Drawing.Point(17, 25);
            this.ultraOptionSet.Name = "ultraOptionSet";
            this.ultraOptionSet.Size = new System.Drawing.Size(96, 45);
            this.ultraOptionSet.TabIndex = 1;
            this.ultraOptionSet.ValueChanged += new System.EventHandler(this.ultraOptionSet_ValueChanged);
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Location = new System.Drawing.Point(6, 7);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(548, 23);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Значение настройки:";
            // 
            // ultraStatusBar
            // 
            this.ultraStatusBar.Location = new System.Drawing.Point(0, 339);
            this.ultraStatusBar.Name = "ultraStatusBar";
            this.ultraStatusBar.Size = new System.Drawing.Size(584, 23);
            this.ultraStatusBar.TabIndex = 0;
            // 
            // LockedDayDetalizationSettingsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Caption = "LockedDayDetalizationSettingsView";
            this.Size = new System.Drawing.Size(584, 362);
            this.Controls.Add(this.ksPanel1);
            this.Name = "LockedDayDetalizationSettingsView";
            this.Text = "LockedDayDetalizationSettingsView";
            this.ksPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraOptionSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraStatusBar)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel1;
        private Allabex.Core.MonoControls.Misc.MonoGroupBox ultraGroupBox1;
        private Allabex.Core.MonoControls.MonoGtkStatusBar.MonoStatusBar ultraStatusBar;
        private Allabex.Core.MonoControls.Misc.MonoButton utbOK;
        private Allabex.Core.MonoControls.Misc.MonoButton utbClose;
        private Allabex.Core.MonoControls.Grid.MonoGridControl ultraGrid;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoOptionSet ultraOptionSet;

    }
}
