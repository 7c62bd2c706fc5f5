/*
 * Shows the read and write selections of one user as two checkbox grids side by side, bound to the
 * Corrs and Accounts lists of a UserCorrSelectionsOutcome. Edits in either grid and toolbar bulk
 * actions enable the Save button, which also serves as the view's unsaved-changes flag. Saving
 * raises a SavingViewEventArgs, and only OnOutcomeSaved(true) clears the flag. Closing with the
 * flag set asks whether to save first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Budget.Views;
using Allabex.Core.Configuration;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.SplitContainer;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Budget.MonoViews.UI
{
    public class UserCorrSelectionsView : Allabex.Core.MonoViews.UI.Abstract.NestedFormView, IUserCorrSelectionsView
    {
        private KSPanel ksPanel1;
        private KSPanel ksPanel3;
        private KSPanel ksPanel2;
        private MonoButton btnClose;
        /// <summary>
        /// Its Enabled state is the dirty flag: OnLoad clears it, cell edits and toolbar actions
        /// set it, and OnFormClosing reads it.
        /// </summary>
        private MonoButton btnSave;
        private ToolbarsManager ultraToolbarsManager;
        private ToolbarsDockArea _FormUserOtbors_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _FormUserOtbors_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _FormUserOtbors_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _FormUserOtbors_Toolbars_Dock_Area_Top;
        private MonoSplitContainer splitContainer1;
        private KSPanel ksPanel5;
        private KSPanel ksPanel4;
        private MonoGridControl corrGrid;
        private MonoGridControl corrAccGrid;
        /// <summary>
        /// Owns the toolbars manager, which is created with it, and is released in Dispose.
        /// </summary>
        private IContainer components = null;

        public UserCorrSelectionsView()
        {
            InitializeComponent();

            Icon = ResourceProvider.LoadIconFromImage("settings");
        }

        /// <summary>
        /// The caption is the fixed label followed by the user name, wrapped as "[source] label
        /// user" when the outcome has a data source. The user name comes from casting the
        /// identifier to UserCorrSelectionsIdentifier.
        /// </summary>
        public override void Draw(IViewState viewState)
        {
            string localCaption = "Отборы пользователя " + ((UserCorrSelectionsIdentifier)OutcomeInfo.OutcomeIdentifier).UserName;
            this.Caption = (OutcomeInfo == null ||
           OutcomeInfo.DataSource == null)
        ? localCaption
        : string.Format("[{0}] {1}", OutcomeInfo.DataSource.Name, localCaption);

            base.Draw(viewState);
        }
        
        
        /// <summary>
        /// The toolbar images and ToolClick are wired here, by tool key, rather than in
        /// InitializeComponent. The grids are bound before InitGrid indexes their columns by key.
        /// The CellChange handlers are attached after binding, and the dirty flag is cleared last,
        /// so a freshly opened view starts clean.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {

            FormUtils.SetPlatformSpecificFont(this);
            
            ultraToolbarsManager.Toolbars[0].Tools["inverseAll"].Image = ResourceProvider.LoadImage("galka");
            ultraToolbarsManager.Toolbars[0].Tools["deselectAll"].Image = ResourceProvider.LoadImage("unmark");
            
            ultraToolbarsManager.ToolClick += new ToolClickEventHandler(ultraToolbarsManager_ToolClick);
            GridUtils.ConfigureLite(corrGrid);
            GridUtils.ConfigureLite(corrAccGrid);
            corrGrid.DataSource = ((UserCorrSelectionsOutcome)OutcomeInfo.Outcome).Corrs;
            corrAccGrid.DataSource = ((UserCorrSelectionsOutcome)OutcomeInfo.Outcome).Accounts;
            InitGrid(corrGrid);
            InitGrid(corrAccGrid);
            corrGrid.CellChange += corrGrid_CellChange;
            corrAccGrid.CellChange += corrAccGrid_CellChange;
            btnSave.Enabled = false;
            base.OnLoad(e);
        }

        private void corrAccGrid_CellChange(object sender, MonoCellEventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void corrGrid_CellChange(object sender, MonoCellEventArgs e)
        {
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Yes starts a save and still cancels the close, so the form stays open until a successful
        /// save clears the flag and the user closes again. No closes and discards the edits. Any
        /// other result, such as Cancel, keeps the form open.
        /// </summary>
        protected override void OnFormClosing(MonoFormClosingEventArgs e)
        {
            if (btnSave.Enabled)
            {
                switch (ChooseBox.Show("Сохранить изменения?", CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName, ChooseBoxButtons.YesNoCancel, ChooseIcons.Question))
                {
                    // btnSave_Click ignores its arguments, so passing null here is harmless.
                    case ChooseBoxDialogResult.Yes: btnSave_Click(this, null); e.Cancel = true; break;
                    case ChooseBoxDialogResult.No: break;
                    default: e.Cancel = true; break;
                }
            }
            base.OnFormClosing(e);
        }


        protected override void OnFormClosed(MonoFormClosedEventArgs e)
        {
            base.OnFormClosed(e);
        }

        void ultraToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // The action applies only to the grid that has focus; when neither grid is focused the
            // click is ignored and the dirty flag is not set.
            MonoGridControl currentGrid = corrGrid.Focused ? corrGrid : (corrAccGrid.Focused ? corrAccGrid : null);
            if (currentGrid == null)
                return;
            // Keys are compared in lower case, so the mixed-case tool keys such as
            // "selectTillCurrent" and "selectBeetween" match these labels. Each action is applied
            // to both the INS and SEL checkbox columns together.
            switch (e.Tool.Key.ToLower())
            {
                case "inverseall":
                    GridUtils.Inverse(currentGrid, "INS");
                    GridUtils.Inverse(currentGrid, "SEL");
                    break;
                case "selectall":
                    GridUtils.SelectAll(currentGrid, true, "INS");
                    GridUtils.SelectAll(currentGrid, true, "SEL");
                    break;
                case "selecttillcurrent":
                    GridUtils.GridCheckFromStartTillCurrent(currentGrid, "INS");
                    GridUtils.GridCheckFromStartTillCurrent(currentGrid, "SEL");
                    break;
                case "selecttillend":
                    GridUtils.GridCheckFromCurrentTillEnd(currentGrid, "INS");
                    GridUtils.GridCheckFromCurrentTillEnd(currentGrid, "SEL");
                    break;
                case "selectbeetween":
                    GridUtils.GridCheckBetweenSelected(currentGrid, "INS");
                    GridUtils.GridCheckBetweenSelected(currentGrid, "SEL");
                    break;
                case "deselectall":
                    GridUtils.SelectAll(currentGrid, false, "INS");
                    GridUtils.SelectAll(currentGrid, false, "SEL");
                    break;
            }
            // This runs for any key that reaches the switch, even one that matches no case, so
            // such a click still marks the view dirty.
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Every column is hidden first, then only SEL, INS and CNOTE are shown, so the bound rows
        /// must expose those three keys. SEL and INS become checkboxes, while CNOTE stays as
        /// editable text.
        /// </summary>
        private static void InitGrid(MonoGridControl grid)
        {
            foreach (MonoGridColumn column in grid.Columns)
            {
                column.Hidden = true;
            }
            grid.Columns["SEL"].Hidden = false;
            grid.Columns["SEL"].Header.Caption = "Чтение"; 
            grid.Columns["SEL"].Style = MonoGridColumnStyle.CheckBox;

            grid.Columns["INS"].Hidden = false;
            grid.Columns["INS"].Header.Caption = "Запись"; 
            grid.Columns["INS"].Style = MonoGridColumnStyle.CheckBox;

            grid.Columns["CNOTE"].Hidden = false;
            grid.Columns["CNOTE"].Header.Caption = "Примечание"; 
            grid.Columns["CNOTE"].CellActivation = MonoActivation.AllowEdit;
        }

        #region IUserCorrSelectionsView Members

        /// <summary>
        /// A failed save leaves Save enabled, so the edits still count as unsaved and closing
        /// prompts again.
        /// </summary>
        public void OnOutcomeSaved(bool success)
        {
            if (success)
            {
                btnSave.Enabled = false;
            }
        }

        #endregion

        /// <summary>
        /// The view does not clear the dirty flag itself; it waits for the outcome to report back
        /// through OnOutcomeSaved.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            FireViewEvent(new SavingViewEventArgs(OutcomeInfo));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the top toolbar dock area and a fill panel. Inside the panel, corrGrid sits on
        /// the left of the split and corrAccGrid on the right, with an 8-pixel outer padding on
        /// each side, above a 35-pixel button bar docked to the bottom. The main toolbar holds the
        /// inverseAll popup and deselectAll, and the popup lists the four selection commands.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            MonoAppearance appearance1 = new MonoAppearance();
            MonoAppearance appearance2 = new MonoAppearance();
            MonoAppearance appearance3 = new MonoAppearance();
            MonoAppearance appearance4 = new MonoAppearance();
            MonoAppearance appearance5 = new MonoAppearance();
            MonoAppearance appearance6 = new MonoAppearance();
            MonoAppearance appearance7 = new MonoAppearance();
            MonoAppearance appearance8 = new MonoAppearance();
            MonoAppearance appearance9 = new MonoAppearance();
            MonoAppearance appearance10 = new MonoAppearance();
            MonoAppearance appearance11 = new MonoAppearance();
            MonoAppearance appearance12 = new MonoAppearance();
            MonoAppearance appearance13 = new MonoAppearance();
            MonoAppearance appearance14 = new MonoAppearance();
            MonoAppearance appearance15 = new MonoAppearance();
            MonoAppearance appearance16 = new MonoAppearance();
            MonoAppearance appearance17 = new MonoAppearance();
            MonoAppearance appearance18 = new MonoAppearance();
            MonoAppearance appearance19 = new MonoAppearance();
            MonoAppearance appearance20 = new MonoAppearance();
            MonoAppearance appearance21 = new MonoAppearance();
            MonoAppearance appearance22 = new MonoAppearance();
            MonoAppearance appearance23 = new MonoAppearance();
            MonoAppearance appearance24 = new MonoAppearance();
            Toolbar mainToolbar = new Toolbar("mainToolbar");
            PopupMenuTool popupMenuTool1 = new PopupMenuTool("inverseAll");
            ButtonTool buttonTool1 = new ButtonTool("deselectAll");
            PopupMenuTool popupMenuTool2 = new PopupMenuTool("inverseAll");
            ButtonTool buttonTool2 = new ButtonTool("selectAll");
            ButtonTool buttonTool3 = new ButtonTool("selectTillCurrent");
            ButtonTool buttonTool4 = new ButtonTool("selectTillEnd");
            ButtonTool buttonTool5 = new ButtonTool("selectBeetween");
            ButtonTool buttonTool6 = new ButtonTool("deselectAll");
            ButtonTool buttonTool7 = new ButtonTool("selectAll");
            ButtonTool buttonTool8 = new ButtonTool("selectTillCurrent");
            ButtonTool buttonTool9 = new ButtonTool("selectTillEnd");
            ButtonTool buttonTool10 = new ButtonTool("selectBeetween");
            ksPanel1 = new KSPanel();
            ksPanel3 = new KSPanel();
            splitContainer1 = new MonoSplitContainer();
            ksPanel5 = new KSPanel();
            corrGrid = new MonoGridControl();
            ksPanel4 = new KSPanel();
            corrAccGrid = new MonoGridControl();
            ksPanel2 = new KSPanel();
            btnClose = new MonoButton();
            btnSave = new MonoButton();
            ultraToolbarsManager = new ToolbarsManager(components);
            _FormUserOtbors_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            _FormUserOtbors_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            _FormUserOtbors_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            _FormUserOtbors_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            // 
            // ksPanel1
            // 
            ksPanel1.AutoScroll = false;
            ksPanel1.Controls.Add(ksPanel3);
            ksPanel1.Controls.Add(ksPanel2);
            ksPanel1.Dock = MonoDockStyle.Fill;
            ksPanel1.Location = new Point(0, 27);
            ksPanel1.Name = "ksPanel1";
            ksPanel1.Size = new Size(824, 555);
            ksPanel1.TabIndex = 0;
            // 
            // ksPanel3
            // 
            ksPanel3.AutoScroll = false;
            ksPanel3.Controls.Add(splitContainer1);
            ksPanel3.Dock = MonoDockStyle.Fill;
            ksPanel3.Location = new Point(0, 0);
            ksPanel3.Name = "ksPanel3";
            ksPanel3.Size = new Size(824, 520);
            ksPanel3.TabIndex = 1;
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = MonoDockStyle.Fill;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Panel1.Controls.Add(ksPanel5);
            splitContainer1.Panel2.Controls.Add(ksPanel4);
            splitContainer1.Size = new Size(824, 520);
            splitContainer1.TabIndex = 1;
            // 
            // ksPanel5
            // 
            ksPanel5.AutoScroll = false;
            ksPanel5.Controls.Add(corrGrid);
            ksPanel5.Dock = MonoDockStyle.Fill;
            ksPanel5.Location = new Point(0, 0);
            ksPanel5.Name = "ksPanel5";
            ksPanel5.Padding = new MonoPadding(8, 0, 0, 0);
            ksPanel5.Size = new Size(409, 520);
            ksPanel5.TabIndex = 2;
            // 
            // corrGrid
            // 
            appearance1.BackColor = SystemColors.Window;
            appearance1.BorderColor = SystemColors.InactiveCaption;
            appearance2.BackColor = SystemColors.ActiveBorder;
            appearance2.BackColor2 = SystemColors.ControlDark;
            appearance2.BorderColor = SystemColors.Window;
            appearance3.ForeColor = SystemColors.GrayText;
            appearance4.BackColor = SystemColors.ControlLightLight;
            appearance4.BackColor2 = SystemColors.Control;
            appearance4.ForeColor = SystemColors.GrayText;
            appearance5.BackColor = SystemColors.Window;
            appearance5.ForeColor = SystemColors.ControlText;
            appearance6.BackColor = SystemColors.Highlight;
            appearance6.ForeColor = SystemColors.HighlightText;
            appearance7.BackColor = SystemColors.Window;
            appearance8.BorderColor = Color.Silver;
            appearance9.BackColor = SystemColors.Control;
            appearance9.BackColor2 = SystemColors.ControlDark;
            corrGrid.Dock = MonoDockStyle.Fill;
            corrGrid.Location = new Point(8, 0);
            corrGrid.Name = "corrGrid";
            corrGrid.Size = new Size(401, 520);
            corrGrid.TabIndex = 1;
            // 
            // ksPanel4
            // 
            ksPanel4.AutoScroll = false;
            ksPanel4.Controls.Add(corrAccGrid);
            ksPanel4.Dock = MonoDockStyle.Fill;
            ksPanel4.Location = new Point(0, 0);
            ksPanel4.Name = "ksPanel4";
            ksPanel4.Padding = new MonoPadding(0, 0, 8, 0);
            ksPanel4.Size = new Size(411, 520);
            ksPanel4.TabIndex = 1;
            // 
            // corrAccGrid
            // 
            appearance13.BackColor = SystemColors.Window;
            appearance13.BorderColor = SystemColors.InactiveCaption;
            corrAccGrid.Dock = MonoDockStyle.Fill;
            corrAccGrid.Location = new Point(0, 0);
            corrAccGrid.Name = "corrAccGrid";
            corrAccGrid.Size = new Size(403, 520);
            corrAccGrid.TabIndex = 2;
            // 
            // ksPanel2
            // 
            ksPanel2.AutoScroll = false;
            ksPanel2.Controls.Add(btnClose);
            ksPanel2.Controls.Add(btnSave);
            ksPanel2.Dock = MonoDockStyle.Bottom;
            ksPanel2.Location = new Point(0, 520);
            ksPanel2.Name = "ksPanel2";
            ksPanel2.Size = new Size(824, 35);
            ksPanel2.TabIndex = 0;
            // 
            // btnClose
            // 
            btnClose.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            btnClose.DialogResult = MonoDialogResult.Cancel;
            btnClose.Location = new Point(741, 6);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(75, 23);
            btnClose.TabIndex = 1;
            btnClose.Text = "Закрыть";
            // 
            // btnSave
            // 
            btnSave.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            btnSave.Location = new Point(660, 6);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(75, 23);
            btnSave.TabIndex = 0;
            btnSave.Text = "Сохранить";
            btnSave.Click += new EventHandler(btnSave_Click);
            // 
            // ultraToolbarsManager
            // 
            mainToolbar.Tools.AddRange(new ToolBase[] { popupMenuTool1, buttonTool1 });
            ultraToolbarsManager.Toolbars.Add(mainToolbar);
            popupMenuTool2.SharedProps.Caption = "Инверсия";
            popupMenuTool2.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
            popupMenuTool2.Tools.AddRange(new ToolBase[] { buttonTool2, buttonTool3, buttonTool4, buttonTool5 });
            buttonTool6.SharedProps.Caption = "Разметить все";
            buttonTool7.SharedProps.Caption = "Отметить все";
            buttonTool8.SharedProps.Caption = "С начала до текущей строки";
            buttonTool9.SharedProps.Caption = "С текущей до конца";
            buttonTool10.SharedProps.Caption = "Между отмеченными";
            ultraToolbarsManager.Tools.AddRange(new ToolBase[] { popupMenuTool2, buttonTool6, buttonTool7, buttonTool8, buttonTool9, buttonTool10 });
            // 
            // _FormUserOtbors_Toolbars_Dock_Area_Top
            // 
            _FormUserOtbors_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            _FormUserOtbors_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            _FormUserOtbors_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
            _FormUserOtbors_Toolbars_Dock_Area_Top.Name = "_FormUserOtbors_Toolbars_Dock_Area_Top";
            _FormUserOtbors_Toolbars_Dock_Area_Top.Size = new Size(824, 27);
            _FormUserOtbors_Toolbars_Dock_Area_Top.ToolbarsManager = ultraToolbarsManager;
            // 
            // _FormUserOtbors_Toolbars_Dock_Area_Bottom
            // 
            _FormUserOtbors_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            _FormUserOtbors_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
            _FormUserOtbors_Toolbars_Dock_Area_Bottom.Location = new Point(0, 582);
            _FormUserOtbors_Toolbars_Dock_Area_Bottom.Name = "_FormUserOtbors_Toolbars_Dock_Area_Bottom";
            _FormUserOtbors_Toolbars_Dock_Area_Bottom.Size = new Size(824, 0);
            _FormUserOtbors_Toolbars_Dock_Area_Bottom.ToolbarsManager = ultraToolbarsManager;
            // 
            // _FormUserOtbors_Toolbars_Dock_Area_Left
            // 
            _FormUserOtbors_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            _FormUserOtbors_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
            _FormUserOtbors_Toolbars_Dock_Area_Left.Location = new Point(0, 27);
            _FormUserOtbors_Toolbars_Dock_Area_Left.Name = "_FormUserOtbors_Toolbars_Dock_Area_Left";
            _FormUserOtbors_Toolbars_Dock_Area_Left.Size = new Size(0, 555);
            _FormUserOtbors_Toolbars_Dock_Area_Left.ToolbarsManager = ultraToolbarsManager;
            // 
            // _FormUserOtbors_Toolbars_Dock_Area_Right
            // 
            _FormUserOtbors_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            _FormUserOtbors_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
            _FormUserOtbors_Toolbars_Dock_Area_Right.Location = new Point(824, 27);
            _FormUserOtbors_Toolbars_Dock_Area_Right.Name = "_FormUserOtbors_Toolbars_Dock_Area_Right";
            _FormUserOtbors_Toolbars_Dock_Area_Right.Size = new Size(0, 555);
            _FormUserOtbors_Toolbars_Dock_Area_Right.ToolbarsManager = ultraToolbarsManager;
            // 
            // UserCorrSelectionsView
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Caption = "Отборы пользователя";
            Size = new Size(824, 582);
            Controls.Add(ksPanel1);
            Controls.Add(_FormUserOtbors_Toolbars_Dock_Area_Left);
            Controls.Add(_FormUserOtbors_Toolbars_Dock_Area_Right);
            Controls.Add(_FormUserOtbors_Toolbars_Dock_Area_Bottom);
            Controls.Add(_FormUserOtbors_Toolbars_Dock_Area_Top);
            Name = "UserCorrSelectionsView";
            this.Text = "Отборы пользователя";
        }
    }
}
