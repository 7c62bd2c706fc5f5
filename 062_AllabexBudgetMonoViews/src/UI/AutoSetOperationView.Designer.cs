using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;

namespace Allabex.Budget.MonoViews.UI
{
    partial class AutoSetOperationView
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Toolbar ultraToolbarCtrl = new Toolbar("UltraToolbar1");
            ButtonTool buttonToolctr_print = new ButtonTool("btnPrint");
            PopupMenuTool inverse_tool = new PopupMenuTool("btnInverse");
            ButtonTool unMarkAll = new ButtonTool("btnUnmarkAll");
            PopupMenuTool popupToolInverse = new PopupMenuTool("btnInverse");
            ButtonTool markAll = new ButtonTool("btnMarkAll");
            ButtonTool markTop = new ButtonTool("btnMarkTop");
            ButtonTool markRest = new ButtonTool("btnMarkRest");
            ButtonTool markBetween = new ButtonTool("btnMarkBetween");
            ButtonTool allMarked = new ButtonTool("btnMarkAll");
            ButtonTool upMarked = new ButtonTool("btnMarkTop");
            ButtonTool restMarked = new ButtonTool("btnMarkRest");
            ButtonTool betweenMarked = new ButtonTool("btnMarkBetween");
            ButtonTool clearMarks = new ButtonTool("btnUnmarkAll");
            ButtonTool buttonToolctr1 = new ButtonTool("btnPrint");
            ksPanel = new Allabex.Core.MonoViews.Controls.KSPanel();
            ksGrid = new Allabex.Meta.MonoViews.KSControls.KSGrid2();
            utbOK = new Allabex.Core.MonoControls.Misc.MonoButton();
            utbClose = new Allabex.Core.MonoControls.Misc.MonoButton();
            BasisView_Fill_Panel = new Allabex.Core.MonoControls.MonoPanel();
            ultraToolbarsManager = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            _BasisView_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            _BasisView_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            _BasisView_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            _BasisView_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            ksPanel.SuspendLayout();
            BasisView_Fill_Panel.SuspendLayout();
            BasisView_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // ksPanel
            // 
            ksPanel.AutoScroll = false;
            ksPanel.Controls.Add(this.ksGrid);
            ksPanel.Controls.Add(this.utbOK);
            ksPanel.Controls.Add(this.utbClose);
            ksPanel.Dock = MonoDockStyle.Fill;
            ksPanel.Location = new System.Drawing.Point(0, 0);
            ksPanel.Name = "ksPanel";
            ksPanel.Size = new System.Drawing.Size(781, 329);
            ksPanel.TabIndex = 10;
            // 
            // ksGrid
            // 
            ksGrid.AddRowPluginName = null;
            ksGrid.AllowEmpty = false;
            ksGrid.AltVisible = false;
            ksGrid.Anchor = ((MonoAnchorStyles.Top | MonoAnchorStyles.Bottom) | MonoAnchorStyles.Left) | MonoAnchorStyles.Right;
            ksGrid.BindingPropertyName = null;
            ksGrid.DictionaryEnabled = false;
            ksGrid.EnableAddRow = false;
            ksGrid.EnabledGroup = false;
            ksGrid.KSControls = null;
            ksGrid.LabelControl = null;
            ksGrid.Location = new System.Drawing.Point(7, 7);
            ksGrid.Name = "ksGrid";
            ksGrid.OutcomeInfo = null;
            ksGrid.ProfileKey = null;
            ksGrid.Schema = null;
            ksGrid.Size = new System.Drawing.Size(767, 281);
            ksGrid.TabIndex = 10;
            // 
            // utbOK
            // 
            this.utbOK.Anchor = (MonoAnchorStyles.Bottom | MonoAnchorStyles.Right);
            this.utbOK.Location = new System.Drawing.Point(618, 295);
            this.utbOK.Name = "utbOK";
            this.utbOK.Size = new System.Drawing.Size(75, 23);
            this.utbOK.TabIndex = 8;
            this.utbOK.Text = "ОК";
            this.utbOK.Click += new System.EventHandler(this.utbOK_Click);
            // 
            // utbClose
            // 
            this.utbClose.Anchor = (MonoAnchorStyles.Bottom | MonoAnchorStyles.Right);
            this.utbClose.DialogResult = MonoDialogResult.Cancel;
            this.utbClose.Location = new System.Drawing.Point(699, 295);
            this.utbClose.Name = "utbClose";
            this.utbClose.Size = new System.Drawing.Size(75, 23);
            this.utbClose.TabIndex = 9;
            this.utbClose.Text = "Отмена";
            // 
            // BasisView_Fill_Panel
            // 
            BasisView_Fill_Panel.Controls.Add(ksPanel);
            BasisView_Fill_Panel.Cursor = MonoCursors.Default;
            BasisView_Fill_Panel.Dock = MonoDockStyle.Fill;
            BasisView_Fill_Panel.Location = new System.Drawing.Point(0, 27);
            BasisView_Fill_Panel.Name = "BasisView_Fill_Panel";
            BasisView_Fill_Panel.Size = new System.Drawing.Size(781, 329);
            BasisView_Fill_Panel.TabIndex = 5;
            // 
            // ultraToolbarsManager
            // 
            ultraToolbarCtrl.Tools.AddRange(new ToolBase[] {
            buttonToolctr_print,
            inverse_tool,
            unMarkAll});
            ultraToolbarsManager.Toolbars.Add(ultraToolbarCtrl);
            popupToolInverse.SharedProps.Caption = "Инверсия";
            popupToolInverse.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
            popupToolInverse.Tools.AddRange(new ToolBase[] {
            markAll,
            markTop,
            markRest,
            markBetween});
            allMarked.SharedProps.Caption = "Отметить все";
            upMarked.SharedProps.Caption = "С начала до текущей строки";
            restMarked.SharedProps.Caption = "С текущей до конца";
            betweenMarked.SharedProps.Caption = "Между отмеченными";
            clearMarks.SharedProps.Caption = "Разметить все";
            buttonToolctr1.SharedProps.Caption = "Печать списка";
            ultraToolbarsManager.Tools.AddRange(new ToolBase[] {
            popupToolInverse,
            allMarked,
            upMarked,
            restMarked,
            betweenMarked,
            clearMarks,
            buttonToolctr1});
            // 
            // _BasisView_Toolbars_Dock_Area_Top
            // 
            this._BasisView_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._BasisView_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            this._BasisView_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BasisView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._BasisView_Toolbars_Dock_Area_Top.Name = "_BasisView_Toolbars_Dock_Area_Top";
            this._BasisView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(781, 27);
            this._BasisView_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _BasisView_Toolbars_Dock_Area_Bottom
            // 
            this._BasisView_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._BasisView_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            this._BasisView_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BasisView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 356);
            this._BasisView_Toolbars_Dock_Area_Bottom.Name = "_BasisView_Toolbars_Dock_Area_Bottom";
            this._BasisView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(781, 0);
            this._BasisView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _BasisView_Toolbars_Dock_Area_Left
            // 
            this._BasisView_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._BasisView_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            this._BasisView_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BasisView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._BasisView_Toolbars_Dock_Area_Left.Name = "_BasisView_Toolbars_Dock_Area_Left";
            this._BasisView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 329);
            this._BasisView_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _BasisView_Toolbars_Dock_Area_Right
            // 
            this._BasisView_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._BasisView_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            this._BasisView_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BasisView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(781, 27);
            this._BasisView_Toolbars_Dock_Area_Right.Name = "_BasisView_Toolbars_Dock_Area_Right";
            this._BasisView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 329);
            this._BasisView_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // AutoSetOperationView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Size = new System.Drawing.Size(781, 356);
            this.Controls.Add(BasisView_Fill_Panel);
            this.Controls.Add(_BasisView_Toolbars_Dock_Area_Left);
            this.Controls.Add(_BasisView_Toolbars_Dock_Area_Right);
            this.Controls.Add(_BasisView_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(_BasisView_Toolbars_Dock_Area_Top);
            this.Name = "AutoSetOperationView";
            this.Text = "AutoSetOperationView";
            ksPanel.ResumeLayout(false);
            BasisView_Fill_Panel.ResumeLayout(false);
            BasisView_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
            this.ResumeLayout(false);

        }

        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel;
        private Allabex.Meta.MonoViews.KSControls.KSGrid2 ksGrid;
        private Allabex.Core.MonoControls.Misc.MonoButton utbOK;
        private Allabex.Core.MonoControls.Misc.MonoButton utbClose;

        #endregion

        private MonoPanel BasisView_Fill_Panel;
        private ToolbarsManager ultraToolbarsManager;
        private ToolbarsDockArea _BasisView_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _BasisView_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _BasisView_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _BasisView_Toolbars_Dock_Area_Top;
    }
}
