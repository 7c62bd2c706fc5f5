/*
 * A settings dialog with an object tree on the left and, on the right, a user combo box above a
 * categorized property grid, plus OK, Apply and Close buttons. Its controls are exposed through
 * read-only properties so outside code can attach behaviour. The form itself only builds the
 * layout, adds extra buttons to the property grid's tool strip, applies the configured font and
 * closes the window. RelocateBtn switches between a close-only layout and the full button row,
 * using an offset measured in the constructor.
 */
#region

using System;
using System.ComponentModel;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.Menu;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.PropertyGrid;
using Allabex.Core.ResourceProvider;
using Allabex.Core.MonoControls.SplitContainer;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Utils;

#endregion

namespace Allabex.Core.MonoViews.Forms
{
    public class FormObjSettings : BaseForm
    {
        /// <summary>
        /// Horizontal gap from Close to Apply, measured once after layout. RelocateBtn uses it to
        /// put Close back after moving it onto Apply's spot.
        /// </summary>
        private int m_offset_btnClose;
        /// <summary>
        /// These four items are created in the constructor on the property grid's tool strip. They
        /// stay null if the grid has no MonoToolStrip child.
        /// </summary>
        private MonoToolStripItem m_btnReset;
        private MonoToolStripItem m_btnResetAll;
        private MonoToolStripItem m_btnSet;
        private MonoToolStripItem m_btnCopyName;
        

        /// <summary>
        /// Key under which SaveProfile stores the tree's state.
        /// </summary>
        public const string PROFILE_KEY_TREE = "OBJECTS_SETTINGS";
        private IContainer components = null;

        public MonoTree UltraObjTree { get { return ultraObjTree; } }
        public MonoComboEditor UsersCombo { get { return ultraComboEditor1; } }
        public MonoPropertyGrid ObjPropertyGrid { get { return propertyGrid; } }
        public MonoButton BtnApply { get { return btnApply; } }
        public MonoToolStripItem BtnReset { get { return m_btnReset; } }
        public MonoToolStripItem BtnResetAll { get { return m_btnResetAll; } }
        public MonoToolStripItem BtnSet { get { return m_btnSet; } }
        public MonoToolStripItem BtnCopyName { get { return m_btnCopyName; } }
        public MonoButton BtnOK { get { return btnOK; } }
        public MonoButton BtnClose { get { return btnClose; } }

        public FormObjSettings()
        {
            InitializeComponent();
            Initialize();

            // This must run after InitializeComponent, so the designer positions are set, and
            // before any RelocateBtn call moves Close. With the designer values the gap is 800 −
            // 719 = 81.
            m_offset_btnClose = BtnApply.Location.X - BtnClose.Location.X;



            // Items are appended to every MonoToolStrip among the grid's children; with several
            // strips the fields keep the last strip's items.
            foreach (MonoControl control in propertyGrid.Controls)
            {

                if (control is MonoToolStrip)
                {
                    MonoToolStrip menu = (MonoToolStrip) control;
                    menu.Items.Add(new MonoToolStripSeparator());
                    // The order on the strip is separator, reset, reset all, set, separator, copy
                    // name.
                    m_btnReset = menu.Items.Add(ResourceProvider.ResourceProvider.LoadImage("undo"));
                    m_btnResetAll = menu.Items.Add(ResourceProvider.ResourceProvider.LoadImage("users"));
                    m_btnSet = menu.Items.Add(ResourceProvider.ResourceProvider.LoadImage("user"));
                    menu.Items.Add(new MonoToolStripSeparator());
                    m_btnCopyName = menu.Items.Add(ResourceProvider.ResourceProvider.LoadImage("copy"));
                }
            }

            // Every text control listed below uses the font from the platform configuration
            // section.
            UsersCombo.MaxDropDownItems = 24;
            UsersCombo.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
            ObjPropertyGrid.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
            UltraObjTree.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
            label1.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;

            UltraObjTree.MouseClick += UltraObjTree_MouseClick;
        }

        void UltraObjTree_MouseClick(object sender, MonoMouseEventArgs e)
        {
        }

        #region Контролы
		#pragma warning disable 0414
        private MonoSplitContainer splitContainer2;
        private MonoPropertyGrid propertyGrid;
        private MonoLabel label1;
        private MonoComboEditor ultraComboEditor1;
        private MonoContextMenuStrip contextMenuStrip1;
        private MonoToolStripItem CopyName;
        private MonoButton btnApply;
        private MonoButton btnClose;
        private MonoButton btnOK;
        private MonoPanel Panel1_Fill_Panel;
        private ToolbarsDockArea _Panel1_Toolbars_Dock_Area_Left;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsManager ultraToolbarsManager1;
        private ToolbarsDockArea _Panel1_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _Panel1_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _Panel1_Toolbars_Dock_Area_Top;
        private MonoTree ultraObjTree;
		#endregion

        




        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Скрытие кнопок Применить и ОК и перемещение кнопки Отмена на место кнопки Применить
        /// </summary>
        public void RelocateBtn(bool state)
        {

            // With true, Apply and OK are hidden and Close takes Apply's place, relabelled
            // "Закрыть" ("Close").
            if (state)
            {
                BtnApply.Visible = false;
                BtnOK.Visible = false;

                BtnClose.Text = "Закрыть" ;
                BtnClose.Location = BtnApply.Location;
            }
            else
            {
                BtnApply.Visible = true;
                BtnOK.Visible = true;

                BtnClose.Text = "Отмена";

                // Close is moved back only while it sits at Apply's X, which is the state a true
                // call leaves. Repeated false calls therefore do not shift it further. Example:
                // 800 − 81 = 719.
                if (BtnClose.Location.X == BtnApply.Location.X)
                {
                    BtnClose.Location = new System.Drawing.Point(BtnClose.Location.X - m_offset_btnClose, BtnClose.Location.Y);
                }

            }

            // Repaints the form so the visibility and position changes show at once.
            Refresh();
        }


        public override void LoadProfile()
        {
            base.LoadProfile();
        }

        /// <summary>
        /// The base profile is saved first, then the tree's state under PROFILE_KEY_TREE.
        /// </summary>
        public override void SaveProfile()
        {
            base.SaveProfile();
            TreeUtils.SaveProfile(UltraObjTree, PROFILE_KEY_TREE);
        }

        private void CopyName_Click(object sender, EventArgs e)
        {
        }

        private void ultraToolbarsManager1_ToolClick(object sender, System.EventArgs e)
        {
        }

        #region Windows Form Designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container holds the toolbars manager and context menu that InitializeComponent
            // registered with it, so disposing it releases them.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// This method is required 
        /// </summary>
        protected void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Toolbar toolbar = new Toolbar("UltraToolbar1");
            ButtonTool buttonTool = new ButtonTool("btnCollapse");
            this.splitContainer2 = new MonoSplitContainer();
            this.Panel1_Fill_Panel = new MonoPanel();
            this._Panel1_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            this.ultraToolbarsManager1 = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this._Panel1_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            this._Panel1_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            this._Panel1_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            this.ultraComboEditor1 = new MonoComboEditor();
            this.label1 = new MonoLabel();
            this.propertyGrid = new MonoPropertyGrid();
            this.contextMenuStrip1 = new MonoContextMenuStrip(this.components);
            this.CopyName = new MonoToolStripMenuItem("Копировать название", null);
            this.btnApply = new MonoButton();
            this.btnClose = new MonoButton();
            this.btnOK = new MonoButton();
            this.ultraObjTree = new MonoTree();
            ButtonTool buttonTool1 = new ButtonTool("btnCollapse");
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.Panel1_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraComboEditor1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraObjTree)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer2
            // 
            this.splitContainer2.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom
            | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            this.splitContainer2.Location = new System.Drawing.Point(6, 6);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.Panel1_Fill_Panel);
            this.splitContainer2.Panel1.Controls.Add(this._Panel1_Toolbars_Dock_Area_Left);
            this.splitContainer2.Panel1.Controls.Add(this._Panel1_Toolbars_Dock_Area_Right);
            this.splitContainer2.Panel1.Controls.Add(this._Panel1_Toolbars_Dock_Area_Bottom);
            this.splitContainer2.Panel1.Controls.Add(this._Panel1_Toolbars_Dock_Area_Top);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.ultraComboEditor1);
            this.splitContainer2.Panel2.Controls.Add(this.label1);
            this.splitContainer2.Panel2.Controls.Add(this.propertyGrid);
            this.splitContainer2.Size = new System.Drawing.Size(872, 514);
            this.splitContainer2.TabIndex = 3;
            // 
            // Panel1_Fill_Panel
            // 
            this.Panel1_Fill_Panel.Controls.Add(this.ultraObjTree);
            this.Panel1_Fill_Panel.Cursor = MonoCursors.Default;
            this.Panel1_Fill_Panel.Dock = MonoDockStyle.Fill;
            this.Panel1_Fill_Panel.Location = new System.Drawing.Point(0, 25);
            this.Panel1_Fill_Panel.Name = "Panel1_Fill_Panel";
            this.Panel1_Fill_Panel.Size = new System.Drawing.Size(279, 489);
            this.Panel1_Fill_Panel.TabIndex = 0;
            // 
            // _Panel1_Toolbars_Dock_Area_Left
            // 
            this._Panel1_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._Panel1_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            this._Panel1_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._Panel1_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 25);
            this._Panel1_Toolbars_Dock_Area_Left.Name = "_Panel1_Toolbars_Dock_Area_Left";
            this._Panel1_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 489);
            this._Panel1_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // ultraToolbarsManager1
            // 
            buttonTool.SharedProps.DisplayStyle = ToolDisplayStyle.ImageOnly;
            toolbar.Tools.AddRange(new ToolBase[] {
            buttonTool});
            this.ultraToolbarsManager1.Toolbars.Add(toolbar);
            buttonTool1.SharedProps.Caption = "Свернуть";
            this.ultraToolbarsManager1.Tools.AddRange(new ToolBase[] {
            buttonTool1});
            // 
            // _Panel1_Toolbars_Dock_Area_Right
            // 
            this._Panel1_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._Panel1_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            this._Panel1_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._Panel1_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(279, 25);
            this._Panel1_Toolbars_Dock_Area_Right.Name = "_Panel1_Toolbars_Dock_Area_Right";
            this._Panel1_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 489);
            this._Panel1_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _Panel1_Toolbars_Dock_Area_Bottom
            // 
            this._Panel1_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._Panel1_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            this._Panel1_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._Panel1_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 514);
            this._Panel1_Toolbars_Dock_Area_Bottom.Name = "_Panel1_Toolbars_Dock_Area_Bottom";
            this._Panel1_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(279, 0);
            this._Panel1_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _Panel1_Toolbars_Dock_Area_Top
            // 
            this._Panel1_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._Panel1_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            this._Panel1_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._Panel1_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._Panel1_Toolbars_Dock_Area_Top.Name = "_Panel1_Toolbars_Dock_Area_Top";
            this._Panel1_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(279, 25);
            this._Panel1_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // ultraComboEditor1
            // 
            this.ultraComboEditor1.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
            this.ultraComboEditor1.AutoCompleteMode = MonoAutoCompleteMode.SuggestAppend;
            this.ultraComboEditor1.DropDownStyle = MonoDropDownStyle.DropDown;
            this.ultraComboEditor1.Location = new System.Drawing.Point(311, 5);
            this.ultraComboEditor1.Name = "ultraComboEditor1";
            this.ultraComboEditor1.Size = new System.Drawing.Size(275, 21);
            this.ultraComboEditor1.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(216, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Пользователь:";
            // 
            // propertyGrid
            // 
            this.propertyGrid.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom
            | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            this.propertyGrid.Location = new System.Drawing.Point(1, 6);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = PropertySort.Categorized;
            this.propertyGrid.Size = new System.Drawing.Size(585, 508);
            this.propertyGrid.TabIndex = 0;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new MonoToolStripItem[] {
            this.CopyName});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(193, 26);
            // 
            // CopyName
            // 
            this.CopyName.Name = "CopyName";
            this.CopyName.Text = "Копировать название";
            this.CopyName.Click += this.CopyName_Click;
            // 
            // btnApply
            // 
            this.btnApply.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnApply.Location = new System.Drawing.Point(800, 529);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 4;
            this.btnApply.Text = "Применить";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnClose.DialogResult = MonoDialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(719, 529);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Отмена";
            this.btnClose.Click += this.btnClose_Click;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnOK.Location = new System.Drawing.Point(638, 529);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "ОК";
            // 
            // ultraObjTree
            // 
            this.ultraObjTree.Dock = MonoDockStyle.Fill;
            this.ultraObjTree.Location = new System.Drawing.Point(0, 0);
            this.ultraObjTree.Name = "ultraObjTree";
            this.ultraObjTree.Size = new System.Drawing.Size(279, 489);
            this.ultraObjTree.TabIndex = 1;
            this.ultraObjTree.UseAppStyling = false;
            // 
            // FormObjSettings
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Size = new System.Drawing.Size(884, 564);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.splitContainer2);
            this.MinimumSize = new System.Drawing.Size(680, 500);
            this.Name = "FormObjSettings";
            this.Text = "Настройки объектов";
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            this.Panel1_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraComboEditor1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraObjTree)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
