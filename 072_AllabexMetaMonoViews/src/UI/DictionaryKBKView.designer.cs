using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Allabex.Core.MonoControls.MonoWinTabControl;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Meta.MonoViews.KSControls;

using Allabex.Core.MonoViews.Controls;

namespace Allabex.Meta.MonoViews.UI
{
    partial class DictionaryKBKView
    {
        private KSPanel ksPanel1;
        private MonoTabControl utcDictionary;
        private MonoTabSharedControlsPage ultraTabSharedControlsPage1;
        private ToolbarsManager utmDictionary;
        private ToolbarsDockArea _DictionaryKBKView_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _DictionaryKBKView_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _DictionaryKBKView_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _DictionaryKBKView_Toolbars_Dock_Area_Top;
        private MonoTabPageControl ultraTabPageControl1;
        private MonoTabPageControl ultraTabPageControl2;
        private MonoStatusBar usbDictionary;
        private MonoButton ubCancel;
        private MonoButton ubOK;
        private KSGrid2 ksctrlGrid;
        private KSPanel KBKControlPanel;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var tab1 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTab();
            var tab2 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTab();
            this.ultraTabPageControl1 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTabPageControl();
            this.ksctrlGrid = new Allabex.Meta.MonoViews.KSControls.KSGrid2();
            this.ultraTabPageControl2 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTabPageControl();
            this.KBKControlPanel = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.ubCancel = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.ubOK = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.utcDictionary = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTabControl();
            this.ultraTabSharedControlsPage1 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTabSharedControlsPage();
            this.utmDictionary = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this._DictionaryKBKView_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._DictionaryKBKView_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._DictionaryKBKView_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._DictionaryKBKView_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.usbDictionary = new Allabex.Core.MonoControls.MonoGtkStatusBar.MonoStatusBar();
            this.ultraTabPageControl1.Controls.Add(this.ksctrlGrid);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(582, 313);
            this.ksctrlGrid.AddRowPluginName = null;
            this.ksctrlGrid.AllowEmpty = false;
            this.ksctrlGrid.AltVisible = false;
            this.ksctrlGrid.BindingPropertyName = null;
            this.ksctrlGrid.DictionaryEnabled = false;
            this.ksctrlGrid.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksctrlGrid.EnableAddRow = false;
            this.ksctrlGrid.EnabledGroup = false;
            this.ksctrlGrid.KSControls = null;
            this.ksctrlGrid.LabelControl = null;
            this.ksctrlGrid.Location = new System.Drawing.Point(0, 0);
            this.ksctrlGrid.Name = "ksctrlGrid";
            this.ksctrlGrid.OutcomeInfo = null;
            this.ksctrlGrid.ProfileKey = null;
            this.ksctrlGrid.ProfileEnabled = true;
            this.ksctrlGrid.Schema = null;
            this.ksctrlGrid.Size = new System.Drawing.Size(582, 313);
            this.ksctrlGrid.TabIndex = 0;
            this.ultraTabPageControl2.Controls.Add(this.KBKControlPanel);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(630, 321);
            this.KBKControlPanel.AutoScroll = false;
            this.KBKControlPanel.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.KBKControlPanel.Location = new System.Drawing.Point(0, 0);
            this.KBKControlPanel.Margin = new Allabex.Core.MonoControls.MonoPadding(3, 3, 10, 3);
            this.KBKControlPanel.Name = "KBKControlPanel";
            this.KBKControlPanel.Padding = new Allabex.Core.MonoControls.MonoPadding(3, 3, 10, 3);
            this.KBKControlPanel.Size = new System.Drawing.Size(630, 321);
            this.KBKControlPanel.TabIndex = 0;
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ubCancel);
            this.ksPanel1.Controls.Add(this.ubOK);
            this.ksPanel1.Controls.Add(this.utcDictionary);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(600, 380);
            this.ksPanel1.TabIndex = 0;
            this.ubCancel.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.ubCancel.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
            this.ubCancel.Location = new System.Drawing.Point(518, 351);
            this.ubCancel.Name = "ubCancel";
            this.ubCancel.Size = new System.Drawing.Size(75, 23);
            this.ubCancel.TabIndex = 9;
            this.ubCancel.Text = "Отмена";
            this.ubCancel.UseOsThemes = Allabex.Core.MonoControls.MonoDefaultableBoolean.True;
            this.ubOK.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.ubOK.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.OK;
            this.ubOK.Location = new System.Drawing.Point(437, 351);
            this.ubOK.Name = "ubOK";
            this.ubOK.Size = new System.Drawing.Size(75, 23);
            this.ubOK.TabIndex = 8;
            this.ubOK.Text = "ОК";
            this.ubOK.UseOsThemes = Allabex.Core.MonoControls.MonoDefaultableBoolean.True;
            this.utcDictionary.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.utcDictionary.Controls.Add(this.ultraTabSharedControlsPage1);
            this.utcDictionary.Controls.Add(this.ultraTabPageControl1);
            this.utcDictionary.Controls.Add(this.ultraTabPageControl2);
            this.utcDictionary.Location = new System.Drawing.Point(7, 6);
            this.utcDictionary.Name = "utcDictionary";
            this.utcDictionary.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.utcDictionary.Size = new System.Drawing.Size(586, 339);
            this.utcDictionary.TabIndex = 0;
            tab1.Key = "0";
            tab1.TabPage = this.ultraTabPageControl1;
            tab1.Text = "Бюджетная классификация";
            tab2.Key = "1";
            tab2.TabPage = this.ultraTabPageControl2;
            tab2.Text = "Дополнительно";
            this.utcDictionary.Tabs.AddRange(new Allabex.Core.MonoControls.MonoWinTabControl.MonoTab[] {
            tab1,
            tab2});
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(582, 313);
            this._DictionaryKBKView_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._DictionaryKBKView_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._DictionaryKBKView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._DictionaryKBKView_Toolbars_Dock_Area_Left.Name = "_DictionaryKBKView_Toolbars_Dock_Area_Left";
            this._DictionaryKBKView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 380);
            this._DictionaryKBKView_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmDictionary;
            this._DictionaryKBKView_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._DictionaryKBKView_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._DictionaryKBKView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(600, 0);
            this._DictionaryKBKView_Toolbars_Dock_Area_Right.Name = "_DictionaryKBKView_Toolbars_Dock_Area_Right";
            this._DictionaryKBKView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 380);
            this._DictionaryKBKView_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmDictionary;
            this._DictionaryKBKView_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._DictionaryKBKView_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._DictionaryKBKView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._DictionaryKBKView_Toolbars_Dock_Area_Top.Name = "_DictionaryKBKView_Toolbars_Dock_Area_Top";
            this._DictionaryKBKView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(600, 0);
            this._DictionaryKBKView_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmDictionary;
            this._DictionaryKBKView_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._DictionaryKBKView_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._DictionaryKBKView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 380);
            this._DictionaryKBKView_Toolbars_Dock_Area_Bottom.Name = "_DictionaryKBKView_Toolbars_Dock_Area_Bottom";
            this._DictionaryKBKView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(600, 0);
            this._DictionaryKBKView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmDictionary;
            this.usbDictionary.Location = new System.Drawing.Point(0, 380);
            this.usbDictionary.Name = "usbDictionary";
            this.usbDictionary.Size = new System.Drawing.Size(600, 20);
            this.usbDictionary.TabIndex = 5;
            this.usbDictionary.Text = "ultraStatusBar1";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Caption = "DictionaryKBKView";
            this.Size = new System.Drawing.Size(600, 400);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._DictionaryKBKView_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._DictionaryKBKView_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._DictionaryKBKView_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this.usbDictionary);
            this.Controls.Add(this._DictionaryKBKView_Toolbars_Dock_Area_Top);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "DictionaryKBKView";
            this.Text = "Загрузка данных...";
        }    
    }
}
