/*
 * Edits a report's settings in two parts: a tree on the left groups the settings, selections,
 * queries, filters and grouping taken from the report description in the service outcome, and a
 * right side is built for the node the user picks. Draw(IViewState) decides whether the form must
 * be rebuilt, and the private Draw stores the outcome and its ReportControls, re-creates the
 * controls and then fills the tree before the right side. In short-form mode, buttons at the
 * bottom right raise OperationShotForm with a Cancel, None or Extended mode. SetCurrentOtbor finds
 * the filter or query whose NodeCode matches the active tree node's key and records both the node
 * and that object.
 */
using System;
using Allabex.Core.Collections;
using Allabex.Core.Common;
using Allabex.Core.Configuration;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoViews.Abstract;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Meta.DomainObjects.DocumentReportEnum;
using Allabex.Meta.DomainObjects.Report;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.KSControls.Grid;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Events;
using Allabex.Meta.Views.Objects;
using Allabex.Core.ReportGenerator;
using System.Drawing;
using System.Collections.Generic;
using Allabex.Core.Utils;
using System.Linq;
using Allabex.Core.Printing;
using System.Data;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Remoting;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.MonoViews.UI.Otbors;
using Allabex.Core.Common.UICommand;
using Allabex.Meta.Views.Commands;
using Allabex.Core.MonoControls.SplitContainer;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using MonoDevelop.Components.Commands;
using Allabex.Core.MonoControls.MonoControl;
using Allabex.Core.MonoControls.MonoControl.EventClasses;


namespace Allabex.Meta.MonoViews.UI
{
    public partial class ReportEditView : BaseDocumentEditView, IReportEditView
    {
        /// <summary>
        /// Events through which listeners act on what the user asks for; in this code only
        /// OperationShotForm is raised, by the short-form buttons, and each event carries argument
        /// types for its own kind of operation.
        /// </summary>
        public event EventHandler<ReportEventArgs> GetChanges;
        public event EventHandler<ReportOtborEventArgs> GetOtbors;
        public event EventHandler<ReportEventArgs> OperationVariant;
        public event EventHandler<ReportTreeEventArgs> OperationTree;
        public event EventHandler<ReportGroupEventArgs> OperationGroup;
        public event EventHandler<ReportOtborEventArgs> OperationOtbor;
        public event EventHandler<ReportShotFormEventArgs> OperationShotForm;
        public event EventHandler<ReportEventArgs> ExportData;
        public event EventHandler<ReportDictEventArgs> GetReportDict;
        public event EventHandler<ReportEventArgs> SelectCert;
        private const int ALL_LEFT = 10;
        private const int BORDER = 10;
        private const int TAB = 25;
        private const string COL_CHECK = "checked";
        /// <summary>
        /// Null until the first Draw that finds a description, and set back to null when the
        /// outcome carries none; Draw(IViewState) treats null as a reason to rebuild the whole
        /// form.
        /// </summary>
        private Allabex.Meta.DomainObjects.Report.ReportControls m_reportControls;
        private Allabex.Meta.DomainObjects.ReportOutcome m_reportOutcome;
        /// <summary>
        /// Together with m_currentOtbor, set by SetCurrentOtbor to the tree node and filter or
        /// query object whose NodeCode equals the active node's key.
        /// </summary>
        private MonoTreeNode m_currentTreeNode;
        private ReportElementEnum m_prevGroupControls;
        private BaseReportOtbor m_currentOtbor;
        private int m_maxWidthControl = 200;
        private int m_idNewElement = -1;
        private List<MonoTreeNode> m_savingTreeNodes;
        public MonoLabel m_countCheckedLabel;
        private KSCtrlGrid2 m_gridOtbor;
        private MonoStatusBarManager m_statusBarHelper;
        private MonoControlCollection m_panelControls;
        private string m_nameReport;
        private MonoHostContainer.MonoHostContainer m_hostContainer;
        private int m_shotFormTreeHeight;
        private string m_currentActiveVariant;
        private MonoToolTip m_tooltip;
        private List<MonoControl> m_listControls;
        private int m_topControl;
        private MonoTextEditor m_exportFolder;
        private MonoTextEditor m_certCN;
        private List<KSDateTimeEditor2> m_listData;
        private MonoExpander m_groupBoxDateTime;
        private MonoPanel m_groupBoxDateTimePanel;
        private ReportTree m_selectedTypeHS;
        private MonoTree m_treeHS;
        private string m_nameVariant;
        private OrderedDictionary<string, object> m_treeChanges;
        private MonoGridControl m_gridGroupAndSort;
        private System.Data.DataTable m_groupChanges;
        private Point m_groupDragDropPoint;
        /// <summary>
        /// Compared against ReportControls.ShortForm in both Draw methods; when they differ, the
        /// form is rebuilt.
        /// </summary>
        private bool m_shotForm;
        private MonoButton m_shotButtonExt;
        private MonoButton m_shotButtonPrint;
        private MonoButton m_shotButtonCancel;
        private Dictionary<string, object[]> m_dictOtbors;
        private bool m_fullOtbor;

        /// <summary>
        /// Toolbar, tooltip and status bar instances returned by the overriding properties below,
        /// so the base view works with this view's own controls.
        /// </summary>
        private ToolbarsManager ultraToolbarsManager;
        private ToolbarsDockArea _ReportEditView_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _ReportEditView_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _ReportEditView_Toolbars_Dock_Area_Top;
        private ToolbarsDockArea _ReportEditView_Toolbars_Dock_Area_Bottom;
        private MonoToolTipManager ultraToolTipManager;
        private MonoStatusBar ultraStatusBar;
        private MonoPanel ksUltraPanel;
        public KSPanel ksPanel2;
        public MonoSplitContainer splitContainer;
        public KSPanel ksPanel1;
        public MonoTextEditor txtVariant;
        public MonoTree uwTree;
        public MonoLabel lblTitle;
        public MonoSplitContainer splitContainer1;
        private MonoLabel txtComment;
        private MonoCheckEditor uceButtonOtbor;
        private MonoCheckEditor uceButtonOtborAll;
        private ToolbarsManager m_utmSort;

        public string DictCloseCode { get; set; }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Child controls are built here, so the panels, tree and text box exist before any Draw
        /// call uses them.
        /// </summary>
        public ReportEditView ()
        {
            this.InitializeComponent ();
        }

        public override ToolbarsManager ToolbarsManager {
            get { return this.ultraToolbarsManager; }
        }

        public override MonoToolTipManager ToolTipManager {
            get { return this.ultraToolTipManager; }
        }

        public MonoSplitContainer MainContainer {
            get { return this.splitContainer; }
        }

        public override MonoStatusBar StatusBar {
            get { return this.ultraStatusBar; }
        }

        public MonoTree Tree {
            get { return this.uwTree; }
        }

        public MonoPanel UltraPanelDynamic {
            get { return this.ksUltraPanel; }
        }

        /// <summary>
        /// Returns false in every case.
        /// </summary>
        public bool IsForcedClose ()
        {
            bool result = false;
            return result;
        }

        /// <summary>
        /// The base view draws first; the outcome is then cast to ReportOutcome, which throws
        /// InvalidCastException if the outcome is of another type.
        /// </summary>
        public override void Draw (Allabex.Core.Views.ViewStates.IViewState viewState)
        {
            base.Draw (viewState);

            if (string.IsNullOrEmpty (((ReportOutcome)this.OutcomeInfo.Outcome).Error)) {
                string activeVariant = ((Allabex.Meta.DomainObjects.Report.ReportControls)((ReportOutcome)this.OutcomeInfo.Outcome).ReportControls).GetActiveVariant ();

                // A full redraw runs on the first draw, when the active variant or the short-form
                // flag has changed, or for the standard variant. Otherwise the existing controls,
                // and any edits made in them, are kept.
                // Nothing is drawn when the outcome carries an error.
                if (this.m_reportControls == null || this.m_reportControls.GetActiveVariant () != activeVariant ||
                    this.m_shotForm != ((Allabex.Meta.DomainObjects.Report.ReportControls)((ReportOutcome)this.OutcomeInfo.Outcome).ReportControls).ShortForm ||
                    ((ReportOutcome)this.OutcomeInfo.Outcome).VariantName == "Стандартный вариант") {
                    // Example: on the first draw m_reportControls is null, so this runs; a later
                    // draw with the same active variant, the same short-form flag and a variant
                    // name other than the standard one skips it. The overload called here has a
                    // guard of its own.
                    this.Draw ((Allabex.Meta.DomainObjects.ReportOutcome)this.OutcomeInfo.Outcome);
                }
            }
        }

        /// <summary>
        /// Отрисовка представления
        /// </summary>
        /// <param name="reportOutcome">Ответ от Service</param>
        private void Draw (ReportOutcome reportOutcome)
        {
            // The outcome is stored before the check, so if the description is missing,
            // m_reportControls becomes null and the next Draw(IViewState) again asks for a full
            // rebuild.
            this.m_reportOutcome = reportOutcome;
            this.m_reportControls = reportOutcome.ReportControls as Allabex.Meta.DomainObjects.Report.ReportControls;
            // The 'as' cast gives null when ReportControls is of another type; the user sees an
            // error box and the form is left as it was.
            if (this.m_reportControls == null) {
                ChooseBox.Show ("Не удалось получить описание формы", "Построение формы отчета",  Allabex.Core.Utils.ChooseBoxButtons.Ok, ChooseIcons.Error);
                return;
                
            }

            // Second skip check, against the stored m_currentActiveVariant; the booleans are
            // compared through ToString, which gives "True" or "False" and so works like a plain
            // value comparison.
            if (this.m_currentActiveVariant == this.m_reportControls.GetActiveVariant () && 
                reportOutcome.VariantName != "Стандартный вариант" && 
                this.m_shotForm.ToString () == this.m_reportControls.ShortForm.ToString ()) {
                return;
            }
            
            // The controls are re-created before FillForm fills them; the platform font is applied
            // last, once every control of this fill exists.
            this.InitializeControls();
            this.FillForm ();
            FormUtils.SetPlatformSpecificFont (this);
        }

        /// <summary>
        /// Adds buttons only in short-form mode, anchored to the bottom right of the dynamic panel.
        /// Example for a 600×400 panel: nTop is 370 and nLeft is 410, so the extended button covers
        /// x 260–400, Print covers 410–490 and Cancel covers 500–580, with gaps of 10 px.
        /// </summary>
        private void CreateButtonShotForm ()
        {
            if (this.m_reportControls.ShortForm) {
                int nTop = this.UltraPanelDynamic.Height - 30;
                int nLeft = this.UltraPanelDynamic.Width - 190;
                // Only administrators get the button that switches to the extended form.
                if (this.m_reportOutcome.IsAdmin) {
                    this.m_shotButtonExt = new Allabex.Core.MonoControls.Misc.MonoButton () { 
                        Text = "Расширенная версия",
                    };
                    // Removing the handler before adding it does nothing on a new button and
                    // leaves exactly one subscription.
                    this.m_shotButtonExt.Click -= this.m_shotButtonExtanded_Click;
                    this.m_shotButtonExt.Click += this.m_shotButtonExtanded_Click;
                    this.m_shotButtonExt.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
                    this.m_shotButtonExt.Width = 140;
                    this.m_shotButtonExt.Left = nLeft - 150;
                    this.m_shotButtonExt.Top = nTop;        
                    this.AddControlToPanel (this.m_shotButtonExt, null);
                }
                this.m_shotButtonPrint = new Allabex.Core.MonoControls.Misc.MonoButton () {
                    Text = "Печать"
                };
                this.m_shotButtonPrint.Click -= this.m_shotButtonPrint_Click;
                this.m_shotButtonPrint.Click += this.m_shotButtonPrint_Click;
                this.m_shotButtonPrint.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
                this.m_shotButtonPrint.Width = 80;
                this.m_shotButtonPrint.Left = nLeft;
                this.m_shotButtonPrint.Top = nTop;   
                this.AddControlToPanel (this.m_shotButtonPrint, null);

                this.m_shotButtonCancel = new MonoButton () {
                    Text = "Отмена"
                };
                this.m_shotButtonCancel.Click -= this.m_shotButtonCancel_Click;
                this.m_shotButtonCancel.Click += this.m_shotButtonCancel_Click;
                this.m_shotButtonCancel.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
                this.m_shotButtonCancel.Width = 80;
                this.m_shotButtonCancel.Left = nLeft + 90;
                this.m_shotButtonCancel.Top = nTop;   
                this.AddControlToPanel (this.m_shotButtonCancel, null);
            }
        }

        /// <summary>
        /// Asks listeners to leave the short form; nothing happens when no one is subscribed.
        /// </summary>
        void m_shotButtonCancel_Click (object sender, EventArgs e)
        {
            if (this.OperationShotForm != null) {
                this.OperationShotForm (this, new ReportShotFormEventArgs () { 
                    OutcomeInfo = (ReportOutcomeInfo)this.OutcomeInfo, 
                    ShotFormMode = ShotFormMode.Cancel
                });
            }
        }

        /// <summary>
        /// Print is requested only when someone is subscribed and TestMaxPeriod returns true;
        /// otherwise the click has no effect here.
        /// </summary>
        void m_shotButtonPrint_Click (object sender, EventArgs e)
        {
			if (this.OperationShotForm != null) {
                if (this.TestMaxPeriod ()) {
                    this.OperationShotForm (this, new ReportShotFormEventArgs() { 
                        OutcomeInfo = (ReportOutcomeInfo)this.OutcomeInfo, 
                        ShotFormMode = ShotFormMode.None
                    });
                }
            }
        }

        /// <summary>
        /// Asks listeners to switch to the extended form; the button exists only for
        /// administrators.
        /// </summary>
        void m_shotButtonExtanded_Click (object sender, EventArgs e)
        {
            if (this.OperationShotForm != null) {
                this.OperationShotForm (this, new ReportShotFormEventArgs () { 
                    OutcomeInfo = (ReportOutcomeInfo)this.OutcomeInfo, 
                    ShotFormMode = ShotFormMode.Extended
                });
            }
        }

        /// <summary>
        /// Заполняет форму
        /// </summary>
        private void FillForm ()
        {
            // The tree is rebuilt before the right side is built.
            this.CreateLeftSide ();
            this.CreateRightSide ();
        }

        private void CreateLeftSide ()
        {
            // The text box is always enabled; whether it is read-only is decided just below.
            // Example: active variant "0" makes it read-only even for an administrator, while a
            // non-owner who is an administrator of a user variant can edit it.
            this.txtVariant.Text = this.m_reportOutcome.VariantName;
            this.txtVariant.Enabled = true;
            
			// Если мы работаем под именем Отчетной базы то не даем возможность вносить какие либо изменения в отчетную базу
            if (this.m_reportControls.GetActiveVariant () == "0" ||
                this.m_reportControls.IsSystem ||
                (!this.m_reportControls.IsOwner && !this.m_reportOutcome.IsAdmin)) {
                this.txtVariant.ReadOnly = true;
            } else {
                this.txtVariant.ReadOnly = false;
            }
            
            // BeginUpdate and EndUpdate bracket the rebuild, and Clear drops the nodes of the
            // previous draw so that a redraw does not add them twice.
            this.Tree.BeginUpdate ();
            this.Tree.Nodes.Clear ();

            MonoTreeNode nodeParent;
            MonoTreeNode node;

            // Each group header uses its ReportElementEnum name as both Tag and Key, and each
            // child carries its domain object (or a code string) in Tag, so handlers can tell
            // headers from items.
            if (this.m_reportControls.CommonControls ().Length > 0) {
                node = new MonoTreeNode ();
                node.Text = "Группа настроек";
           
                node.Tag = ReportElementEnum.Settings.ToString ();
                node.Key = ReportElementEnum.Settings.ToString ();
                nodeParent = node;
                this.Tree.Nodes.Add (nodeParent);
                // Called before the loop, so children are added in the order it leaves the common
                // controls in.
                this.m_reportControls.SortByOrders ();
            
                foreach (ReportCommonControl commonControl in this.m_reportControls.CommonControls ()) {
                    // Controls for which ShowControl returns false, or with no ControlType, get no
                    // node.
                    if (!ShowControl (commonControl) || string.IsNullOrEmpty (commonControl.ControlType)) {
                        continue;
                    }
                    node = new MonoTreeNode ();
                    node.Text = commonControl.Name;
                    this.SetNodeImage (node, "SETTINGS");
                 
                    node.Tag = commonControl;
                    node.Key = commonControl.Code;
                    nodeParent.Nodes.Add (node);
                }
            
                // A header whose children were all skipped is removed, so no empty group is shown.
                if (nodeParent.Nodes.Count == 0) {
                    nodeParent.Remove ();
                }
            }

            // System settings are hidden only for a base report when the user is neither admin nor
            // system, and also in short form. Example: IsBase true, IsAdmin false and IsSystem
            // false skips the whole block.
            if (!this.m_reportControls.IsBase || this.m_reportControls.IsAdmin || this.m_reportControls.IsSystem) {
                if (this.m_reportControls.ShortForm == false
                    && this.m_reportControls.SystemControls ().Length > 0) {
                    node = new MonoTreeNode ();
                    node.Text = "Группа системных настроек";
                    node.Tag = ReportElementEnum.SystemSettings.ToString ();
                    node.Key = ReportElementEnum.SystemSettings.ToString ();
                    nodeParent = node;
                    this.Tree.Nodes.Add (nodeParent);
              
                    foreach (ReportSystemControls systemControl in this.m_reportControls.SystemControls ()) {
                        // The first system control with a given code keeps its node; later ones
                        // with the same code are removed from the report controls themselves, not
                        // just left out of the tree.
                        if (nodeParent.Nodes.Exists (systemControl.Code)) {
                            this.m_reportControls.RemoveSystemControl (systemControl);
                            continue;
                        }
                        
                        node = new MonoTreeNode ();
                        node.Text = systemControl.Name;
                        this.SetNodeImage (node, "SETTINGS");
                       
                        node.Tag = systemControl;
                        node.Key = systemControl.Code;
                        nodeParent.Nodes.Add (node);
                    }
                   
                    if (nodeParent.Nodes.Count == 0) {
                        nodeParent.Remove ();
                    }
                }
            }

            // Hierarchical selections and grouping appear only in the full form.
            if (this.m_reportControls.ShortForm == false) {
                if (this.m_reportControls.Trees ().Length > 0) {
                    node = new MonoTreeNode ();
                    node.Text = "Группа иерархических отборов";
                
                    node.Tag = ReportElementEnum.Tree.ToString ();
                    node.Key = ReportElementEnum.Tree.ToString ();
                    nodeParent = node;
                    this.Tree.Nodes.Add (nodeParent);
               
                    foreach (ReportTree trees in this.m_reportControls.Trees ()) {
                        node = new MonoTreeNode ();
                        node.Text = trees.Name;
                        this.SetNodeImage (node, "tree");
                
                        // Tree nodes carry only the tree code as Tag and are given no Key.
                        node.Tag = trees.Code;
                        nodeParent.Nodes.Add (node);
                    }
                }

                if (this.m_reportControls.Groups ().Length > 0) {
                    node = new MonoTreeNode ();
                    node.Text = "Группировка и сортировка";
             
                    node.Tag = ReportElementEnum.Group.ToString ();
                    node.Key = ReportElementEnum.Group.ToString ();
                    nodeParent = node;
                    this.Tree.Nodes.Add (nodeParent);
               
                    // Only the first group entry gets a child node, tagged "GROUP" plus its Link.
                    if (this.m_reportControls.Groups ().Length > 0) {
                        node = new MonoTreeNode ();
                        node.Text = ((ReportsGroup)this.m_reportControls.Groups ().GetValue (0)).Name;
                        this.SetNodeImage (node, "group");
                    
                        node.Tag = "GROUP" + ((ReportsGroup)this.m_reportControls.Groups ().GetValue (0)).Link;
                        nodeParent.Nodes.Add (node);
                    }
                }
            }


            // Queries are shown only in the full form; each becomes a check-box node whose state
            // mirrors squery.Check.
            if (this.m_reportControls.ShortForm == false) {
                if (this.m_reportControls.Squerys ().Length > 0) {
                    node = new MonoTreeNode ();
                    node.Text = "Группа запросов";
                
                    node.Tag = ReportElementEnum.Squery.ToString ();
                    node.Key = ReportElementEnum.Squery.ToString ();
                    nodeParent = node;
                    this.Tree.Nodes.Add (nodeParent);
               
                    foreach (ReportSquery squery in this.m_reportControls.Squerys ()) {
                        node = new MonoTreeNode ();
                        node.Text = squery.Name;
                   
                        node.Tag = squery;
                        node.Key = squery.NodeCode;
                        node.Override.NodeStyle = NodeStyle.CheckBox;
                        node.CheckedState = squery.Check ? CheckState.Checked : CheckState.Unchecked;
                        var nodeSqery = node;
                        // The count is taken from the SelectedLinks text after removing its
                        // prefix. Example: "отобрано вариантов - 3" gives "3", then 3, then
                        // "filter_on"; text that does not parse leaves 0 from TryParse and gives
                        // "filter_empty".
                        var selected = squery.SelectedLinks.Replace ("отобрано вариантов -", "").Trim ();
                        int selectedNum;
                        int.TryParse (selected, out selectedNum);
                        this.SetNodeImage (nodeSqery, selectedNum > 0 ? "filter_on" : "filter_empty");
                        nodeParent.Nodes.Add (nodeSqery);
                    }
                } 
            }

            // The filter group is added only when at least one filter is visible; hidden filters
            // are skipped in the loop as well.
            if (this.m_reportControls.Otbors ().Cast<ReportOtbor> ().Any (otbor => otbor.NotVisible == false)) {
                node = new MonoTreeNode ();
                node.Text = "Группа отборов";
              
                node.Tag = ReportElementEnum.Otbor.ToString ();
                node.Key = ReportElementEnum.Otbor.ToString ();
                nodeParent = node;
                this.Tree.Nodes.Add (nodeParent);
                
                foreach (ReportOtbor otbors in this.m_reportControls.Otbors ()) {
                    if (otbors.NotVisible) {
                        continue;
                    }
                    if (this.m_reportControls.ShortForm) {
						// In short form, filters with BaseCheck are skipped. For non-admins,
						// checked filters are also skipped when the report's user ID differs from
						// the current outcome's user and equals the filter's User. Example: report
						// user "7", current user 5, filter user "7", checked: skipped.
						if (otbors.BaseCheck || 
						    (!this.m_reportOutcome.IsAdmin && otbors.Check && 
						        (this.m_reportControls.UserID () != ((ReportOutcomeInfo)this.OutcomeInfo).UserID.ToString () && 
						         this.m_reportControls.UserID () == otbors.User))) {
                            continue;
                        }
                    }
                    node = new MonoTreeNode ();
                    node.Text = otbors.Name;
           
                    node.Tag = otbors;
                    node.Key = otbors.NodeCode;
                    node.Override.NodeStyle = NodeStyle.CheckBox;
                    node.CheckedState = otbors.Check ? CheckState.Checked : CheckState.Unchecked;
                    var nodeOtbor = node;
                    // Disabled filters are still listed but drawn in gray.
                    if (!otbors.Enabled) {
                        nodeOtbor.Override.NodeAppearance.ForeColor = Color.Gray;
                    }
                    // The icon first reflects IsSelectedLinks; an excluding filter then gets the
                    // xor icon, which replaces it, so this order matters.
                    this.SetNodeImage (nodeOtbor, otbors.IsSelectedLinks ? "filter_on" : "filter_empty");

                    if (otbors.Excluding) {
                        this.SetNodeImage (nodeOtbor, "filter_xor_on");
                    }
                    nodeParent.Nodes.Add (nodeOtbor);
                }
            }
            
            // Expanded before EndUpdate, so the tree shows every group open when it is repainted.
            this.Tree.ExpandAll ();
            this.Tree.EndUpdate ();

            this.Tree.AutoSize = true;
            // The font comes from the platform configuration section, not from the form.
            this.Tree.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
            
            // CreateLeftSide runs on every rebuild and txtVariant persists, so detaching first
            // keeps one Leave handler instead of one per rebuild.
            this.txtVariant.Leave -= this.txtVariant_Leave;
            this.txtVariant.Leave += this.txtVariant_Leave;
        }

        /// <summary>
        /// An activation that leaves no active node is ignored; any other one rebuilds the right
        /// side for the new node.
        /// </summary>
        private void Tree_AfterActivate (object sender, NodeEventArgs e)
        {
            var activeTreeNode = ((MonoTree)sender).ActiveNode;
            if (activeTreeNode == null) {
                return;
            }

            this.CreateRightSide ();
        }

        /// <summary>
        /// Handles only filters and queries; for any other element it returns and leaves the
        /// current node and filter unchanged.
        /// </summary>
        private void SetCurrentOtbor (ReportElementEnum elementEnum)
        {
            Array controls;
            switch (elementEnum) {
            case ReportElementEnum.Otbor:
                controls = this.m_reportControls.Otbors ();
                break;
            case ReportElementEnum.Squery:
                controls = this.m_reportControls.Squerys ();
                break;
            default:
                return;
            }

            // Linear scan where the first match wins; with no match the previous values stay.
            // Tree.ActiveNode must be set whenever the collection has items, because its Key is
            // read for each one.
            foreach (var baseReportOtbor in controls) {
                if (((BaseReportOtbor)baseReportOtbor).NodeCode == this.Tree.ActiveNode.Key) {
                    this.m_currentTreeNode = this.Tree.ActiveNode;
                    this.m_currentOtbor = (BaseReportOtbor)baseReportOtbor;
                    break;
                }
            }
        }
    }
}
