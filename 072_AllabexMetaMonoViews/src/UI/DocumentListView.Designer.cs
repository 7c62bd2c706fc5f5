using System.ComponentModel;
using System.Drawing;

using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;

namespace Allabex.Meta.MonoViews.UI
{
    partial class DocumentListView
    {
        private IContainer components = null;

        private MonoStatusBar ultraStatusBar;
        private ToolbarsManager ultraToolbarsManager;
        private KSPanel ksPanel1;
        private KSDetailizedGrid ksdgDocList;
        private ToolbarsDockArea _DocumentListViewUI_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _DocumentListViewUI_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _DocumentListViewUI_Toolbars_Dock_Area_Top;
        private ToolbarsDockArea _DocumentListViewUI_Toolbars_Dock_Area_Bottom;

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
            this.components = new Container();
            this.ultraStatusBar = new MonoStatusBar();
            this.ultraToolbarsManager = new ToolbarsManager();
            this._DocumentListViewUI_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            this._DocumentListViewUI_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            this._DocumentListViewUI_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            this._DocumentListViewUI_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            this.ksPanel1 = new KSPanel();
            this.ksdgDocList = new KSDetailizedGrid();
            // 
            // ultraStatusBar
            // 
            this.ultraStatusBar.Dock = MonoDockStyle.Bottom;
            this.ultraStatusBar.Name = "ultraStatusBar";
            this.ultraStatusBar.Size = new Size(892, 23);
            this.ultraStatusBar.TabIndex = 17;
            // 
            // _DocumentListViewUI_Toolbars_Dock_Area_Left
            // 
            this._DocumentListViewUI_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            this._DocumentListViewUI_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
            this._DocumentListViewUI_Toolbars_Dock_Area_Left.Name = "_DocumentListViewUI_Toolbars_Dock_Area_Left";
            this._DocumentListViewUI_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _DocumentListViewUI_Toolbars_Dock_Area_Right
            // 
            this._DocumentListViewUI_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            this._DocumentListViewUI_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
            this._DocumentListViewUI_Toolbars_Dock_Area_Right.Name = "_DocumentListViewUI_Toolbars_Dock_Area_Right";
            this._DocumentListViewUI_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _DocumentListViewUI_Toolbars_Dock_Area_Top
            // 
            this._DocumentListViewUI_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            this._DocumentListViewUI_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            this._DocumentListViewUI_Toolbars_Dock_Area_Top.Name = "_DocumentListViewUI_Toolbars_Dock_Area_Top";
            this._DocumentListViewUI_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _DocumentListViewUI_Toolbars_Dock_Area_Bottom
            // 
            this._DocumentListViewUI_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            this._DocumentListViewUI_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
            this._DocumentListViewUI_Toolbars_Dock_Area_Bottom.Name = "_DocumentListViewUI_Toolbars_Dock_Area_Bottom";
            this._DocumentListViewUI_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ksdgDocList);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new Size(892, 543);
            this.ksPanel1.TabIndex = 23;
            // 
            // ksdgDocList
            // 
            this.ksdgDocList.Dock = MonoDockStyle.Fill;
            this.ksdgDocList.Location = new Point(0, 0);
            this.ksdgDocList.Name = "ksdgDocList";
            this.ksdgDocList.Size = new Size(892, 543);
            this.ksdgDocList.TabIndex = 19;
            // 
            // DocumentListView
            // 
            this.Caption = "Список документов";
            this.Size = new Size(892, 566);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._DocumentListViewUI_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._DocumentListViewUI_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._DocumentListViewUI_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._DocumentListViewUI_Toolbars_Dock_Area_Top);
            this.Controls.Add(this.ultraStatusBar);
            this.Name = "DocumentListView";
            this.Text = "Список документов";
        }
    }
}
