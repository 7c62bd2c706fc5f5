using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoWinTabControl;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Meta.MonoViews.KSControls;

namespace Allabex.Budget.MonoViews.UI
{
    partial class ApsScanView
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            MonoAppearance appearance1 = new MonoAppearance();
            MonoTab monoTab1 = new MonoTab();
            MonoTab monoTab2 = new MonoTab();
            Toolbar ultraToolbar1 = new Toolbar("UltraToolbar1");
            ButtonTool buttonTool1 = new ButtonTool("ButtonToolScan");
            ButtonTool buttonTool2 = new ButtonTool("ButtonToolParsingPurpose");
            ButtonTool buttonTool3 = new ButtonTool("ButtonToolDelete");
            ButtonTool buttonTool4 = new ButtonTool("ButtonToolShowDoc");
            ButtonTool buttonTool5 = new ButtonTool("ButtonToolImport");
            PopupMenuTool popupMenuTool1 = new PopupMenuTool("ButtonToolInverse");
            ButtonTool buttonTool6 = new ButtonTool("ButtonToolUnmarkAll");
            ButtonTool buttonTool7 = new ButtonTool("ButtonToolSettings");
            PopupMenuTool popupMenuTool2 = new PopupMenuTool("PopupMenuToolSysInfo");
            ButtonTool buttonTool8 = new ButtonTool("ButtonToolScan");
            ButtonTool buttonTool9 = new ButtonTool("ButtonToolImport");
            ButtonTool buttonTool10 = new ButtonTool("ButtonToolSettings");
            PopupMenuTool popupMenuTool3 = new PopupMenuTool("PopupMenuToolSysInfo");
            ButtonTool buttonTool11 = new ButtonTool("ButtonToolSysInfoCurrent");
            ButtonTool buttonTool12 = new ButtonTool("ButtonToolSysInfoCurrent");
            ButtonTool buttonTool13 = new ButtonTool("ButtonToolShowDoc");
            ButtonTool buttonTool14 = new ButtonTool("ButtonToolParsingPurpose");
            ButtonTool buttonTool15 = new ButtonTool("ButtonToolUnmarkAll");
            PopupMenuTool popupMenuTool4 = new PopupMenuTool("ButtonToolInverse");
            ButtonTool buttonTool16 = new ButtonTool("ButtonToolMarkAll");
            ButtonTool buttonTool17 = new ButtonTool("ButtonToolMarkTop");
            ButtonTool buttonTool18 = new ButtonTool("ButtonToolMarkRest");
            ButtonTool buttonTool19 = new ButtonTool("ButtonToolMarkBetween");
            ButtonTool buttonTool20 = new ButtonTool("ButtonToolMarkAll");
            ButtonTool buttonTool21 = new ButtonTool("ButtonToolMarkTop");
            ButtonTool buttonTool22 = new ButtonTool("ButtonToolMarkRest");
            ButtonTool buttonTool23 = new ButtonTool("ButtonToolMarkBetween");
            ButtonTool buttonTool24 = new ButtonTool("ButtonToolDeleteFoulty");
            ButtonTool buttonTool25 = new ButtonTool("ButtonToolDelete");
            this.ultraTabPageControl1 = new MonoTabPageControl();
            this.ksPanel3 = new KSPanel();
            this.ksGrid2 = new KSGrid2();
            this.ksPanel2 = new KSPanel();
            this.ultraLabel2 = new MonoLabel();
            this.ultraLabel1 = new MonoLabel();
            this.ultraLabel3 = new MonoLabel();
            this.ksPanel4 = new KSPanel();
            this.btnImport = new MonoButton();
            this.ultraTabPageControl2 = new MonoTabPageControl();
            this.ksPanel5 = new KSPanel();
            this.ksPanel7 = new KSPanel();
            this.htmlBrowser1 = new HtmlBrowser();
            this.ksPanel6 = new KSPanel();
            this.ultraButtonScan = new MonoButton();
            this.ksPanel1 = new KSPanel();
            this.ultraTabControl1 = new MonoTabControl();
            this.ultraTabSharedControlsPage1 = new MonoTabSharedControlsPage();
            this.m_TimerScan = new System.Timers.Timer();
            this.ultraToolbarsManager = new ToolbarsManager();
            this._ApsScanView_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            this._ApsScanView_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            this._ApsScanView_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            this._ApsScanView_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            this.ultraTabPageControl1.SuspendLayout();
            this.ksPanel3.SuspendLayout();
            this.ksPanel2.SuspendLayout();
            this.ksPanel4.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            this.ksPanel5.SuspendLayout();
            this.ksPanel7.SuspendLayout();
            this.ksPanel6.SuspendLayout();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.ksPanel3);
            this.ultraTabPageControl1.Controls.Add(this.ksPanel4);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(496, 461);
            // 
            // ksPanel3
            // 
            this.ksPanel3.AutoScroll = false;
            this.ksPanel3.Controls.Add(this.ksGrid2);
            this.ksPanel3.Controls.Add(this.ksPanel2);
            this.ksPanel3.Dock = MonoDockStyle.Fill;
            this.ksPanel3.Location = new System.Drawing.Point(0, 0);
            this.ksPanel3.Name = "ksPanel3";
            this.ksPanel3.Padding = new MonoPadding(8);
            this.ksPanel3.Size = new System.Drawing.Size(496, 429);
            this.ksPanel3.TabIndex = 1;
            // 
            // ksGrid2
            // 
            this.ksGrid2.AddRowPluginName = null;
            this.ksGrid2.AllowEmpty = false;
            this.ksGrid2.AltVisible = false;
            this.ksGrid2.BindingPropertyName = null;
            this.ksGrid2.DictionaryEnabled = false;
            this.ksGrid2.Dock = MonoDockStyle.Fill;
            this.ksGrid2.EnableAddRow = true;
            this.ksGrid2.EnabledGroup = false;
            this.ksGrid2.GridSchema = null;
            this.ksGrid2.KSControls = null;
            this.ksGrid2.LabelControl = null;
            this.ksGrid2.Location = new System.Drawing.Point(8, 94);
            this.ksGrid2.MultiBand = false;
            this.ksGrid2.Name = "ksGrid2";
            this.ksGrid2.OutcomeInfo = null;
            this.ksGrid2.ProfileKey = null;
            this.ksGrid2.Schema = null;
            this.ksGrid2.Size = new System.Drawing.Size(480, 327);
            this.ksGrid2.SyncFilterWithGroup = false;
            this.ksGrid2.TabIndex = 0;
            // 
            // ksPanel2
            // 
            this.ksPanel2.AutoScroll = false;
            this.ksPanel2.Controls.Add(this.ultraLabel2);
            this.ksPanel2.Controls.Add(this.ultraLabel1);
            this.ksPanel2.Controls.Add(this.ultraLabel3);
            this.ksPanel2.Dock = MonoDockStyle.Top;
            this.ksPanel2.Location = new System.Drawing.Point(8, 8);
            this.ksPanel2.Name = "ksPanel2";
            this.ksPanel2.Size = new System.Drawing.Size(480, 86);
            this.ksPanel2.TabIndex = 0;
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            appearance1.ForeColor = System.Drawing.Color.OrangeRed;
            this.ultraLabel2.Appearance = appearance1;
            this.ultraLabel2.Location = new System.Drawing.Point(3, 38);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(474, 42);
            this.ultraLabel2.TabIndex = 17;
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            this.ultraLabel1.Location = new System.Drawing.Point(3, 20);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(474, 14);
            this.ultraLabel1.TabIndex = 16;
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            this.ultraLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ultraLabel3.Location = new System.Drawing.Point(3, 0);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(474, 16);
            this.ultraLabel3.TabIndex = 15;
            this.ultraLabel3.Text = "Инициализация...";
            // 
            // ksPanel4
            // 
            this.ksPanel4.AutoScroll = false;
            this.ksPanel4.Controls.Add(this.btnImport);
            this.ksPanel4.Dock = MonoDockStyle.Bottom;
            this.ksPanel4.Location = new System.Drawing.Point(0, 429);
            this.ksPanel4.Name = "ksPanel4";
            this.ksPanel4.Size = new System.Drawing.Size(496, 32);
            this.ksPanel4.TabIndex = 11;
            // 
            // btnImport
            // 
            this.btnImport.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnImport.AutoSize = true;
            this.btnImport.Enabled = false;
            this.btnImport.Location = new System.Drawing.Point(434, 5);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(59, 24);
            this.btnImport.TabIndex = 12;
            this.btnImport.Text = "&Принять";
            this.btnImport.Click += new System.EventHandler(this.BtnImportClick);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.ksPanel5);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(496, 436);
            // 
            // ksPanel5
            // 
            this.ksPanel5.AutoScroll = false;
            this.ksPanel5.Controls.Add(this.ksPanel7);
            this.ksPanel5.Controls.Add(this.ksPanel6);
            this.ksPanel5.Dock = MonoDockStyle.Fill;
            this.ksPanel5.Location = new System.Drawing.Point(0, 0);
            this.ksPanel5.Name = "ksPanel5";
            this.ksPanel5.Size = new System.Drawing.Size(496, 436);
            this.ksPanel5.TabIndex = 0;
            // 
            // ksPanel7
            // 
            this.ksPanel7.AutoScroll = false;
            this.ksPanel7.Controls.Add(this.htmlBrowser1);
            this.ksPanel7.Dock = MonoDockStyle.Fill;
            this.ksPanel7.Location = new System.Drawing.Point(0, 0);
            this.ksPanel7.Name = "ksPanel7";
            this.ksPanel7.Size = new System.Drawing.Size(496, 403);
            this.ksPanel7.TabIndex = 3;
            // 
            // htmlBrowser1
            // 
            this.htmlBrowser1.Dock = MonoDockStyle.Fill;
            this.htmlBrowser1.Location = new System.Drawing.Point(0, 0);
            this.htmlBrowser1.Name = "htmlBrowser1";
            this.htmlBrowser1.Size = new System.Drawing.Size(496, 403);
            this.htmlBrowser1.TabIndex = 0;
            // 
            // ksPanel6
            // 
            this.ksPanel6.AutoScroll = false;
            this.ksPanel6.Controls.Add(this.ultraButtonScan);
            this.ksPanel6.Dock = MonoDockStyle.Bottom;
            this.ksPanel6.Location = new System.Drawing.Point(0, 403);
            this.ksPanel6.Name = "ksPanel6";
            this.ksPanel6.Size = new System.Drawing.Size(496, 33);
            this.ksPanel6.TabIndex = 2;
            // 
            // ultraButtonScan
            // 
            this.ultraButtonScan.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.ultraButtonScan.AutoSize = true;
            this.ultraButtonScan.Location = new System.Drawing.Point(410, 5);
            this.ultraButtonScan.Name = "ultraButtonScan";
            this.ultraButtonScan.Size = new System.Drawing.Size(83, 24);
            this.ultraButtonScan.TabIndex = 1;
            this.ultraButtonScan.Text = "Сканировать";
            this.ultraButtonScan.Click += new System.EventHandler(this.UltraButtonScanClick);
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ultraTabControl1);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 27);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(500, 487);
            this.ksPanel1.TabIndex = 0;
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Dock = MonoDockStyle.Fill;
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.Size = new System.Drawing.Size(500, 487);
            this.ultraTabControl1.TabIndex = 12;
            monoTab1.Key = "scan";
            monoTab1.TabPage = this.ultraTabPageControl1;
            monoTab1.Text = "Сканирование";
            monoTab2.Key = "protocol";
            monoTab2.TabPage = this.ultraTabPageControl2;
            monoTab2.Text = "Журнал обмена";
            this.ultraTabControl1.Tabs.AddRange(new MonoTab[] {
            monoTab1,
            monoTab2});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(496, 461);
            // 
            // m_TimerScan
            // 
            this.m_TimerScan.Interval = 500D;
            this.m_TimerScan.Elapsed += new System.Timers.ElapsedEventHandler(this.TimerScanTick);
            // 
            // ultraToolbarsManager
            // 
            buttonTool4.InstanceProps.IsFirstInGroup = true;
            popupMenuTool1.InstanceProps.IsFirstInGroup = true;
            buttonTool7.InstanceProps.IsFirstInGroup = true;
            ultraToolbar1.Tools.AddRange(new ToolBase[] {
            buttonTool1,
            buttonTool2,
            buttonTool3,
            buttonTool4,
            buttonTool5,
            popupMenuTool1,
            buttonTool6,
            buttonTool7,
            popupMenuTool2});
            this.ultraToolbarsManager.Toolbars.AddRange(new Toolbar[] {
            ultraToolbar1});
            buttonTool8.SharedProps.Caption = "Сканировать";
            buttonTool9.SharedProps.Caption = "Принять";
            buttonTool10.SharedProps.Caption = "Настройки";
            popupMenuTool3.DropDownArrowStyle = DropDownArrowStyle.Segmented;
            popupMenuTool3.SharedProps.Caption = "Журнал обмена";
            popupMenuTool3.Tools.AddRange(new ToolBase[] {
            buttonTool11});
            buttonTool12.SharedProps.Caption = "Текущий сеанс";
            buttonTool13.SharedProps.Caption = "Просмотреть документы в виде файла";
            buttonTool14.SharedProps.Caption = "Повторить разбор назначения платежа";
            buttonTool15.SharedProps.Caption = "Разметить все";
            popupMenuTool4.DropDownArrowStyle = DropDownArrowStyle.Segmented;
            popupMenuTool4.SharedProps.Caption = "Инверсия";
            popupMenuTool4.Tools.AddRange(new ToolBase[] {
            buttonTool16,
            buttonTool17,
            buttonTool18,
            buttonTool19});
            buttonTool20.SharedProps.Caption = "Отметить все";
            buttonTool21.SharedProps.Caption = "С начала до текущей строки";
            buttonTool22.SharedProps.Caption = "С текущей до конца";
            buttonTool23.SharedProps.Caption = "Между отмеченными";
            buttonTool25.SharedProps.Caption = "Удалить";
            this.ultraToolbarsManager.Tools.AddRange(new ToolBase[] {
            buttonTool8,
            buttonTool9,
            buttonTool10,
            popupMenuTool3,
            buttonTool12,
            buttonTool13,
            buttonTool14,
            buttonTool15,
            popupMenuTool4,
            buttonTool20,
            buttonTool21,
            buttonTool22,
            buttonTool23,
            buttonTool24,
            buttonTool25});
            this.ultraToolbarsManager.ToolClick += new ToolClickEventHandler(this.UltraToolbarsManagerToolClick);
            // 
            // _ApsScanView_Toolbars_Dock_Area_Left
            // 
            this._ApsScanView_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            this._ApsScanView_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ApsScanView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._ApsScanView_Toolbars_Dock_Area_Left.Name = "_ApsScanView_Toolbars_Dock_Area_Left";
            this._ApsScanView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 487);
            this._ApsScanView_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _ApsScanView_Toolbars_Dock_Area_Right
            // 
            this._ApsScanView_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            this._ApsScanView_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ApsScanView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(500, 27);
            this._ApsScanView_Toolbars_Dock_Area_Right.Name = "_ApsScanView_Toolbars_Dock_Area_Right";
            this._ApsScanView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 487);
            this._ApsScanView_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _ApsScanView_Toolbars_Dock_Area_Top
            // 
            this._ApsScanView_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            this._ApsScanView_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ApsScanView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._ApsScanView_Toolbars_Dock_Area_Top.Name = "_ApsScanView_Toolbars_Dock_Area_Top";
            this._ApsScanView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(500, 27);
            this._ApsScanView_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _ApsScanView_Toolbars_Dock_Area_Bottom
            // 
            this._ApsScanView_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            this._ApsScanView_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ApsScanView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 514);
            this._ApsScanView_Toolbars_Dock_Area_Bottom.Name = "_ApsScanView_Toolbars_Dock_Area_Bottom";
            this._ApsScanView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(500, 0);
            this._ApsScanView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // ApsScanView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Size = new System.Drawing.Size(500, 514);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._ApsScanView_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._ApsScanView_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._ApsScanView_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._ApsScanView_Toolbars_Dock_Area_Top);
            this.Name = "ApsScanView";
            this.Text = "Сканирование документов";
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ksPanel3.ResumeLayout(false);
            this.ksPanel2.ResumeLayout(false);
            this.ksPanel4.ResumeLayout(false);
            this.ksPanel4.PerformLayout();
            this.ultraTabPageControl2.ResumeLayout(false);
            this.ksPanel5.ResumeLayout(false);
            this.ksPanel7.ResumeLayout(false);
            this.ksPanel6.ResumeLayout(false);
            this.ksPanel6.PerformLayout();
            this.ksPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private KSPanel ksPanel1;
        private KSPanel ksPanel3;
        private KSPanel ksPanel2;
        private MonoButton btnImport;
        private System.Timers.Timer m_TimerScan;
        private KSPanel ksPanel4;
        private KSGrid2 ksGrid2;
        private MonoLabel ultraLabel3;
        private MonoLabel ultraLabel1;
        private MonoTabControl ultraTabControl1;
        private MonoTabSharedControlsPage ultraTabSharedControlsPage1;
        private MonoTabPageControl ultraTabPageControl1;
        private MonoTabPageControl ultraTabPageControl2;
        private KSPanel ksPanel5;
        private MonoButton ultraButtonScan;
        private HtmlBrowser htmlBrowser1;
        private KSPanel ksPanel7;
        private KSPanel ksPanel6;
        private ToolbarsManager ultraToolbarsManager;
        private ToolbarsDockArea _ApsScanView_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _ApsScanView_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _ApsScanView_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _ApsScanView_Toolbars_Dock_Area_Top;
        private MonoLabel ultraLabel2;
    }
}
