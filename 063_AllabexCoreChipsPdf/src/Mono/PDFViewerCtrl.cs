/*
 * Builds the viewer's layout: one toolbar of twelve keyed tools held by the toolbars manager, four
 * dock areas sharing that manager, and a fill panel for the page view.
 */
using System;
using System.Drawing;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;

namespace Allabex.Core.Chips.Pdf.Mono
{
	public partial class PDFViewerCtrl : MonoUserControl
	{
		private ToolbarsManager ultraToolbarsManager1;
		private MonoPanel PageViewer_Fill_Panel;
		private ToolbarsDockArea _PageViewer_Toolbars_Dock_Area_Left;
		private ToolbarsDockArea _PageViewer_Toolbars_Dock_Area_Right;
		private ToolbarsDockArea _PageViewer_Toolbars_Dock_Area_Bottom;
		private ToolbarsDockArea _PageViewer_Toolbars_Dock_Area_Top;

		private void PDFViewerCtrl_Disposed(object sender, EventArgs e)
		{
			GC.Collect();
		}

		/// <summary>
		/// Tool keys set here must match the strings that OnLoad looks up in Toolbars[0] and that
		/// the click handler switches on.
		/// </summary>
		private void InitializeComponent()
		{
			Toolbar toolbar1 = new Toolbar("Панель управления");
			ButtonTool btnOpenTool = new ButtonTool("btnOpen");
			ButtonTool btnSaveTool = new ButtonTool("btnSave");
			ButtonTool btnPrintTool = new ButtonTool("btnPrint");
			ButtonTool btnPrevTool = new ButtonTool("btnPrev");
			TextBoxTool tbPageTool = new TextBoxTool("tbPage");
			ButtonTool btnNextTool = new ButtonTool("btnNext");
			StateButtonTool btnZoomToFitTool = new StateButtonTool("btnZoomToFit");
			StateButtonTool btnZoomToLengthTool = new StateButtonTool("btnZoomToLength");
			ButtonTool btnZoomInTool = new ButtonTool("btnZoomIn");
			ButtonTool btnZoomOutTool = new ButtonTool("btnZoomOut");
			ButtonTool btnRotateLeftTool = new ButtonTool("btnRotateLeft");
			ButtonTool btnRotateRightTool = new ButtonTool("btnRotateRight");
			this.PageViewer_Fill_Panel = new MonoPanel();
			this._PageViewer_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
			this.ultraToolbarsManager1 = new ToolbarsManager();
			this._PageViewer_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
			this._PageViewer_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
			this._PageViewer_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
			// 
			// PageViewer_Fill_Panel
			// 
			this.PageViewer_Fill_Panel.Dock = MonoDockStyle.Fill;
			this.PageViewer_Fill_Panel.Location = new Point(0, 52);
			this.PageViewer_Fill_Panel.Name = "PageViewer_Fill_Panel";
			this.PageViewer_Fill_Panel.Size = new Size(640, 428);
			this.PageViewer_Fill_Panel.TabIndex = 0;
			// 
			// _PageViewer_Toolbars_Dock_Area_Left
			// 
			this._PageViewer_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
			this._PageViewer_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
			this._PageViewer_Toolbars_Dock_Area_Left.Name = "_PageViewer_Toolbars_Dock_Area_Left";
			this._PageViewer_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// ultraToolbarsManager1
			// 
			btnPrevTool.InstanceProps.IsFirstInGroup = true;
			tbPageTool.InstanceProps.Width = 84;
			btnZoomToFitTool.InstanceProps.IsFirstInGroup = true;
			toolbar1.Tools.AddRange(new ToolBase[] {
				btnOpenTool,
				btnSaveTool,
				btnPrintTool,
				btnPrevTool,
				tbPageTool,
				btnNextTool,
				btnZoomToFitTool,
				btnZoomToLengthTool,
				btnZoomInTool,
				btnZoomOutTool,
				btnRotateLeftTool,
				btnRotateRightTool});
			this.ultraToolbarsManager1.Toolbars.AddRange(new Toolbar[] {
				toolbar1});
			btnOpenTool.SharedProps.Caption = "Открыть внешней программой";
			btnSaveTool.SharedProps.Caption = "Сохранить как...";
			btnSaveTool.SharedProps.Shortcut = Shortcut.CtrlS;
			btnPrintTool.SharedProps.Caption = "Распечатать";
			btnPrintTool.SharedProps.Shortcut = Shortcut.CtrlP;
			btnPrevTool.SharedProps.Caption = "К предыдущей (Ctrl+PgUp)";
			tbPageTool.SharedProps.Caption = "Страница";
			btnNextTool.SharedProps.Caption = "К следующей (Ctrl+PgDn)";
			btnZoomInTool.SharedProps.Caption = "Увеличить (Ctrl +)";
			btnZoomOutTool.SharedProps.Caption = "Уменьшить (Ctrl -)";
			btnRotateLeftTool.SharedProps.Caption = "Повернуть против часовой стрелки";
			btnRotateRightTool.SharedProps.Caption = "Повернуть по часовой стрелке";
			btnZoomToLengthTool.SharedProps.Caption = "По высоте страницы";
			btnZoomToFitTool.SharedProps.Caption = "По ширине страницы";
			// 
			// _PageViewer_Toolbars_Dock_Area_Right
			// 
			this._PageViewer_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
			this._PageViewer_Toolbars_Dock_Area_Right.Name = "_PageViewer_Toolbars_Dock_Area_Right";
			this._PageViewer_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// _PageViewer_Toolbars_Dock_Area_Top
			// 
			this._PageViewer_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
			this._PageViewer_Toolbars_Dock_Area_Top.Name = "_PageViewer_Toolbars_Dock_Area_Top";
			this._PageViewer_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// _PageViewer_Toolbars_Dock_Area_Bottom
			// 
			this._PageViewer_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
			this._PageViewer_Toolbars_Dock_Area_Bottom.Name = "_PageViewer_Toolbars_Dock_Area_Bottom";
			this._PageViewer_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// PDFViewerCtrl
			// 
			this.Controls.Add(this.PageViewer_Fill_Panel);
			this.Controls.Add(this._PageViewer_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._PageViewer_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._PageViewer_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this._PageViewer_Toolbars_Dock_Area_Top);
			this.Name = "PDFViewerCtrl";
		}
	}
}
