namespace Allabex.SqlAdministrator.WinViews.Forms
{
    partial class FormSQLQueryTabForm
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
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelResult = new System.Windows.Forms.Panel();
            this.resultText = new System.Windows.Forms.RichTextBox();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.resultMessages = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabController = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.bgWorker = new System.ComponentModel.BackgroundWorker();
            this.ultraTabPageControl1.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.resultMessages)).BeginInit();
            this.panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabController)).BeginInit();
            this.tabController.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.panelResult);
            this.ultraTabPageControl1.Controls.Add(this.resultText);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 20);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(756, 173);
            // 
            // panelResult
            // 
            this.panelResult.AutoScroll = true;
            this.panelResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelResult.Location = new System.Drawing.Point(0, 0);
            this.panelResult.Name = "panelResult";
            this.panelResult.Size = new System.Drawing.Size(756, 173);
            this.panelResult.TabIndex = 1;
            this.panelResult.Visible = false;
            // 
            // resultText
            // 
            this.resultText.AcceptsTab = true;
            this.resultText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resultText.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.resultText.Location = new System.Drawing.Point(0, 0);
            this.resultText.MaxLength = 0;
            this.resultText.Name = "resultText";
            this.resultText.Size = new System.Drawing.Size(756, 173);
            this.resultText.TabIndex = 0;
            this.resultText.Text = "";
            this.resultText.Visible = false;
            this.resultText.WordWrap = false;
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.resultMessages);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(756, 173);
            // 
            // resultMessages
            // 
            this.resultMessages.AlwaysInEditMode = true;
            appearance1.BackColor = System.Drawing.Color.White;
            this.resultMessages.Appearance = appearance1;
            this.resultMessages.BackColor = System.Drawing.Color.White;
            this.resultMessages.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2003;
            this.resultMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resultMessages.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.resultMessages.Location = new System.Drawing.Point(0, 0);
            this.resultMessages.MaxLength = 0;
            this.resultMessages.Multiline = true;
            this.resultMessages.Name = "resultMessages";
            this.resultMessages.ReadOnly = true;
            this.resultMessages.Scrollbars = System.Windows.Forms.ScrollBars.Both;
            this.resultMessages.Size = new System.Drawing.Size(756, 173);
            this.resultMessages.TabIndex = 0;
            this.resultMessages.WordWrap = false;
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 411);
            this.statusBar.Name = "statusBar";
            ultraStatusPanel1.Key = "Main";
            ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
            ultraStatusPanel1.Width = 600;
            ultraStatusPanel1.WrapText = Infragistics.Win.DefaultableBoolean.False;
            appearance2.TextHAlignAsString = "Center";
            ultraStatusPanel2.Appearance = appearance2;
            ultraStatusPanel2.Key = "Position";
            ultraStatusPanel3.Key = "Progress";
            ultraStatusPanel3.ProgressBarInfo.Maximum = 200;
            ultraStatusPanel3.ProgressBarInfo.SegmentWidth = 10;
            ultraStatusPanel3.ProgressBarInfo.ShowLabel = false;
            ultraStatusPanel3.ProgressBarInfo.Style = Infragistics.Win.UltraWinProgressBar.ProgressBarStyle.Segmented;
            ultraStatusPanel3.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Progress;
            ultraStatusPanel3.Width = 200;
            ultraStatusPanel3.WrapText = Infragistics.Win.DefaultableBoolean.False;
            this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusPanel1,
            ultraStatusPanel2,
            ultraStatusPanel3});
            this.statusBar.Size = new System.Drawing.Size(758, 23);
            this.statusBar.TabIndex = 1;
            this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2003;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(758, 411);
            this.panel1.TabIndex = 2;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabController);
            this.splitContainer1.Size = new System.Drawing.Size(758, 411);
            this.splitContainer1.SplitterDistance = 213;
            this.splitContainer1.TabIndex = 0;
            // 
            // tabController
            // 
            this.tabController.CloseButtonLocation = Infragistics.Win.UltraWinTabs.TabCloseButtonLocation.None;
            this.tabController.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabController.Controls.Add(this.ultraTabPageControl1);
            this.tabController.Controls.Add(this.ultraTabPageControl2);
            this.tabController.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabController.Location = new System.Drawing.Point(0, 0);
            this.tabController.Name = "tabController";
            this.tabController.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tabController.Size = new System.Drawing.Size(758, 194);
            this.tabController.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.VisualStudio2005;
            this.tabController.TabIndex = 0;
            ultraTab1.Key = "result";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "Результат";
            ultraTab2.Key = "message";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Сообщения";
            this.tabController.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            this.tabController.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.Office2003;
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(756, 173);
            // 
            // bgWorker
            // 
            this.bgWorker.WorkerSupportsCancellation = true;
            this.bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BgWorkerDoWork);
            this.bgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BgWorkerRunWorkerCompleted);
            // 
            // FormSQLQueryTabForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(758, 434);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusBar);
            this.Name = "FormSQLQueryTabForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FormSQLQueryTabForm";
            this.Load += new System.EventHandler(this.FormSqlQueryTabFormLoad);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl2.ResumeLayout(false);
            this.ultraTabPageControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.resultMessages)).EndInit();
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabController)).EndInit();
            this.tabController.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tabController;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor resultMessages;
        private System.ComponentModel.BackgroundWorker bgWorker;
        private System.Windows.Forms.Panel panelResult;
        private System.Windows.Forms.RichTextBox resultText;
    }
}
