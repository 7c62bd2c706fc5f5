/*
 * Edits per-object access rights for the identifier shown in the read-only text box, using an
 * object tree, an optional navigator tree and a column of right checkboxes built from the model's
 * options. Activating a node loads its Access bits into the checkboxes. Ticking a box or using the
 * Set/Reset toolbar commands rewrites Access through SetAccess, which follows hot-key
 * redirections, copies the value onto matching nodes of the other tree and records object-tree
 * changes against their first value. Saving copies the recorded items into the model and raises a
 * saving event, and OnOutcomeSaved then clears the record or closes the view. Draw must run before
 * any editing, because it wires the controls, builds both trees and fills the redirection table
 * that edits rely on.
 */
namespace Allabex.Core.MonoViews.UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;

    using Allabex.Core.Configuration;
    using Allabex.Core.DomainModels;
    using Allabex.Core.DomainObjects;
    using Allabex.Core.DomainObjects.Nodes;
    using Allabex.Core.DomainObjects.OutcomeIdentifiers;
    using Allabex.Core.MonoControls;
    using Allabex.Core.MonoControls.Misc;
    using Allabex.Core.MonoControls.MonoGtkEditors;
    using Allabex.Core.MonoControls.MonoWinTabControl;
    using Allabex.Core.MonoControls.MonoWinTree;
    using Allabex.Core.MonoControls.Shared;
    using Allabex.Core.MonoControls.ToolBar;
    using Allabex.Core.MonoViews.Controls;
    using Allabex.Core.MonoViews.Forms;
    using Allabex.Core.MonoViews.UI.Abstract;
    using Allabex.Core.MonoViews.UIBuilders;
    using Allabex.Core.MonoViews.Utils;
    using Allabex.Core.ResourceProvider;
    using Allabex.Core.Tree;
    using Allabex.Core.Views.Events;
    using Allabex.Core.Views.UI;
    using Allabex.Core.Views.ViewStates;

    public class ObjAccessView : NestedFormView, IObjAccessView
    {
        /// <summary>
        /// Scope of a Set/Reset command: All covers every node of the active node's tree, Current
        /// covers the active node alone, and Child covers the active node plus all its descendants.
        /// </summary>
        private enum SetMode
        {
            All,
            Current,
            Child
        }

        /// <summary>
        /// One editor per access option, in option order. Each editor's Tag holds its
        /// AccessOptions.Option, which UpdateChecked and GetValueMask read back.
        /// </summary>
        private readonly List<MonoCheckEditor> m_ucEditors = new List<MonoCheckEditor>();
        /// <summary>
        /// Object-tree items changed since the last save or draw, each mapped to the Access value
        /// it had before its first change, so that an item set back to that value is dropped again.
        /// </summary>
        private readonly Dictionary<INavigationItem, int> m_changedObjects = new Dictionary<INavigationItem, int>();
        /// <summary>
        /// Dialog that asks which rights a Set/Reset command applies. It is given the same options
        /// as the checkbox column.
        /// </summary>
        private readonly FormAccessObj_Selection m_formSel = new FormAccessObj_Selection();
        /// <summary>
        /// Keyed by HotKey. Slot 0 holds the item whose Link equals the key, or null if no such
        /// item exists. Slots 1 and up hold every item carrying that HotKey.
        /// </summary>
        private readonly Dictionary<string, List<INavigationItem>> m_redirectedLeafs = new Dictionary<string, List<INavigationItem>>();

        /// <summary>
        /// Set by OK when there are unsaved changes, so that a successful save closes the view
        /// instead of staying open.
        /// </summary>
        private bool m_needToClose;
        private SearchToolbar m_objSearchToolbar;
        /// <summary>
        /// Stays null when the model has no navigator tree, so callers must check it before use.
        /// </summary>
        private SearchToolbar m_navigatorSearchToolbar;

        private MonoButton btnOk;
        private MonoButton btnApply;
        private MonoButton btnCancel;
        private MonoTextEditor uteObject;
        private MonoLabel label1;
        private KSPanel ksPanel1;
        private ToolbarsManager mainToolbarsManager;
        private MonoGroupBox ugbBoxes;
        private MonoTree ultraObjTree;

        protected MonoLabel LabelObject
        {
            get { return label1; }
        }

        protected MonoTextEditor UteObject
        {
            get { return uteObject; }
        }

        protected ToolbarsManager MainToolbarsManager
        {
            get { return mainToolbarsManager; }
        }

        private ViewEventHandler<IObjAccessView, ToolbarAccessEventArgs> accessToolbar;
        public event ViewEventHandler<IObjAccessView, ToolbarAccessEventArgs> AccessToolbar
        {
            add { accessToolbar += value; }
            remove { accessToolbar -= value; }
        }

        /// <summary>
        /// Each of these three properties casts OutcomeInfo or one of its members, so an outcome of
        /// another type throws InvalidCastException when the property is read.
        /// </summary>
        private AccessOutcome Data
        {
            get
            {
                return (AccessOutcome)OutcomeInfo.Outcome;
            }
        }

        private ObjAccessIdentifier Identifier
        {
            get
            {
                return (ObjAccessIdentifier)OutcomeInfo.OutcomeIdentifier;
            }
        }

        private ObjAccessModel ObjAccessModel
        {
            get
            {
                return (ObjAccessModel)OutcomeInfo;
            }
        }

        // ctor
        public ObjAccessView()
        {
            InitializeComponent();

            this.Icon = ResourceProvider.LoadIconFromImage("key_primary");
        }

        /// <summary>
        /// Adds editors for each rights
        /// </summary>
        private void SetOptions(AccessOptions options)
        {
            // The running index sets each editor's name, tab order and vertical slot. The third
            // option (i = 2), for example, lands at y = 20 + 2 * 20 = 60.
            int i = 0;
            foreach (AccessOptions.Option option in options.Items)
            {
                var ucEditor = new MonoCheckEditor
                {
                    ButtonStyle = MonoUIElementButtonStyle.Radio,
                    Name = "ultraCheckEditor" + (i + 1),
                    Size = new System.Drawing.Size(158, 20),
                    Location = new System.Drawing.Point(8, 20 + i * 20),
                    TabIndex = i,
                    Text = option.Name,
                    BackColor = System.Drawing.Color.Transparent,
                    Tag = (object)option
                };
                m_ucEditors.Add(ucEditor);
                ugbBoxes.Controls.Add(ucEditor);
                i++;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the container that owns the three toolbar managers created in
            // InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Completes a save started by SavePermsissions. On failure the recorded changes stay
        /// pending and any pending close is cancelled, so a later Apply will not close the view.
        /// </summary>
        public void OnOutcomeSaved(bool success)
        {
            if (success)
            {
                if (m_needToClose)
                {
                    CloseView();
                    return;
                }

                // The saved values become the new baseline, so the change record and the model's
                // change list start empty again.
                m_changedObjects.Clear();
                ObjAccessModel.Changes.Clear();
            }
            m_needToClose = false;
            CheckChanges();
        }

        #region Инициализация компонентов

        /// <summary>
        /// Owns the toolbar managers, which are created with this container and are disposed
        /// through it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MonoTabControl ultraTabControl1;
        private MonoTabPageControl ultraTabPageControl1;
        private MonoTabPageControl ultraTabPageControl2;
        private ToolbarsDockArea ultraToolbarsDockArea3;
        private ToolbarsDockArea ultraToolbarsDockArea4;
        private ToolbarsDockArea ultraToolbarsDockArea2;
        private ToolbarsDockArea ultraToolbarsDockArea1;
        private ToolbarsDockArea _FormObjAccess_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _FormObjAccess_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _FormObjAccess_Toolbars_Dock_Area_Top;
        private ToolbarsDockArea _FormObjAccess_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _ultraTabPageControl1_Toolbars_Dock_Area_Left;
        /// <summary>
        /// Manages the search toolbar of the object-tree tab. It is separate from
        /// mainToolbarsManager, whose tool keys drive the ToolClick dispatch.
        /// </summary>
        private ToolbarsManager objToolbarsManager;
        private ToolbarsDockArea _ultraTabPageControl1_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _ultraTabPageControl1_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _ultraTabPageControl1_Toolbars_Dock_Area_Top;
        private MonoTree ultraNavigatorTree;
        /// <summary>
        /// Manages the search toolbar of the navigator tab, which Configure creates only when a
        /// navigator tree exists.
        /// </summary>
        private ToolbarsManager navigatorToolbarsManager;
        /// <summary>
        /// Static tool-key-to-case map shared by all instances, filled on the first tool click.
        /// </summary>
        private static Dictionary<string, int> ta;

        // Summary:
        //     Required method for Designer support - do not modify the contents of this method
        //     with the code editor.
        protected void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            Toolbar tObjAccessToolbar = new Toolbar("ObjAccessToolbar");
            ButtonTool btoolSave = new ButtonTool("btoolSave");
            PopupMenuTool ptoolSet = new PopupMenuTool("ptoolSet");
            PopupMenuTool ptoolReset = new PopupMenuTool("ptoolReset");

            ButtonTool btoolToolbar = new ButtonTool("btoolToolbar");

            MonoTab tab1 = new MonoTab();
            MonoTab tab2 = new MonoTab();
            ButtonTool btoolSave2 = new ButtonTool("btoolSave");
            PopupMenuTool ptoolSet2 = new PopupMenuTool("ptoolSet");
            ButtonTool btoolSet2 = new ButtonTool("btoolSet");
            ButtonTool btoolSetCurrent2 = new ButtonTool("btoolSetCurrent");
            ButtonTool btoolSetChild2 = new ButtonTool("btoolSetChild");
            PopupMenuTool ptoolReset2 = new PopupMenuTool("ptoolReset");
            ButtonTool btoolReset2 = new ButtonTool("btoolReset");
            ButtonTool btoolResetCurrent2 = new ButtonTool("btoolResetCurrent");
            ButtonTool btoolResetChild2 = new ButtonTool("btoolResetChild");

            ButtonTool btoolToolbar2 = new ButtonTool("btoolToolbar");

            ButtonTool btoolSet = new ButtonTool("btoolSet");
            ButtonTool btoolSetCurrent = new ButtonTool("btoolSetCurrent");
            ButtonTool btoolSetChild = new ButtonTool("btoolSetChild");
            ButtonTool btoolReset = new ButtonTool("btoolReset");
            ButtonTool btoolResetCurrent = new ButtonTool("btoolResetCurrent");
            ButtonTool btoolResetChild = new ButtonTool("btoolResetChild");

            this.ultraTabPageControl1 = new MonoTabPageControl();
            this.ultraObjTree = new MonoTree();

            this._ultraTabPageControl1_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            this.objToolbarsManager = new ToolbarsManager(this.components);
            this._ultraTabPageControl1_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            this._ultraTabPageControl1_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            this._ultraTabPageControl1_Toolbars_Dock_Area_Top = new ToolbarsDockArea();

            this.ultraTabPageControl2 = new MonoTabPageControl();
            this.ultraNavigatorTree = new MonoTree();
            this.ultraToolbarsDockArea3 = new ToolbarsDockArea();
            this.navigatorToolbarsManager = new ToolbarsManager(this.components);
            this.ultraToolbarsDockArea4 = new ToolbarsDockArea();
            this.ultraToolbarsDockArea2 = new ToolbarsDockArea();
            this.ultraToolbarsDockArea1 = new ToolbarsDockArea();

            this._FormObjAccess_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            this.mainToolbarsManager = new ToolbarsManager(this.components);
            this._FormObjAccess_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            this._FormObjAccess_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            this._FormObjAccess_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            this.ugbBoxes = new MonoGroupBox();
            this.ksPanel1 = new KSPanel();
            this.ultraTabControl1 = new MonoTabControl();
            this.label1 = new MonoLabel();
            this.uteObject = new MonoTextEditor();
            this.btnApply = new MonoButton();
            this.btnCancel = new MonoButton();
            this.btnOk = new MonoButton();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.ultraObjTree);
            this.ultraTabPageControl1.Controls.Add(this._ultraTabPageControl1_Toolbars_Dock_Area_Left);
            this.ultraTabPageControl1.Controls.Add(this._ultraTabPageControl1_Toolbars_Dock_Area_Right);
            this.ultraTabPageControl1.Controls.Add(this._ultraTabPageControl1_Toolbars_Dock_Area_Bottom);
            this.ultraTabPageControl1.Controls.Add(this._ultraTabPageControl1_Toolbars_Dock_Area_Top);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(488, 359);
            // 
            // ultraObjTree
            // 
            this.ultraObjTree.Dock = MonoDockStyle.Fill;
            this.ultraObjTree.Location = new System.Drawing.Point(0, 0);
            this.ultraObjTree.Name = "ultraObjTree";
            this.ultraObjTree.Size = new System.Drawing.Size(488, 359);
            this.ultraObjTree.TabIndex = 1;
            this.ultraObjTree.UseOsThemes = MonoDefaultableBoolean.True;
            // 
            // _ultraTabPageControl1_Toolbars_Dock_Area_Left
            // 
            this._ultraTabPageControl1_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            this._ultraTabPageControl1_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ultraTabPageControl1_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._ultraTabPageControl1_Toolbars_Dock_Area_Left.Name = "_ultraTabPageControl1_Toolbars_Dock_Area_Left";
            this._ultraTabPageControl1_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 359);
            this._ultraTabPageControl1_Toolbars_Dock_Area_Left.ToolbarsManager = this.objToolbarsManager;
            // 
            // _ultraTabPageControl1_Toolbars_Dock_Area_Right
            // 
            this._ultraTabPageControl1_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            this._ultraTabPageControl1_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ultraTabPageControl1_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(488, 0);
            this._ultraTabPageControl1_Toolbars_Dock_Area_Right.Name = "_ultraTabPageControl1_Toolbars_Dock_Area_Right";
            this._ultraTabPageControl1_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 359);
            this._ultraTabPageControl1_Toolbars_Dock_Area_Right.ToolbarsManager = this.objToolbarsManager;
            // 
            // _ultraTabPageControl1_Toolbars_Dock_Area_Bottom
            // 
            this._ultraTabPageControl1_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            this._ultraTabPageControl1_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ultraTabPageControl1_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 359);
            this._ultraTabPageControl1_Toolbars_Dock_Area_Bottom.Name = "_ultraTabPageControl1_Toolbars_Dock_Area_Bottom";
            this._ultraTabPageControl1_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(488, 0);
            this._ultraTabPageControl1_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.objToolbarsManager;
            // 
            // _ultraTabPageControl1_Toolbars_Dock_Area_Top
            // 
            this._ultraTabPageControl1_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            this._ultraTabPageControl1_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ultraTabPageControl1_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._ultraTabPageControl1_Toolbars_Dock_Area_Top.Name = "_ultraTabPageControl1_Toolbars_Dock_Area_Top";
            this._ultraTabPageControl1_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(488, 0);
            this._ultraTabPageControl1_Toolbars_Dock_Area_Top.ToolbarsManager = this.objToolbarsManager;
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.ultraNavigatorTree);
            this.ultraTabPageControl2.Controls.Add(this.ultraToolbarsDockArea3);
            this.ultraTabPageControl2.Controls.Add(this.ultraToolbarsDockArea4);
            this.ultraTabPageControl2.Controls.Add(this.ultraToolbarsDockArea2);
            this.ultraTabPageControl2.Controls.Add(this.ultraToolbarsDockArea1);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(488, 359);
            // 
            // ultraNavigatorTree
            // 
            this.ultraNavigatorTree.Dock = MonoDockStyle.Fill;
            this.ultraNavigatorTree.Location = new System.Drawing.Point(0, 0);
            this.ultraNavigatorTree.Name = "ultraNavigatorTree";
            this.ultraNavigatorTree.Size = new System.Drawing.Size(488, 359);
            this.ultraNavigatorTree.TabIndex = 2;
            this.ultraNavigatorTree.UseOsThemes = MonoDefaultableBoolean.True;
            // 
            // ultraToolbarsDockArea3
            // 
            this.ultraToolbarsDockArea3.DockedPosition = DockedPosition.Left;
            this.ultraToolbarsDockArea3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraToolbarsDockArea3.Location = new System.Drawing.Point(0, 0);
            this.ultraToolbarsDockArea3.Name = "ultraToolbarsDockArea3";
            this.ultraToolbarsDockArea3.Size = new System.Drawing.Size(0, 359);
            this.ultraToolbarsDockArea3.ToolbarsManager = this.navigatorToolbarsManager;
            // 
            // ultraToolbarsDockArea4
            // 
            this.ultraToolbarsDockArea4.DockedPosition = DockedPosition.Right;
            this.ultraToolbarsDockArea4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraToolbarsDockArea4.Location = new System.Drawing.Point(488, 0);
            this.ultraToolbarsDockArea4.Name = "ultraToolbarsDockArea4";
            this.ultraToolbarsDockArea4.Size = new System.Drawing.Size(0, 359);
            this.ultraToolbarsDockArea4.ToolbarsManager = this.navigatorToolbarsManager;
            // 
            // ultraToolbarsDockArea2
            // 
            this.ultraToolbarsDockArea2.DockedPosition = DockedPosition.Bottom;
            this.ultraToolbarsDockArea2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraToolbarsDockArea2.Location = new System.Drawing.Point(0, 359);
            this.ultraToolbarsDockArea2.Name = "ultraToolbarsDockArea2";
            this.ultraToolbarsDockArea2.Size = new System.Drawing.Size(488, 0);
            this.ultraToolbarsDockArea2.ToolbarsManager = this.navigatorToolbarsManager;
            // 
            // ultraToolbarsDockArea1
            // 
            this.ultraToolbarsDockArea1.DockedPosition = DockedPosition.Top;
            this.ultraToolbarsDockArea1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraToolbarsDockArea1.Location = new System.Drawing.Point(0, 0);
            this.ultraToolbarsDockArea1.Name = "ultraToolbarsDockArea1";
            this.ultraToolbarsDockArea1.Size = new System.Drawing.Size(488, 0);
            this.ultraToolbarsDockArea1.ToolbarsManager = this.navigatorToolbarsManager;
            // 
            // _FormObjAccess_Toolbars_Dock_Area_Left
            // 
            this._FormObjAccess_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            this._FormObjAccess_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormObjAccess_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._FormObjAccess_Toolbars_Dock_Area_Left.Name = "_FormObjAccess_Toolbars_Dock_Area_Left";
            this._FormObjAccess_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 466);
            this._FormObjAccess_Toolbars_Dock_Area_Left.ToolbarsManager = this.mainToolbarsManager;

            tObjAccessToolbar.Tools.AddRange(new ToolBase[] { btoolSave, ptoolSet, ptoolReset, btoolToolbar });
            this.mainToolbarsManager.Tools.AddRange(new ToolBase[] { btoolSave2, ptoolSet2, ptoolReset2, btoolToolbar2, btoolSet, btoolSetCurrent, btoolSetChild, btoolReset, btoolResetCurrent, btoolResetChild });

            // 
            // _FormObjAccess_Toolbars_Dock_Area_Right
            // 
            this._FormObjAccess_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            this._FormObjAccess_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormObjAccess_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(692, 27);
            this._FormObjAccess_Toolbars_Dock_Area_Right.Name = "_FormObjAccess_Toolbars_Dock_Area_Right";
            this._FormObjAccess_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 466);
            this._FormObjAccess_Toolbars_Dock_Area_Right.ToolbarsManager = this.mainToolbarsManager;
            // 
            // _FormObjAccess_Toolbars_Dock_Area_Top
            // 
            this._FormObjAccess_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            this._FormObjAccess_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormObjAccess_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormObjAccess_Toolbars_Dock_Area_Top.Name = "_FormObjAccess_Toolbars_Dock_Area_Top";
            this._FormObjAccess_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(692, 27);
            this._FormObjAccess_Toolbars_Dock_Area_Top.ToolbarsManager = this.mainToolbarsManager;
            // 
            // _FormObjAccess_Toolbars_Dock_Area_Bottom
            // 
            this._FormObjAccess_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            this._FormObjAccess_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormObjAccess_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 493);
            this._FormObjAccess_Toolbars_Dock_Area_Bottom.Name = "_FormObjAccess_Toolbars_Dock_Area_Bottom";
            this._FormObjAccess_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(692, 0);
            this._FormObjAccess_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.mainToolbarsManager;
            // 
            // ugbBoxes
            // 
            this.ugbBoxes.Anchor = ((MonoAnchorStyles)(((MonoAnchorStyles.Top | MonoAnchorStyles.Bottom) 
            | MonoAnchorStyles.Right)));
            this.ugbBoxes.Location = new System.Drawing.Point(510, 41);
            this.ugbBoxes.Name = "ugbBoxes";
            this.ugbBoxes.Size = new System.Drawing.Size(175, 385);
            this.ugbBoxes.TabIndex = 21;
            this.ugbBoxes.Text = "Права доступа";
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ultraTabControl1);
            this.ksPanel1.Controls.Add(this.ugbBoxes);
            this.ksPanel1.Controls.Add(this.label1);
            this.ksPanel1.Controls.Add(this.uteObject);
            this.ksPanel1.Controls.Add(this.btnApply);
            this.ksPanel1.Controls.Add(this.btnCancel);
            this.ksPanel1.Controls.Add(this.btnOk);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 27);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(692, 466);
            this.ksPanel1.TabIndex = 10;
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Anchor = ((MonoAnchorStyles)((((MonoAnchorStyles.Top | MonoAnchorStyles.Bottom) 
            | MonoAnchorStyles.Left) 
            | MonoAnchorStyles.Right)));
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Location = new System.Drawing.Point(12, 41);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.Size = new System.Drawing.Size(492, 385);
            this.ultraTabControl1.TabIndex = 22;
            tab1.TabPage = this.ultraTabPageControl1;
            tab1.Text = "Дерево объектов";
            tab2.TabPage = this.ultraTabPageControl2;
            tab2.Text = "Навигатор";
            this.ultraTabControl1.Tabs.AddRange(new MonoTab[] { tab1, tab2 });
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(10, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(123, 13);
            this.label1.TabIndex = 19;
            this.label1.Text = "Пользователь/Группа:";
            // 
            // uteObject
            // 
            this.uteObject.Anchor = ((MonoAnchorStyles)(((MonoAnchorStyles.Top | MonoAnchorStyles.Left) 
            | MonoAnchorStyles.Right)));
            this.uteObject.Location = new System.Drawing.Point(163, 12);
            this.uteObject.Name = "uteObject";
            this.uteObject.ReadOnly = true;
            this.uteObject.Size = new System.Drawing.Size(522, 21);
            this.uteObject.TabIndex = 18;
            // 
            // btnApply
            // 
            this.btnApply.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnApply.Location = new System.Drawing.Point(605, 432);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(80, 23);
            this.btnApply.TabIndex = 4;
            this.btnApply.Text = "Применить";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnCancel.DialogResult = MonoDialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(519, 432);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Отмена";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnOk.Location = new System.Drawing.Point(433, 432);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(80, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "ОК";
            // 
            // ObjAccessView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Caption = "Назначение прав доступа к объектам комплекса";
            this.Size = new System.Drawing.Size(692, 493);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._FormObjAccess_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormObjAccess_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormObjAccess_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._FormObjAccess_Toolbars_Dock_Area_Top);
            this.Name = "ObjAccessView";
            this.Text = "Назначение прав доступа к объектам комплекса";
        }
        #endregion

        #region Адаптирующие методы
        /// <summary>
        /// Must run before the trees are built: it subscribes the tree, toolbar, button and
        /// checkbox handlers and creates the right editors from ObjAccessModel.Rights. Draw calls
        /// it on every draw.
        /// </summary>
        public override void Configure()
        {
            if (OutcomeInfo != null && OutcomeInfo.DataSource != null)
            {
                // Prefixes the window title with the data source name, so "Title" becomes
                // "[Source] Title".
                Text = string.Format("[{0}] {1}", OutcomeInfo.DataSource.Name, Text);
            }

            ToolbarUtils.Configure(mainToolbarsManager, Text);

            this.ultraTabControl1.TabStop = false;
            this.ultraTabControl1.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;

            TreeUtils.Configure(this.ultraObjTree);
            TreeUtils.Configure(this.ultraNavigatorTree);
            ultraObjTree.NodeActivated += tree_AfterActivate;
            ultraNavigatorTree.NodeActivated += tree_AfterActivate;

            mainToolbarsManager.ToolClick += UltraToolbarsManager1_ToolClick;

            btnApply.Click += BtnApply_Click;
            btnOk.Click += BtnOk_Click;

            SetOptions(ObjAccessModel.Rights);

            FormUtils.SetPlatformSpecificFont(this);

            m_formSel.SetOptions(ObjAccessModel.Rights);

            // Editors are subscribed only after creation, and UpdateChecked later unhooks and
            // rehooks them around each programmatic change.
            foreach (MonoCheckEditor ucEditor in m_ucEditors)
                ucEditor.CheckedChanged += editor_CheckedChanged;

            m_objSearchToolbar = new SearchToolbar(ultraObjTree.Parent, objToolbarsManager, ultraObjTree, false);
            // Without a navigator tree, its tab is hidden and no search toolbar is made for it.
            if (Data.TreeNavigator == null)
            {
                ultraTabControl1.Tabs[1].Visible = false;
            }
            else
            {
                m_navigatorSearchToolbar = new SearchToolbar(ultraNavigatorTree.Parent, navigatorToolbarsManager, ultraNavigatorTree, false);
            }
            base.Configure();
        }

        private void UltraToolbarsManager1_ToolClick(object sender, ToolClickEventArgs e)
        {

            // Tools are dispatched by key. The popup keys map to the same case as their "all"
            // button, so clicking the popup itself acts on all objects. Keys not in the map are
            // ignored.
            string s = ((KeyedSubObjectBase)e.Tool).Key;
            if (s != null)
            {
                if (ta == null)
                {
                    Dictionary<string, int> d16 = new Dictionary<string, int>(10)
            {
              { "btoolSave", 0 },
              { "ptoolSet", 1 },
              { "btoolSet", 1 },
              { "btoolSetCurrent", 2 },
              { "btoolSetChild", 3 },
              { "ptoolReset", 4 },
              { "btoolReset", 4 },
              { "btoolResetCurrent", 5 },
              { "btoolResetChild", 6 },
              { "btoolToolbar", 7 }
            };
                    ta = d16;
                }
                int num;
                if (ta.TryGetValue(s, out num))
                {
                    switch (num)
                    {
                        case 0:
                            SavePermsissions();
                            break;
                        case 1:
                            SetPermissions(SetMode.All, true);
                            break;
                        case 2:
                            SetPermissions(SetMode.Current, true);
                            break;
                        case 3:
                            SetPermissions(SetMode.Child, true);
                            break;
                        case 4:
                            SetPermissions(SetMode.All, false);
                            break;
                        case 5:
                            SetPermissions(SetMode.Current, false);
                            break;
                        case 6:
                            SetPermissions(SetMode.Child, false);
                            break;
                        case 7:
                            CallToolbarAccess();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Needs an active node on the visible tab, and does nothing without one or if the dialog
        /// is not confirmed with OK. The mask is the OR of the rights ticked in the dialog.
        /// Afterwards the checkboxes are refreshed for the active node, and the Apply state is
        /// recomputed.
        /// </summary>
        private void SetPermissions(SetMode mode, bool set)
        {
            INode<INavigationItem> node = GetActiveNode();
            if (node == null) 
                return;

            switch (mode)
            {
                case SetMode.All:
                    // Only the dialog's caption depends on mode and set. The actual change happens
                    // after OK.
                    m_formSel.Label1.Text = (!set ? "Сбросить" : "Назначить") + " доступ на все объекты";
                    break;
                case SetMode.Current:
                    m_formSel.Label1.Text = (!set ? "Сбросить" : "Назначить") + " доступ на текущий объект";
                    break;
                case SetMode.Child:
                    m_formSel.Label1.Text = (!set ? "Сбросить" : "Назначить") + " доступ на дочерние объекты";
                    break;
            }

            if (m_formSel.ShowDialog(this) == MonoDialogResult.OK)
            {
                int mask = GetValueMask(m_formSel.AcsPermissions);

                switch (mode)
                {
                    case SetMode.All:
                        //выдаём права на все дочерние объекты
                        SetAccessAll(node.Tree.DirectChildren, mask, set);
                        break;
                    case SetMode.Current:
                        //выдаём права текущему объекту
                        SetAccessMask(node, mask, set);
                        break;
                    case SetMode.Child:
                        //выдаём права текущему объекту
                        SetAccessMask(node, mask, set);
                        //выдаём права на все дочерние объекты
                        SetAccessAll(node.DirectChildren, mask, set);
                        break;
                }
                UpdateChecked(node.Data);
                CheckChanges();
            }
        }


        /// <summary>
        /// Depth-first walk that applies the same mask to every node under the given collection, at
        /// all depths.
        /// </summary>
        private void SetAccessAll(IEnumerableCollectionPair<INavigationItem> nodes, int mask, bool set)
        {
            foreach (INode<INavigationItem> node in nodes.Nodes)
            {
                SetAccessMask(node, mask, set);
                SetAccessAll(node.DirectChildren, mask, set);
            }
        }

        private void SetAccessMask(INode<INavigationItem> node, int mask, bool set)
        {
            // Grant keeps only the bits the node allows (AccessBase & mask) and flips the InvMask
            // bits, since those rights are stored inverted; bits outside InvMask are only added,
            // and InvMask bits present in both Access and that value stay set. Revoke clears the
            // allowed masked bits from Access and sets those kept inverted. The third argument is true only for nodes of the
            // object tree, so only those are recorded as changes.
            int newAccess = !set ? node.Data.Access & ~(node.Data.AccessBase & mask) | node.Data.AccessBase & mask & ObjAccessModel.Rights.InvMask : (node.Data.Access | ~ObjAccessModel.Rights.InvMask) & ((node.Data.Access & ~ObjAccessModel.Rights.InvMask) | (node.Data.AccessBase & mask ^ node.Data.AccessBase & ObjAccessModel.Rights.InvMask));
            // Routed through SetAccess so that redirection, mirroring to the other tree and change
            // tracking apply to bulk edits as well.
            SetAccess(node.Data, newAccess, Data.TreeObjects.Equals(node.Tree));
        }

        private void BtnApply_Click(object sender, EventArgs e)
        {
            SavePermsissions();
        }

        /// <summary>
        /// btnApply.Enabled is used as the "unsaved changes exist" flag. Without changes the view
        /// closes at once. With changes, closing waits for OnOutcomeSaved to report success.
        /// </summary>
        private void BtnOk_Click(object sender, EventArgs e)
        {
            if (btnApply.Enabled)
                SavePermsissions();
            else
            {
                CloseView();
                return;
            }

            m_needToClose = true;
        }

        /// <summary>
        /// Publishes the changed items, not their values, into the model's change list, then raises
        /// the saving event. The items already hold their new Access values.
        /// </summary>
        private void SavePermsissions()
        {
            ObjAccessModel.Changes.Clear();
            foreach (KeyValuePair<INavigationItem, int> item in m_changedObjects)
                ObjAccessModel.Changes.Add(item.Key);
            FireViewEvent(new SavingViewEventArgs(OutcomeInfo));
        }

        private INode<INavigationItem> GetActiveNode()
        {
            // The active node of the tree on the tab shown.
            MonoTree tree = ultraTabControl1.ActiveTab != null && ultraTabControl1.ActiveTab.Index == 1 ? ultraNavigatorTree : ultraObjTree;
            return tree.ActiveNode == null ? null : (INode<INavigationItem>)tree.ActiveNode.Tag;
        }

        /// <summary>
        /// Hands the active node's item to subscribers of AccessToolbar. Nothing happens when no
        /// node is active or no handler is attached.
        /// </summary>
        private void CallToolbarAccess()
        {
            INode<INavigationItem> node = GetActiveNode();
            if (node != null && accessToolbar != null)
                accessToolbar(this, new ToolbarAccessEventArgs(OutcomeInfo, node.Data));
        }
        #endregion


        /// <summary>
        /// The order matters here. Configure creates controls the trees use, and the change record
        /// is cleared only after the trees are rebuilt. The redirection table needs
        /// Data.TreeObjects, and the search toolbars are activated last.
        /// </summary>
        public override void Draw(IViewState viewState)
        {
            Configure();

            uteObject.Text = Identifier.Name;

            BuildUltraTree();
            m_changedObjects.Clear();
            CheckChanges();
            BuildRedirectedLeafs();
            m_objSearchToolbar.Activate(false);
            if(m_navigatorSearchToolbar != null)
                m_navigatorSearchToolbar.Activate(false);
            base.Draw(viewState);
        }

        /// <summary>
        /// Two passes over the object tree: the first groups items by HotKey, and the second fills
        /// slot 0 of each group with the item whose Link matches the key.
        /// </summary>
        private void BuildRedirectedLeafs()
        {
            BuildForwardingLeafs(Data.TreeObjects.DirectChildren);
            BuildRedirectedLeafs(Data.TreeObjects.DirectChildren);
        }

        private void BuildRedirectedLeafs(IEnumerableCollectionPair<INavigationItem> nodes)
        {
            foreach (INode<INavigationItem> node in nodes.Nodes)
            {
                // If several items share a Link that is also a HotKey, the last one visited in
                // depth-first order ends up in slot 0.
                if (m_redirectedLeafs.ContainsKey(node.Data.Link))
                    m_redirectedLeafs[node.Data.Link][0] = node.Data;
                BuildRedirectedLeafs(node.DirectChildren);
            }
        }

        private void BuildForwardingLeafs(IEnumerableCollectionPair<INavigationItem> nodes)
        {
            foreach (INode<INavigationItem> node in nodes.Nodes)
            {
                if (!string.IsNullOrEmpty(node.Data.HotKey))
                {
                    if (!m_redirectedLeafs.ContainsKey(node.Data.HotKey))
                    {
                        m_redirectedLeafs.Add(node.Data.HotKey, new List<INavigationItem>());
                        // Reserves slot 0 for the redirect target, so forwarding items always
                        // start at index 1.
                        m_redirectedLeafs[node.Data.HotKey].Insert(0, null);
                    }
                    m_redirectedLeafs[node.Data.HotKey].Add(node.Data);
                }
                BuildForwardingLeafs(node.DirectChildren);
            }
        }

        /// <summary>
        /// Detaches the checkbox handlers so that state changes while closing do not write Access.
        /// </summary>
        protected override void OnFormViewClosed(object sender, MonoFormClosedEventArgs e)
        {
            foreach (MonoCheckEditor ucEditor in m_ucEditors)
                ucEditor.CheckedChanged -= editor_CheckedChanged;
            base.OnFormViewClosed(sender, e);
        }

        private void tree_AfterActivate(object sender, NodeEventArgs e)
        {
            // The tree node's Tag is expected to hold the INode that wraps the navigation item.
            INavigationItem data = ((INode<INavigationItem>)((SubObjectBase)e.TreeNode).Tag).Data;
            UpdateChecked(data);
        }

        /// <summary>
        /// A null item hides every editor. Otherwise an editor is shown only if its option bit is
        /// in AccessBase, and it is checked when AccessBase &amp; ((Access &amp; Value) ^ Inv) is
        /// non-zero. For example, with Value = Inv = 4 and bit 4 clear in Access, the result is 0 ^
        /// 4 = 4, so the right shows as granted. The handler is detached while Checked is set so
        /// that loading the state does not write Access back.
        /// </summary>
        private void UpdateChecked(INavigationItem node)
        {
            foreach (MonoCheckEditor ucEditor in m_ucEditors)
            {
                if (node == null)
                {
                    ucEditor.Visible = false;
                }
                else
                {
                    ucEditor.CheckedChanged -= editor_CheckedChanged;
                    AccessOptions.Option o = (AccessOptions.Option)((MonoControl)ucEditor).Tag;
                    ucEditor.Visible = ((node.AccessBase & o.Value) != 0);
                    ucEditor.Checked = ((node.AccessBase & (node.Access & o.Value ^ o.Inv)) != 0);
                    ucEditor.CheckedChanged += editor_CheckedChanged;
                }
            }
        }

        private void editor_CheckedChanged(object sender, EventArgs e)
        {
            INode<INavigationItem> activeNode = GetActiveNode();
            if (activeNode != null)
            {
                // Rebuilds the whole Access value from the visible boxes: the checked values are
                // ORed, the inverted bits are flipped, and the result is limited to AccessBase.
                // For example, with AccessBase 7, InvMask 4 and boxes 1 and 4 checked: (5 ^ 4) & 7
                // = 1.
                int access = activeNode.Data.AccessBase & (GetValueMask(m_ucEditors) ^ ObjAccessModel.Rights.InvMask);
                SetAccess(activeNode.Data, access, Data.TreeObjects.Equals(activeNode.Tree));
                CheckChanges();
            }
        }

        /// <summary>
        /// Entry point for user edits: it redirects through hot keys and updates the other tree.
        /// </summary>
        private void SetAccess(INavigationItem node, int access, bool isObjectTree)
        {
            SetAccess(node, access, true, isObjectTree, true);
        }
        /// <summary>
        /// The edit lands on the redirect target instead of the item itself. For object-tree edits,
        /// the target's first value is recorded. Setting it back to that value (for example 3
        /// changed to 1, then back to 3) removes the record. Then the value is mirrored into the
        /// other tree by ObjectLink, and every item forwarding to the target's Link is given the
        /// same value without further redirection.
        /// </summary>
        private void SetAccess(INavigationItem node, int access, bool redirect, bool isObjectTree, bool needUpdateOtherTree)
        {
            INavigationItem redirectedNode = node;
            if (redirect)
            {
                redirectedNode = GetRedirectedLeaf(node);
                if (isObjectTree)
                {
                    if (!m_changedObjects.ContainsKey(redirectedNode))
                    {
                        if (redirectedNode.Access != access)
                            m_changedObjects.Add(redirectedNode, redirectedNode.Access);
                    }
                    else
                    {
                        int iA = m_changedObjects[redirectedNode];
                        if (iA != redirectedNode.Access && iA == access)
                            m_changedObjects.Remove(redirectedNode);
                    }
                }
            }
            redirectedNode.Access = access;
            if (Data.TreeNavigator != null)
            {
                if (needUpdateOtherTree)
                {
                    // Resets the search flag before each mirror search, because UpdateOtherTree
                    // uses it to stop once a match has been updated.
                    m_find = false;
                    if (redirectedNode.ObjectLink != 0)
                        UpdateOtherTree(isObjectTree ? Data.TreeNavigator.DirectChildren : Data.TreeObjects.DirectChildren, redirectedNode, redirect);
                }
            }
            if (m_redirectedLeafs.ContainsKey(redirectedNode.Link))
            {
                List<INavigationItem> l = m_redirectedLeafs[redirectedNode.Link];
                for (int i = 1; i < l.Count; i++)
                    SetAccess(l[i], access, false, isObjectTree, true);
            }
        }

        /// <summary>
        /// Set by UpdateOtherTree after it updates a match. Later calls return immediately, which
        /// stops deeper searches.
        /// </summary>
        private bool m_find;
        private void UpdateOtherTree(IEnumerableCollectionPair<INavigationItem> nodes, INavigationItem baseNode, bool redirect)
        {
            if (m_find)
                return;
            foreach (INode<INavigationItem> node in nodes.Nodes)
            {
                // A match shares a non-zero ObjectLink with the changed item and still differs in
                // Access. It is updated with needUpdateOtherTree false, so the mirror does not
                // bounce back.
                if (node.Data.ObjectLink != 0 && node.Data.ObjectLink == baseNode.ObjectLink && node.Data.Access != baseNode.Access)
                {
                    SetAccess(node.Data, baseNode.Access, redirect, node.Tree.Equals(Data.TreeObjects), false);
                    m_find = true;
                    break;
                }
                UpdateOtherTree(node.DirectChildren, baseNode, redirect);
            }
        }

        /// <summary>
        /// Follows HotKey to the item in slot 0, repeatedly, until an item has no HotKey or no
        /// group. When slot 0 is still null, the item itself is returned.
        /// </summary>
        private INavigationItem GetRedirectedLeaf(INavigationItem node)
        {
            if (node == null || string.IsNullOrEmpty(node.HotKey))
                return node;
            if (!m_redirectedLeafs.ContainsKey(node.HotKey))
                return node;
            return GetRedirectedLeaf(m_redirectedLeafs[node.HotKey][0]) ?? node;
        }

        /// <summary>
        /// OR of the option values of the checked editors. It returns 0 when none are checked.
        /// </summary>
        private static int GetValueMask(IEnumerable<MonoCheckEditor> editors)
        {
            int num = 0;
            foreach (MonoCheckEditor ucEditor in editors)
            {
                AccessOptions.Option o = (AccessOptions.Option)((MonoControl)ucEditor).Tag;
                num |= (!ucEditor.Checked ? 0 : o.Value);
            }
            return num;
        }

        /// <summary>
        /// Keeps the Apply button and the Save tool in step. Both are enabled only while recorded
        /// changes exist.
        /// </summary>
        private void CheckChanges()
        {
            btnApply.Enabled = m_changedObjects.Count > 0;
            mainToolbarsManager.Tools["btoolSave"].SharedProps.Enabled = btnApply.Enabled;
        }

        /// <summary>
        /// BeginUpdate and EndUpdate are paired in try/finally so that a failing build does not
        /// leave the tree frozen. Nodes are cleared first so that a redraw does not duplicate them.
        /// The navigator tree is built only when the model has one.
        /// </summary>
        private void BuildUltraTree()
        {
            ultraObjTree.BeginUpdate();
            try
            {
                ultraObjTree.Nodes.Clear();
                TreeBuilder.Build(ultraObjTree, Data.TreeObjects, false, "ACCESS_OBJECT_TREE");
            }
            finally
            {
                ultraObjTree.EndUpdate();
            }
            if (ultraObjTree.ActiveNode != null)
                ultraObjTree.ActiveNode.Selected = true;
            if (Data.TreeNavigator != null)
            {
                ultraNavigatorTree.BeginUpdate();
                try
                {
                    ultraNavigatorTree.Nodes.Clear();
                    TreeBuilder.Build(ultraNavigatorTree, Data.TreeNavigator, false, "ACCESS_NAVIGATOR");
                }
                finally
                {
                    ultraNavigatorTree.EndUpdate();
                }
                if (ultraNavigatorTree.ActiveNode != null)
                    ultraNavigatorTree.ActiveNode.Selected = true;
            }
        }
    }
}
