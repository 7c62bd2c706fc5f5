namespace Allabex.SQLAdmin.Forms
{
    partial class FormMain
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn1 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("SubItemColumn 0");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.utTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.cmsTreeMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ugProperties = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ugPropertiesData = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.pgSettings = new System.Windows.Forms.PropertyGrid();
            this.ulvSummaryView = new Infragistics.Win.UltraWinListView.UltraListView();
            this.StatusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.FormMain_Fill_Panel = new System.Windows.Forms.Panel();
            this.msMainMenu = new System.Windows.Forms.MenuStrip();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugPropertiesData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ulvSummaryView)).BeginInit();
            this.FormMain_Fill_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.AccessibleDescription = null;
            this.splitContainer1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BackgroundImage = null;
            this.splitContainer1.Font = null;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.AccessibleDescription = null;
            this.splitContainer1.Panel1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.BackgroundImage = null;
            this.splitContainer1.Panel1.Controls.Add(this.utTree);
            this.splitContainer1.Panel1.Font = null;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AccessibleDescription = null;
            this.splitContainer1.Panel2.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.BackgroundImage = null;
            this.splitContainer1.Panel2.Controls.Add(this.ugProperties);
            this.splitContainer1.Panel2.Controls.Add(this.pgSettings);
            this.splitContainer1.Panel2.Controls.Add(this.ulvSummaryView);
            this.splitContainer1.Panel2.Font = null;
            // 
            // utTree
            // 
            this.utTree.AccessibleDescription = null;
            this.utTree.AccessibleName = null;
            resources.ApplyResources(this.utTree, "utTree");
            this.utTree.ContextMenuStrip = this.cmsTreeMenu;
            this.utTree.Font = null;
            this.utTree.HideSelection = false;
            this.utTree.Name = "utTree";
            this.utTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.utTree_MouseDown);
            this.utTree.Enter += new System.EventHandler(this.utTree_Enter);
            this.utTree.BeforeExpand += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.utTree_BeforeExpand);
            this.utTree.AfterActivate += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.utTree_AfterActivate);
            // 
            // cmsTreeMenu
            // 
            this.cmsTreeMenu.AccessibleDescription = null;
            this.cmsTreeMenu.AccessibleName = null;
            resources.ApplyResources(this.cmsTreeMenu, "cmsTreeMenu");
            this.cmsTreeMenu.BackgroundImage = null;
            this.cmsTreeMenu.Font = null;
            this.cmsTreeMenu.Name = "cmsTreeMenu";
            // 
            // ugProperties
            // 
            this.ugProperties.AccessibleDescription = null;
            this.ugProperties.AccessibleName = null;
            resources.ApplyResources(this.ugProperties, "ugProperties");
            this.ugProperties.BackgroundImage = null;
            this.ugProperties.ContextMenuStrip = this.cmsTreeMenu;
            this.ugProperties.DataSource = this.ugPropertiesData;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            resources.ApplyResources(appearance1, "appearance1");
            this.ugProperties.DisplayLayout.Appearance = appearance1;
            this.ugProperties.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugProperties.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance2, "appearance2");
            this.ugProperties.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance3, "appearance3");
            this.ugProperties.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.ugProperties.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance4, "appearance4");
            this.ugProperties.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.ugProperties.DisplayLayout.MaxColScrollRegions = 1;
            this.ugProperties.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance5, "appearance5");
            this.ugProperties.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            resources.ApplyResources(appearance6, "appearance6");
            this.ugProperties.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.ugProperties.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ugProperties.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ugProperties.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance7, "appearance7");
            this.ugProperties.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance8, "appearance8");
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.Word;
            this.ugProperties.DisplayLayout.Override.CellAppearance = appearance8;
            this.ugProperties.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ugProperties.DisplayLayout.Override.CellPadding = 0;
            this.ugProperties.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance9, "appearance9");
            this.ugProperties.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            resources.ApplyResources(appearance10, "appearance10");
            this.ugProperties.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.ugProperties.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugProperties.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance11, "appearance11");
            this.ugProperties.DisplayLayout.Override.RowAppearance = appearance11;
            this.ugProperties.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ugProperties.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(appearance12, "appearance12");
            this.ugProperties.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.ugProperties.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugProperties.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugProperties.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.ugProperties.ImageList = this.imageList1;
            this.ugProperties.Name = "ugProperties";
            this.ugProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugProperties_MouseDown);
            this.ugProperties.Enter += new System.EventHandler(this.ugProperties_Enter);
            this.ugProperties.AfterRowActivate += new System.EventHandler(this.ugProperties_AfterRowActivate);
            this.ugProperties.DoubleClick += new System.EventHandler(this.ugProperties_DoubleClick);
            // 
            // ugPropertiesData
            // 
            this.ugPropertiesData.ReadOnly = true;
            this.ugPropertiesData.UseBindingSource = true;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Transparent.gif");
            this.imageList1.Images.SetKeyName(1, "yes.gif");
            // 
            // pgSettings
            // 
            this.pgSettings.AccessibleDescription = null;
            this.pgSettings.AccessibleName = null;
            resources.ApplyResources(this.pgSettings, "pgSettings");
            this.pgSettings.BackgroundImage = null;
            this.pgSettings.Font = null;
            this.pgSettings.Name = "pgSettings";
            // 
            // ulvSummaryView
            // 
            this.ulvSummaryView.AccessibleDescription = null;
            this.ulvSummaryView.AccessibleName = null;
            resources.ApplyResources(this.ulvSummaryView, "ulvSummaryView");
            this.ulvSummaryView.BackgroundImage = null;
            this.ulvSummaryView.ContextMenuStrip = this.cmsTreeMenu;
            this.ulvSummaryView.Font = null;
            this.ulvSummaryView.ItemSettings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
            this.ulvSummaryView.MainColumn.Text = "Свойство";
            this.ulvSummaryView.MainColumn.Width = 200;
            this.ulvSummaryView.Name = "ulvSummaryView";
            ultraListViewSubItemColumn1.Key = "SubItemColumn 0";
            ultraListViewSubItemColumn1.Text = "Значение";
            ultraListViewSubItemColumn1.Width = 400;
            this.ulvSummaryView.SubItemColumns.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn[] {
            ultraListViewSubItemColumn1});
            this.ulvSummaryView.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
            this.ulvSummaryView.ViewSettingsDetails.FullRowSelect = true;
            this.ulvSummaryView.ViewSettingsDetails.ImageSize = new System.Drawing.Size(0, 0);
            this.ulvSummaryView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ulvSummaryView_MouseDown);
            this.ulvSummaryView.ItemActivated += new Infragistics.Win.UltraWinListView.ItemActivatedEventHandler(this.ulvSummaryView_ItemActivated);
            // 
            // StatusBar
            // 
            this.StatusBar.AccessibleDescription = null;
            this.StatusBar.AccessibleName = null;
            resources.ApplyResources(this.StatusBar, "StatusBar");
            resources.ApplyResources(appearance13, "appearance13");
            appearance13.TextTrimming = Infragistics.Win.TextTrimming.WordWithLineLimit;
            this.StatusBar.Appearance = appearance13;
            this.StatusBar.BackgroundImage = null;
            this.StatusBar.Font = null;
            this.StatusBar.Name = "StatusBar";
            this.StatusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
            this.StatusBar.WrapText = false;
            // 
            // FormMain_Fill_Panel
            // 
            this.FormMain_Fill_Panel.AccessibleDescription = null;
            this.FormMain_Fill_Panel.AccessibleName = null;
            resources.ApplyResources(this.FormMain_Fill_Panel, "FormMain_Fill_Panel");
            this.FormMain_Fill_Panel.BackgroundImage = null;
            this.FormMain_Fill_Panel.Controls.Add(this.splitContainer1);
            this.FormMain_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormMain_Fill_Panel.Font = null;
            this.FormMain_Fill_Panel.Name = "FormMain_Fill_Panel";
            // 
            // msMainMenu
            // 
            this.msMainMenu.AccessibleDescription = null;
            this.msMainMenu.AccessibleName = null;
            resources.ApplyResources(this.msMainMenu, "msMainMenu");
            this.msMainMenu.BackgroundImage = null;
            this.msMainMenu.Font = null;
            this.msMainMenu.Name = "msMainMenu";
            // 
            // FormMain
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.FormMain_Fill_Panel);
            this.Controls.Add(this.StatusBar);
            this.Controls.Add(this.msMainMenu);
            this.DoubleBuffered = true;
            this.Font = null;
            this.Name = "FormMain";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugPropertiesData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ulvSummaryView)).EndInit();
            this.FormMain_Fill_Panel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel FormMain_Fill_Panel;
        private System.Windows.Forms.MenuStrip msMainMenu;
        private System.Windows.Forms.ContextMenuStrip cmsTreeMenu;
        public Infragistics.Win.UltraWinListView.UltraListView ulvSummaryView;
        public System.Windows.Forms.PropertyGrid pgSettings;
        public Infragistics.Win.UltraWinGrid.UltraGrid ugProperties;
        public Infragistics.Win.UltraWinDataSource.UltraDataSource ugPropertiesData;
        private System.Windows.Forms.ImageList imageList1;
        public Infragistics.Win.UltraWinStatusBar.UltraStatusBar StatusBar;
        public Infragistics.Win.UltraWinTree.UltraTree utTree;
    }
}
