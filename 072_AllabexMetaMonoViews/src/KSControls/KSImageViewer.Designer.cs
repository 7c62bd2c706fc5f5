using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoControls;

namespace Allabex.Meta.MonoViews.KSControls
{
    partial class KSImageViewer
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Allabex.Core.MonoControls.ToolBar.Toolbar _PageViewer_Toolbar = new Allabex.Core.MonoControls.ToolBar.Toolbar("Панель управления");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _PageViewer_Toolbar_Open_Tool = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnOpen");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _PageViewer_Toolbar_Save_Tool = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSave");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _PageViewer_Toolbar_Print_Tool = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnPrint");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _PageViewer_Toolbar_Prev_Tool = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnPrev");
            Allabex.Core.MonoControls.ToolBar.TextBoxTool _PageViewer_Toolbar_Page_Tool = new Allabex.Core.MonoControls.ToolBar.TextBoxTool("tbPage");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _PageViewer_Toolbar_Next_Tool = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnNext");
            Allabex.Core.MonoControls.ToolBar.StateButtonTool _PageViewer_Toolbar_WidthToPage_Tool = new Allabex.Core.MonoControls.ToolBar.StateButtonTool("btnZoomToFit");
            Allabex.Core.MonoControls.ToolBar.StateButtonTool _PageViewer_Toolbar_HeightToPage_Tool = new Allabex.Core.MonoControls.ToolBar.StateButtonTool("btnZoomToLength");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _PageViewer_Toolbar_ZoomIn_Tool = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnZoomIn");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _PageViewer_Toolbar_ZoomOut_Tool = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnZoomOut");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _PageViewer_Toolbar_RotateLeft_Tool = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnRotateLeft");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _PageViewer_Toolbar_RotateRight_Tool = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnRotateRight");
            this._PageViewer_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.ultraToolbarsManager1 = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager();
            this._PageViewer_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._PageViewer_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._PageViewer_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            // 
            // _PageViewer_Toolbars_Dock_Area_Left
            // 
            this._PageViewer_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._PageViewer_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PageViewer_Toolbars_Dock_Area_Left.Name = "_PageViewer_Toolbars_Dock_Area_Left";
            this._PageViewer_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            _PageViewer_Toolbar_Prev_Tool.InstanceProps.IsFirstInGroup = true;
            _PageViewer_Toolbar_Page_Tool.InstanceProps.Width = 84;
            _PageViewer_Toolbar_WidthToPage_Tool.InstanceProps.IsFirstInGroup = true;
            _PageViewer_Toolbar.Tools.AddRange(new ToolBase[] {
            _PageViewer_Toolbar_Open_Tool,
            _PageViewer_Toolbar_Save_Tool,
            _PageViewer_Toolbar_Print_Tool,
            _PageViewer_Toolbar_Prev_Tool,
            _PageViewer_Toolbar_Page_Tool,
            _PageViewer_Toolbar_Next_Tool,
            _PageViewer_Toolbar_WidthToPage_Tool,
            _PageViewer_Toolbar_HeightToPage_Tool,
            _PageViewer_Toolbar_ZoomIn_Tool,
            _PageViewer_Toolbar_ZoomOut_Tool,
            _PageViewer_Toolbar_RotateLeft_Tool,
            _PageViewer_Toolbar_RotateRight_Tool});
            // 
            // ultraToolbarsManager1
            // 
            this.ultraToolbarsManager1.Toolbars.AddRange(new Allabex.Core.MonoControls.ToolBar.Toolbar[] {
            _PageViewer_Toolbar});

            _PageViewer_Toolbar_Open_Tool.SharedProps.Caption = "Открыть внешней программой";
            _PageViewer_Toolbar_Save_Tool.SharedProps.Caption = "Сохранить как...";
            _PageViewer_Toolbar_Save_Tool.SharedProps.Shortcut = Shortcut.CtrlS;
            _PageViewer_Toolbar_Print_Tool.SharedProps.Caption = "Распечатать";
            _PageViewer_Toolbar_Print_Tool.SharedProps.Shortcut = Shortcut.CtrlP;
            _PageViewer_Toolbar_Prev_Tool.SharedProps.Caption = "К предыдущей (Ctrl+PgUp)";
            _PageViewer_Toolbar_Page_Tool.SharedProps.Caption = "Страница";
            _PageViewer_Toolbar_Next_Tool.SharedProps.Caption = "К следующей (Ctrl+PgDn)";
            _PageViewer_Toolbar_ZoomIn_Tool.SharedProps.Caption = "Увеличить (Ctrl +)";
            _PageViewer_Toolbar_ZoomOut_Tool.SharedProps.Caption = "Уменьшить (Ctrl -)";
            _PageViewer_Toolbar_RotateLeft_Tool.SharedProps.Caption = "Повернуть против часовой стрелки";
            _PageViewer_Toolbar_RotateRight_Tool.SharedProps.Caption = "Повернуть по часовой стрелке";
            _PageViewer_Toolbar_HeightToPage_Tool.SharedProps.Caption = "По высоте страницы";
            _PageViewer_Toolbar_WidthToPage_Tool.SharedProps.Caption = "По ширине страницы";

            // 
            // _PageViewer_Toolbars_Dock_Area_Right
            // 
            this._PageViewer_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._PageViewer_Toolbars_Dock_Area_Right.Name = "_PageViewer_Toolbars_Dock_Area_Right";
            this._PageViewer_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _PageViewer_Toolbars_Dock_Area_Top
            // 
            this._PageViewer_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._PageViewer_Toolbars_Dock_Area_Top.Name = "_PageViewer_Toolbars_Dock_Area_Top";
            this._PageViewer_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _PageViewer_Toolbars_Dock_Area_Bottom
            // 
            this._PageViewer_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._PageViewer_Toolbars_Dock_Area_Bottom.Name = "_PageViewer_Toolbars_Dock_Area_Bottom";
            this._PageViewer_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // KSImageViewer
            // 
            this.Controls.Add(this._PageViewer_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._PageViewer_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._PageViewer_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._PageViewer_Toolbars_Dock_Area_Top);
            this.Name = "KSImageViewer";
        }

        #endregion

        private Allabex.Core.MonoControls.ToolBar.ToolbarsManager ultraToolbarsManager1;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _PageViewer_Toolbars_Dock_Area_Left;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _PageViewer_Toolbars_Dock_Area_Right;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _PageViewer_Toolbars_Dock_Area_Bottom;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _PageViewer_Toolbars_Dock_Area_Top;
    }
}
