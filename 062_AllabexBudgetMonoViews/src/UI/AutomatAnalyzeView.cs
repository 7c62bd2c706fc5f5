/*
 * Shows a dialog in which the user edits a name and ticks items in a checkable tree, and hands
 * tree check changes and Save clicks to subscribers through the IAutomatAnalyzeView events. The
 * name box is bound to the "fpo.name" column of the DataSet held by the current edit outcome.
 * OnHandleCreated creates the search toolbar and hooks the tree, and OnLoad then builds the tree
 * and uses that toolbar. OnFormClosed removes both handlers. RefreshView rebuilds and rebinds
 * after outside changes, and the data-accepted and data-changed callbacks turn the Save button on
 * only while the document has unsaved changes.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Allabex.Budget.Views;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tree;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Events;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.DomainObjects.Items;

namespace Allabex.Budget.MonoViews.UI
{
  public class AutomatAnalyzeView : DocumentTreeView, IAutomatAnalyzeView
  {
    /// <summary>
    /// Backing delegates for the AfterCheck and SaveCall events; null while nobody is subscribed.
    /// </summary>
    ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs> _AfterCheck;
    ViewEventHandler<IAutomatTreeView, EventArgs> _SaveCall;

    private KSPanel ksPanel1;
    /// <summary>
    /// Main form toolbar manager, exposed through the ToolbarsManager override.
    /// </summary>
    private ToolbarsManager utmMain;
    private ToolbarsDockArea _AutomatAnalyzeView_Toolbars_Dock_Area_Left;
    private ToolbarsDockArea _AutomatAnalyzeView_Toolbars_Dock_Area_Right;
    private ToolbarsDockArea _AutomatAnalyzeView_Toolbars_Dock_Area_Top;
    private ToolbarsDockArea _AutomatAnalyzeView_Toolbars_Dock_Area_Bottom;
    private KSPanel ksPanel3;
    private KSPanel ksPanel2;
    private KSPanel ksPanel4;
    private MonoGroupBox ultraGroupBox1;
    private KSPanel ksPanel5;
    private MonoTextEditor uteName;
    private MonoLabel ultraLabel1;
    private MonoButton btnClose;
    private MonoButton btnSave;
    private KSPanel ksPanel8;
    private MonoTree _mainTree;
    /// <summary>
    /// Toolbar manager docked around the tree's panel; OnHandleCreated hands it to the
    /// SearchToolbar.
    /// </summary>
    private ToolbarsManager utmTree;
    private ToolbarsDockArea _ksPanel8_Toolbars_Dock_Area_Left;
    private ToolbarsDockArea _ksPanel8_Toolbars_Dock_Area_Right;
    private ToolbarsDockArea _ksPanel8_Toolbars_Dock_Area_Top;
    private ToolbarsDockArea _ksPanel8_Toolbars_Dock_Area_Bottom;
    private System.ComponentModel.IContainer components = null;

    protected SearchToolbar SearchToolbar { get; set; }

    public override MonoTree MainTree
    {
      get { return _mainTree; }
    }

    public AutomatAnalyzeView()
    {
      // Scaling is switched off before the controls are built, then applied once by
      // FormUtils.ScaleForm.
      AutoScaleMode = AutoScaleMode.None;
      InitializeComponent();

      FormUtils.ScaleForm(this);
      FormUtils.SetPlatformSpecificFont(this);
      
      Icon = ResourceProvider.LoadIconFromImage("property");
      // Replaces the name set in InitializeComponent.
      Name = "AutomatAnalyze";
    }

    public override ToolbarsManager ToolbarsManager
    {
      get { return utmMain; }
    }

    public override MonoStatusBar StatusBar
    {
      // This view has no status bar, so any read throws.
      get { throw new NotSupportedException(); }
    }

    public override MonoToolTipManager ToolTipManager
    {
      get { throw new NotSupportedException(); }
    }

    DataSet DataSource
    {
      get
      {
        // Requires OutcomeInfo to be a DocumentEditOutcomeInfo whose Outcome is a
        // RelationalOutcome; any other type makes the casts throw.
        return ((RelationalOutcome)((DocumentEditOutcomeInfo)OutcomeInfo).Outcome).Data;
      }
    }

    #region IAutomatAnalyzeView Members

    public event ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs> AfterCheck
    {
      add
      {
        ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs> handler = _AfterCheck;
        ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs> current;

        // Lock-free add: if another thread swapped the field after it was read, CompareExchange
        // returns that newer value, which differs from current, and the loop retries the combine
        // on it.
        do
        {
          current = handler;
          handler = System.Threading.Interlocked.CompareExchange(ref _AfterCheck, (ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs>)Delegate.Combine(current, value), handler);
        }
        while (handler != current);
      }

      remove
      {
        ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs> handler = _AfterCheck;
        ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs> current;

        do
        {
          current = handler;
          handler = System.Threading.Interlocked.CompareExchange(ref _AfterCheck, (ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs>)Delegate.Remove(current, value), handler);
        } while (handler != current);
      }
    }

    public event ViewEventHandler<IAutomatTreeView, EventArgs> SaveCall
    {
      add
      {
        ViewEventHandler<IAutomatTreeView, EventArgs> handler = _SaveCall;
        ViewEventHandler<IAutomatTreeView, EventArgs> current;

        do
        {
          current = handler;
          handler = System.Threading.Interlocked.CompareExchange(ref _SaveCall, ((ViewEventHandler<IAutomatTreeView, EventArgs>)Delegate.Combine(current, value)), handler);
        }
        while (handler != current);
      }

      remove
      {
        ViewEventHandler<IAutomatTreeView, EventArgs> handler = _SaveCall;
        ViewEventHandler<IAutomatTreeView, EventArgs> current;

        do
        {
          current = handler;
          handler = System.Threading.Interlocked.CompareExchange(ref _SaveCall, ((ViewEventHandler<IAutomatTreeView, EventArgs>)Delegate.Remove(current, value)), handler);
        }
        while (handler != current);
      }
    }
    #endregion

    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);

      // OnLoad calls SearchToolbar.Activate, so it depends on this toolbar having been created
      // here first.
      SearchToolbar = new SearchToolbar(_mainTree.Parent, utmTree, _mainTree, false);

      _mainTree.AfterCheck += new AfterNodeCheckEventHandler(OnMainTreeAfterCheck);
    }

    public override bool IsEnabledTool(INode<INavigationItem> node)
    {
      // A null node disables the tool.
      if( null == node ) return false;


      MonoTreeNode mono = MainTree.ActiveNode;
      INode<INavigationItem> dataNode = mono == null ? null : (INode<INavigationItem>)mono.Tag;
      AutomatTreeItem item = dataNode == null ? null : (AutomatTreeItem)dataNode.Data;

      string code = ( (ToolbarNode)node.Data ).GateCode;
      // Gate codes depend on the active tree node. For example, when the active node is first
      // among its siblings, "UP" is off and "DOWN" is on only if a next sibling exists. "DEL_ITEM"
      // is on only when the item's Object is null or empty. Any other code is enabled.
      switch( code )
      {
        case "UP": return mono == null ? false : mono.HasSibling( MonoTreeNode.NodePosition.Previous );
        case "DOWN": return mono == null ? false : mono.HasSibling( MonoTreeNode.NodePosition.Next );
        case "DEL_ITEM": return item == null ? false : string.IsNullOrEmpty( item.Object );
      }
      return true;
    }

    protected override void OnLoad( EventArgs e )
    {
      base.OnLoad(e);

      TreeUtils.Configure(MainTree, true);
      
      // Builds the tree after TreeUtils.Configure has set it up, and before focus is given to it.
      BuildUltraTree( true );
      
      SearchToolbar.Activate(false);

      ControlUtils.SetFocus(MainTree);

      btnSave.Click += new EventHandler(OnBtnSaveClick);
    }

    protected override void OnShown(EventArgs e)
    {
      FormUtils.SetPlatformSpecificFont(this);
      
      base.OnShown(e);
    }

    protected override void OnFormClosed(MonoFormClosedEventArgs e)
    {
      base.OnFormClosed(e);
      // A new delegate for the same method and target compares equal, so this removes the handler
      // added in OnHandleCreated.
      MainTree.AfterCheck -= new AfterNodeCheckEventHandler(OnMainTreeAfterCheck);
      btnSave.Click -= new EventHandler(OnBtnSaveClick);
    }
    
    void BindData()
    {
      ControlUtils.BindData(uteName, "Text", DataSource, "fpo.name");
    }

    public override void RefreshView(IViewState viewState)
    {
      BuildUltraTree(true);
      BindData();

      if(MainTree.ActiveNode != null)
      {
        // Passes the active node back through the ActiveNode setter after the rebuild; skipped
        // when no node is active.
        MainTree.ActiveNode = MainTree.ActiveNode;
      }

      base.RefreshView(viewState);
    }
    
    void OnMainTreeAfterCheck(object sender, NodeEventArgs e)
    {
      if(_AfterCheck != null)
      {
        // Maps the tree state to the event's enum: Checked and Unchecked map directly, and any
        // other state, such as indeterminate, becomes Mixed. The node is identified by
        // TreeUtils.GetNodeId.
        _AfterCheck(this, new AutomatAfterCheckEventArgs(TreeUtils.GetNodeId(e.TreeNode), e.TreeNode.CheckedState == CheckState.Checked ? AutomatAfterCheckEventArgs.CheckState.Checked : ( e.TreeNode.CheckedState == CheckState.Unchecked ? AutomatAfterCheckEventArgs.CheckState.Unchecked : AutomatAfterCheckEventArgs.CheckState.Mixed)));
      }
    }

    void OnBtnSaveClick(object sender, EventArgs e)
    {
      if(_SaveCall != null)
      {
        _SaveCall(this, new EventArgs());
      }
    }

    public override void UpdateOnDataAccepted(object state)
    {
      base.UpdateOnDataAccepted(state);
      // Save stays enabled only while the edited document reports changes.
      btnSave.Enabled = ((DocumentEditOutcomeInfo)OutcomeInfo).HasChanges;
    }

    public override void UpdateOnDataChanged(object state)
    {
      base.UpdateOnDataChanged(state);
      btnSave.Enabled = ((DocumentEditOutcomeInfo)OutcomeInfo).HasChanges;
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Builds the layout. A top panel holds the name label and editor. A filling group box holds
    /// the tree inside a panel with its own toolbar docks. A bottom panel holds Save and Close.
    /// Close is the CancelButton and returns Cancel, so Esc closes the form. Each
    /// SuspendLayout/BeginInit at the start is matched by ResumeLayout/EndInit at the end.
    /// </summary>
    private void InitializeComponent()
    {
      MonoAppearance monoAppearance1 = new MonoAppearance();
      this.components = new global::System.ComponentModel.Container();
      this.ksPanel1 = new KSPanel();
      this.ksPanel2 = new KSPanel();
      this.ksPanel4 = new KSPanel();
      this.ultraGroupBox1 = new MonoGroupBox();
      this.ksPanel8 = new KSPanel();
      this._mainTree = new MonoTree();
      this._ksPanel8_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
      this.utmTree = new ToolbarsManager(this.components);
      this._ksPanel8_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
      this._ksPanel8_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
      this._ksPanel8_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
      this.ksPanel5 = new KSPanel();
      this.uteName = new MonoTextEditor();
      this.ultraLabel1 = new MonoLabel();
      this.ksPanel3 = new KSPanel();
      this.btnClose = new MonoButton();
      this.btnSave = new MonoButton();
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
      this.utmMain = new ToolbarsManager(this.components);
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
      this.ksPanel1.SuspendLayout();
      this.ksPanel2.SuspendLayout();
      this.ksPanel4.SuspendLayout();
      ( (global::System.ComponentModel.ISupportInitialize)( this.ultraGroupBox1 ) ).BeginInit();
      this.ultraGroupBox1.SuspendLayout();
      this.ksPanel8.SuspendLayout();
      ( (global::System.ComponentModel.ISupportInitialize)( this._mainTree ) ).BeginInit();
      ( (global::System.ComponentModel.ISupportInitialize)( this.utmTree ) ).BeginInit();
      this.ksPanel5.SuspendLayout();
      ( (global::System.ComponentModel.ISupportInitialize)( this.uteName ) ).BeginInit();
      this.ksPanel3.SuspendLayout();
      ( (global::System.ComponentModel.ISupportInitialize)( this.utmMain ) ).BeginInit();
      //
      // ksPanel1
      //
      this.ksPanel1.AutoScroll = false;
      this.ksPanel1.Controls.Add( this.ksPanel2 );
      this.ksPanel1.Controls.Add( this.ksPanel3 );
      this.ksPanel1.Dock = MonoDockStyle.Fill;
      this.ksPanel1.Location = new global::System.Drawing.Point( 0, 0 );
      this.ksPanel1.Name = "ksPanel1";
      this.ksPanel1.Size = new global::System.Drawing.Size( 564, 382 );
      this.ksPanel1.TabIndex = 0;
      //
      // ksPanel2
      //
      this.ksPanel2.AutoScroll = false;
      this.ksPanel2.Controls.Add( this.ksPanel4 );
      this.ksPanel2.Controls.Add( this.ksPanel5 );
      this.ksPanel2.Dock = MonoDockStyle.Fill;
      this.ksPanel2.Location = new global::System.Drawing.Point( 0, 0 );
      this.ksPanel2.Name = "ksPanel2";
      this.ksPanel2.Size = new global::System.Drawing.Size( 564, 344 );
      this.ksPanel2.TabIndex = 0;
      //
      // ksPanel4
      //
      this.ksPanel4.AutoScroll = false;
      this.ksPanel4.Controls.Add( this.ultraGroupBox1 );
      this.ksPanel4.Dock = MonoDockStyle.Fill;
      this.ksPanel4.Location = new global::System.Drawing.Point( 0, 39 );
      this.ksPanel4.Name = "ksPanel4";
      this.ksPanel4.Size = new global::System.Drawing.Size( 564, 305 );
      this.ksPanel4.TabIndex = 0;
      //
      // ultraGroupBox1
      //
      this.ultraGroupBox1.Controls.Add(this.ksPanel8);
      this.ultraGroupBox1.Dock = MonoDockStyle.Fill;
      this.ultraGroupBox1.Location = new global::System.Drawing.Point(0, 0);
      this.ultraGroupBox1.Margin = new MonoPadding(22);
      this.ultraGroupBox1.Name = "ultraGroupBox1";
      this.ultraGroupBox1.Size = new global::System.Drawing.Size(564, 305);
      this.ultraGroupBox1.TabIndex = 0;
      this.ultraGroupBox1.Text = "Настройка реквизитов";
      //
      // ksPanel8
      //
      this.ksPanel8.AutoScroll = false;
      this.ksPanel8.Controls.Add(this._mainTree);
      this.ksPanel8.Controls.Add(this._ksPanel8_Toolbars_Dock_Area_Left);
      this.ksPanel8.Controls.Add(this._ksPanel8_Toolbars_Dock_Area_Right);
      this.ksPanel8.Controls.Add(this._ksPanel8_Toolbars_Dock_Area_Bottom);
      this.ksPanel8.Controls.Add(this._ksPanel8_Toolbars_Dock_Area_Top);
      this.ksPanel8.Dock = MonoDockStyle.Fill;
      this.ksPanel8.Location = new global::System.Drawing.Point(8, 21);
      this.ksPanel8.Name = "ksPanel8";
      this.ksPanel8.Size = new global::System.Drawing.Size(553, 281);
      this.ksPanel8.TabIndex = 2;
      //
      // _mainTree
      //
      this._mainTree.Dock = MonoDockStyle.Fill;
      this._mainTree.Location = new global::System.Drawing.Point(0, 0);
      this._mainTree.Name = "_mainTree";
      this._mainTree.Size = new global::System.Drawing.Size(553, 281);
      this._mainTree.TabIndex = 3;
      //
      // _ksPanel8_Toolbars_Dock_Area_Left
      //
      this._ksPanel8_Toolbars_Dock_Area_Left.BackColor = global::System.Drawing.SystemColors.Control;
      this._ksPanel8_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
      this._ksPanel8_Toolbars_Dock_Area_Left.ForeColor = global::System.Drawing.SystemColors.ControlText;
      this._ksPanel8_Toolbars_Dock_Area_Left.Location = new global::System.Drawing.Point( 0, 0 );
      this._ksPanel8_Toolbars_Dock_Area_Left.Name = "_ksPanel8_Toolbars_Dock_Area_Left";
      this._ksPanel8_Toolbars_Dock_Area_Left.Size = new global::System.Drawing.Size( 0, 281 );
      this._ksPanel8_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmTree;
      //
      // _ksPanel8_Toolbars_Dock_Area_Right
      //
      this._ksPanel8_Toolbars_Dock_Area_Right.BackColor = global::System.Drawing.SystemColors.Control;
      this._ksPanel8_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
      this._ksPanel8_Toolbars_Dock_Area_Right.ForeColor = global::System.Drawing.SystemColors.ControlText;
      this._ksPanel8_Toolbars_Dock_Area_Right.Location = new global::System.Drawing.Point( 553, 0 );
      this._ksPanel8_Toolbars_Dock_Area_Right.Name = "_ksPanel8_Toolbars_Dock_Area_Right";
      this._ksPanel8_Toolbars_Dock_Area_Right.Size = new global::System.Drawing.Size( 0, 281 );
      this._ksPanel8_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmTree;
      //
      // _ksPanel8_Toolbars_Dock_Area_Top
      //
      this._ksPanel8_Toolbars_Dock_Area_Top.BackColor = global::System.Drawing.SystemColors.Control;
      this._ksPanel8_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
      this._ksPanel8_Toolbars_Dock_Area_Top.ForeColor = global::System.Drawing.SystemColors.ControlText;
      this._ksPanel8_Toolbars_Dock_Area_Top.Location = new global::System.Drawing.Point( 0, 0 );
      this._ksPanel8_Toolbars_Dock_Area_Top.Name = "_ksPanel8_Toolbars_Dock_Area_Top";
      this._ksPanel8_Toolbars_Dock_Area_Top.Size = new global::System.Drawing.Size( 553, 0 );
      this._ksPanel8_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmTree;
      //
      // _ksPanel8_Toolbars_Dock_Area_Bottom
      //
      this._ksPanel8_Toolbars_Dock_Area_Bottom.BackColor = global::System.Drawing.SystemColors.Control;
      this._ksPanel8_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
      this._ksPanel8_Toolbars_Dock_Area_Bottom.ForeColor = global::System.Drawing.SystemColors.ControlText;
      this._ksPanel8_Toolbars_Dock_Area_Bottom.Location = new global::System.Drawing.Point( 0, 281 );
      this._ksPanel8_Toolbars_Dock_Area_Bottom.Name = "_ksPanel8_Toolbars_Dock_Area_Bottom";
      this._ksPanel8_Toolbars_Dock_Area_Bottom.Size = new global::System.Drawing.Size( 553, 0 );
      this._ksPanel8_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmTree;
      //
      // ksPanel5
      //
      this.ksPanel5.AutoScroll = false;
      this.ksPanel5.Controls.Add( this.uteName );
      this.ksPanel5.Controls.Add( this.ultraLabel1 );
      this.ksPanel5.Dock = MonoDockStyle.Top;
      this.ksPanel5.Location = new global::System.Drawing.Point( 0, 0 );
      this.ksPanel5.Name = "ksPanel5";
      this.ksPanel5.Size = new global::System.Drawing.Size( 564, 39 );
      this.ksPanel5.TabIndex = 1;
      //
      // uteName
      //
      this.uteName.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
      this.uteName.Location = new global::System.Drawing.Point( 169, 8 );
      this.uteName.Name = "uteName";
      this.uteName.Size = new global::System.Drawing.Size( 383, 21 );
      this.uteName.TabIndex = 1;
      this.uteName.Text = "Наименование нового формата";
      //
      // ultraLabel1
      //
      monoAppearance1.BackColor = global::System.Drawing.Color.Transparent;
      this.ultraLabel1.Appearance = monoAppearance1;
      this.ultraLabel1.AutoSize = true;
      this.ultraLabel1.Location = new global::System.Drawing.Point( 12, 12 );
      this.ultraLabel1.Name = "ultraLabel1";
      this.ultraLabel1.Size = new global::System.Drawing.Size( 137, 14 );
      this.ultraLabel1.TabIndex = 0;
      this.ultraLabel1.Text = "Наименование формата:";
      //
      // ksPanel3
      //
      this.ksPanel3.AutoScroll = false;
      this.ksPanel3.Controls.Add( this.btnClose );
      this.ksPanel3.Controls.Add( this.btnSave );
      this.ksPanel3.Dock = MonoDockStyle.Bottom;
      this.ksPanel3.Location = new global::System.Drawing.Point( 0, 344 );
      this.ksPanel3.Name = "ksPanel3";
      this.ksPanel3.Size = new global::System.Drawing.Size( 564, 38 );
      this.ksPanel3.TabIndex = 1;
      //
      // btnClose
      //
      this.btnClose.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
      this.btnClose.DialogResult = MonoDialogResult.Cancel;
      this.btnClose.Location = new global::System.Drawing.Point( 472, 9 );
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new global::System.Drawing.Size( 80, 23 );
      this.btnClose.TabIndex = 2;
      this.btnClose.Text = "Закрыть";
      //
      // btnSave
      //
      this.btnSave.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
      this.btnSave.Location = new global::System.Drawing.Point( 386, 9 );
      this.btnSave.Name = "btnSave";
      this.btnSave.Size = new global::System.Drawing.Size( 80, 23 );
      this.btnSave.TabIndex = 1;
      this.btnSave.Text = "Сохранить";
      //
      // _AutomatAnalyzeView_Toolbars_Dock_Area_Left
      //
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Left.BackColor = global::System.Drawing.SystemColors.Control;
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Left.ForeColor = global::System.Drawing.SystemColors.ControlText;
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Left.Location = new global::System.Drawing.Point( 0, 0 );
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Left.Name = "_AutomatAnalyzeView_Toolbars_Dock_Area_Left";
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Left.Size = new global::System.Drawing.Size( 0, 382 );
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmMain;
      //
      // _AutomatAnalyzeView_Toolbars_Dock_Area_Right
      //
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Right.BackColor = global::System.Drawing.SystemColors.Control;
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Right.ForeColor = global::System.Drawing.SystemColors.ControlText;
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Right.Location = new global::System.Drawing.Point( 564, 0 );
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Right.Name = "_AutomatAnalyzeView_Toolbars_Dock_Area_Right";
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Right.Size = new global::System.Drawing.Size( 0, 382 );
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmMain;
      //
      // _AutomatAnalyzeView_Toolbars_Dock_Area_Top
      //
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Top.BackColor = global::System.Drawing.SystemColors.Control;
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Top.ForeColor = global::System.Drawing.SystemColors.ControlText;
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Top.Location = new global::System.Drawing.Point( 0, 0 );
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Top.Name = "_AutomatAnalyzeView_Toolbars_Dock_Area_Top";
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Top.Size = new global::System.Drawing.Size( 564, 0 );
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmMain;
      //
      // _AutomatAnalyzeView_Toolbars_Dock_Area_Bottom
      //
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Bottom.BackColor = global::System.Drawing.SystemColors.Control;
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Bottom.ForeColor = global::System.Drawing.SystemColors.ControlText;
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Bottom.Location = new global::System.Drawing.Point( 0, 382 );
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Bottom.Name = "_AutomatAnalyzeView_Toolbars_Dock_Area_Bottom";
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Bottom.Size = new global::System.Drawing.Size( 564, 0 );
      this._AutomatAnalyzeView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmMain;
      //
      // AutomatAnalyzeView
      //
      this.AutoScaleDimensions = new global::System.Drawing.SizeF( 6F, 13F );
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.btnClose;
      this.Size = new global::System.Drawing.Size( 640, 480 );
      this.Controls.Add( this.ksPanel1 );
      this.Controls.Add( this._AutomatAnalyzeView_Toolbars_Dock_Area_Left );
      this.Controls.Add( this._AutomatAnalyzeView_Toolbars_Dock_Area_Right );
      this.Controls.Add( this._AutomatAnalyzeView_Toolbars_Dock_Area_Bottom );
      this.Controls.Add( this._AutomatAnalyzeView_Toolbars_Dock_Area_Top );
      this.MinimizeBox = false;
      this.MinimumSize = new global::System.Drawing.Size( 400, 300 );
      this.Name = "AutomatAnalyzeView";
      this.ShowInTaskbar = false;
      this.Text = "Формат анализа реквизитов";
      this.ksPanel1.ResumeLayout( false );
      this.ksPanel2.ResumeLayout( false );
      this.ksPanel4.ResumeLayout( false );
      ( (global::System.ComponentModel.ISupportInitialize)( this.ultraGroupBox1 ) ).EndInit();
      this.ultraGroupBox1.ResumeLayout( false );
      this.ksPanel8.ResumeLayout( false );
      ( (global::System.ComponentModel.ISupportInitialize)( this._mainTree ) ).EndInit();
      ( (global::System.ComponentModel.ISupportInitialize)( this.utmTree ) ).EndInit();
      this.ksPanel5.ResumeLayout( false );
      this.ksPanel5.PerformLayout();
      ( (global::System.ComponentModel.ISupportInitialize)( this.uteName ) ).EndInit();
      this.ksPanel3.ResumeLayout( false );
      ( (global::System.ComponentModel.ISupportInitialize)( this.utmMain ) ).EndInit();
      this.ResumeLayout( false );
    }
  }
}
