/*
 * Shows the relations of one document as a checkable tree and turns toolbar clicks into plugin
 * requests. Draw and RefreshView rebuild the tree from the navigation tree carried by OutcomeInfo,
 * then select the node whose DocLink equals the link in the outcome identifier. Each button raises
 * OnToolClick with DocumentRelationEventArgs naming a plugin key. Single-item buttons pass the
 * active node's code and DocLink; multi-item buttons pass rows taken from checked nodes, or from
 * the active node when none is checked. A running count of checked nodes, together with the active
 * item's Deleted flag, decides whether Remove is enabled.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Budget.Views;
using Allabex.Core.Utils;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.ResourceProvider;
using Allabex.Meta.MonoViews.UI;
using Allabex.Budget.DomainObjects.Items;
using Allabex.Core.Tree;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Views.Events;
using Allabex.Budget.Views.Events;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Budget.MonoViews.UI
{
    public class DocumentRelationView : BaseDocumentView, IDocumentRelationView
    {
		/// <summary>
		/// Chooses the row shape built for each node: REMOVE gives {DocLink, ObjectLink, Code},
		/// PRINT gives {DocLink, Code, Title}, UNLOAD gives {DocLink, quoted Code} and LIST gives
		/// {DocLink, Code}.
		/// </summary>
		private enum ToolAction
		{
			REMOVE,
			PRINT,
			UNLOAD,
			LIST
		}


		/// <summary>
		/// Plugin keys sent by Edit, double-click and List; as protected fields, a subclass can
		/// assign other keys.
		/// </summary>
		protected string EditPlugin = "Meta.Document.Edit";
		protected string ListPlugin = "Budget.Relation.List";
		/// <summary>
		/// Checked-node count, raised and lowered only in utRelation_AfterCheck.
		/// </summary>
		private int m_checkedCount;

		protected ToolbarsManager ultraToolbarsManager;
		private ToolbarsDockArea _DocumentRelationView_Toolbars_Dock_Area_Left;
		private ToolbarsDockArea _DocumentRelationView_Toolbars_Dock_Area_Right;
		private ToolbarsDockArea _DocumentRelationView_Toolbars_Dock_Area_Top;
		private ToolbarsDockArea _DocumentRelationView_Toolbars_Dock_Area_Bottom;
		private MonoTree utRelation;
		private System.ComponentModel.IContainer components = null;
		
        public DocumentRelationView():base()
        {
			// Must run first, because it creates ultraToolbarsManager and the tools that the
			// following lines look up by key.
			InitializeComponent();
			this.Icon = ResourceProvider.LoadIconFromImage("link");

			ultraToolbarsManager.Toolbars[0].Tools["btnNew"].Image = ResourceProvider.LoadImage("new");
			ultraToolbarsManager.Toolbars[0].Tools["btnEdit"].Image = ResourceProvider.LoadImage("edit");
			ultraToolbarsManager.Toolbars[0].Tools["btnRemove"].Image = ResourceProvider.LoadImage("delete");
			ultraToolbarsManager.Toolbars[0].Tools["btnEventLog"].Image = ResourceProvider.LoadImage("journal");
			ultraToolbarsManager.Toolbars[0].Tools["btnPrint"].Image = ResourceProvider.LoadImage("print");
			ultraToolbarsManager.Toolbars[0].Tools["btnUnloadDoc"].Image = ResourceProvider.LoadImage("form_doc");
			ultraToolbarsManager.Toolbars[0].Tools["btnList"].Image = ResourceProvider.LoadImage("grid");
			ultraToolbarsManager.Toolbars[0].Tools["btnRefresh"].Image = ResourceProvider.LoadImage("refresh");

			// Runs after the images are set, so the shared configuration sees the finished
			// toolbar.
			ToolbarUtils.Configure(ultraToolbarsManager);

        }

        public override void Draw(Core.Views.ViewStates.IViewState viewState)
        {
            TreeUtils.Configure(utRelation, true);

            // Builds the tree before reading ActiveNode, because the build is what selects the
            // current document's node.
            BuildUltraTree();

            // Adds the active node's name to the window title only when a node matched the current
            // document.
            if (utRelation.ActiveNode != null)
                this.Text = this.Text + " - " + ((INode<INavigationItem>)utRelation.ActiveNode.Tag).Data.Name;

            base.Draw(viewState);
        }

        public override void RefreshView(IViewState viewState)
        {
            BuildUltraTree();
        }

		private void BuildUltraTree()
		{
			utRelation.BeginUpdate();
			try
			{
				utRelation.Nodes.Clear();
				// The outcome must be a NavigationTreeOutcome; CreateUltraTreeNode turns each tree
				// item into a tree node.
				TreeBuilder.Build(utRelation, ((NavigationTreeOutcome)this.OutcomeInfo.Outcome).Tree, true, null, CreateUltraTreeNode);
			}
			finally
			{
				// In finally, so the tree leaves update mode even when Build throws.
				utRelation.EndUpdate();
			}

			if (utRelation.Nodes != null && utRelation.Nodes.Count > 0)
				SetActiveNode(utRelation.Nodes);
		}

		private MonoTreeNode CreateUltraTreeNode(INode<INavigationItem> item)
		{
			// The item's Link serves as both the node key and its DataKey; Name is the visible
			// text.
			MonoTreeNode node = new MonoTreeNode(item.Data.Link, item.Data.Name);
			// Keeping the INode in Tag lets every handler cast back to the item and its
			// DocumentRelationItem data.
			node.Tag = item;
			node.DataKey = item.Data.Link;
			return node;
		}

		/// <summary>
		/// Walks depth-first for the node whose DocLink equals the identifier's Link. The break
		/// ends only the loop at its own level, so after a match inside a child list the caller
		/// keeps scanning its remaining nodes.
		/// </summary>
		private void SetActiveNode(MonoTreeNodesCollection nodes)
		{
			foreach (MonoTreeNode node in nodes)
			{
				if (((DocumentRelationItem)((INode<INavigationItem>)node.Tag).Data).DocLink == ((DocumentRelationIdentifier)this.OutcomeInfo.OutcomeIdentifier).Link)
				{
					utRelation.ActiveNode = node;
					utRelation.ActiveNode.Selected = true;
					break;
				}
				else
				{
					if (node.Nodes != null)
						SetActiveNode(node.Nodes);
				}
			}
		}


		private void ultraToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
		{
			switch (e.Tool.Key)
			{
				case "btnNew":
					if (utRelation.ActiveNode != null)
					{
						if (((DocumentRelationItem)((INode<INavigationItem>)utRelation.ActiveNode.Tag).Data).DocLink
							== ((DocumentRelationIdentifier)this.OutcomeInfo.OutcomeIdentifier).Link)
						{
							// The active node is the document this view was opened for, so nothing
							// is raised.
							ChooseBox.Show("Данное окно уже открыто", "Внимание", ChooseIcons.RoundWarning);
							return;
						}
						
						this.OnToolClick(this, new DocumentRelationEventArgs("Budget.Document.Relation", this.OutcomeInfo)
						{
							ObjectCode = ((INode<INavigationItem>)utRelation.ActiveNode.Tag).Data.Code,
							DocLink = ((DocumentRelationItem)((INode<INavigationItem>)utRelation.ActiveNode.Tag).Data).DocLink
						});
					}
					break;
				case "btnEdit":
					if (utRelation.ActiveNode != null)
						this.OnToolClick(this, new DocumentRelationEventArgs(EditPlugin, this.OutcomeInfo)
						{
							ObjectCode = ((DocumentRelationItem)((INode<INavigationItem>)utRelation.ActiveNode.Tag).Data).Code,
							DocLink = ((DocumentRelationItem)((INode<INavigationItem>)utRelation.ActiveNode.Tag).Data).DocLink
						});
					break;
				case "btnRemove":

					// Deleted items are left out, so the list can be empty even with checked
					// nodes; then the warning is shown and no event is raised.
					List<string[]> nodeValues = GetNodeValues(ToolAction.REMOVE);
					if (nodeValues.Count == 0)
					{
						ChooseBox.Show(ResourceProvider.LoadString("Document_ChooseDocument"), ResourceProvider.LoadString("CommonStrings_Attention"),
							ChooseIcons.RoundWarning);
						return;
					}

					this.OnToolClick(this, new DocumentRelationEventArgs("Budget.Relation.Delete", this.OutcomeInfo)
					{
						Values = nodeValues
					});
					break;
				case "btnEventLog":
					if (utRelation.ActiveNode != null)
						this.OnToolClick(this, new DocumentRelationEventArgs("Meta.EventsLog.DetailDocument", this.OutcomeInfo)
						{
							ObjectCode = ((DocumentRelationItem)((INode<INavigationItem>)utRelation.ActiveNode.Tag).Data).Code,
							DocLink = ((DocumentRelationItem)((INode<INavigationItem>)utRelation.ActiveNode.Tag).Data).DocLink
						});
					break;
				case "btnPrint":
					// Print, Unload and List do not check for an empty list, so with nothing
					// checked and no active node they send an empty Values list.
					this.OnToolClick(this, new DocumentRelationEventArgs("Meta.Print.PrintMultiDoc", this.OutcomeInfo)
					{
						Values = GetNodeValues(ToolAction.PRINT)
					});
					break;
				case "btnUnloadDoc":
					this.OnToolClick(this, new DocumentRelationEventArgs("Budget.Relation.UnloadStructure", this.OutcomeInfo)
					{
						Values = GetNodeValues(ToolAction.UNLOAD)
					});
					break;
				case "btnList":
					this.OnToolClick(this, new DocumentRelationEventArgs(ListPlugin, this.OutcomeInfo)
					{
						Values = GetNodeValues(ToolAction.LIST)
					});
					break;
				case "btnRefresh":
					// Refresh sends only the outcome info, with no selection data.
					this.OnToolClick(this, new DocumentRelationEventArgs("Budget.Relation.Update", this.OutcomeInfo));
					break;
			}
		}

		/// <summary>
		/// Uses checked nodes across the whole tree; only when no node at all is checked does it
		/// fall back to the active node. If nodes are checked but REMOVE filters every one out as
		/// deleted, checkedCount is above zero and the empty list is returned with no fallback.
		/// </summary>
		private List<string[]> GetNodeValues(ToolAction toolAction)
		{
			int checkedCount;
			List<string[]> list = GetCheckedNodeValues(utRelation.Nodes, toolAction, out checkedCount);
			if (list.Count == 0 && checkedCount == 0 && utRelation.ActiveNode != null)
			{
				INode<INavigationItem> activeItem = (INode<INavigationItem>)utRelation.ActiveNode.Tag;
				switch (toolAction)
				{
					case ToolAction.REMOVE:
						if (((DocumentRelationItem)activeItem.Data).Deleted == false)
							list.Add(new string[] { ((DocumentRelationItem)activeItem.Data).DocLink, ((DocumentRelationItem)activeItem.Data).ObjectLink.ToString(), activeItem.Data.Code });
						break;
					case ToolAction.PRINT:
						list.Add(new string[] {
						   ((DocumentRelationItem)activeItem.Data).DocLink,
						   activeItem.Data.Code,
						   ((DocumentRelationItem)activeItem.Data).Title
						   });
						break;
					case ToolAction.UNLOAD:
						// The code is wrapped in single quotes, for example code ABC becomes
						// 'ABC'.
						list.Add(new string[] { ((DocumentRelationItem)activeItem.Data).DocLink, string.Format("'{0}'", activeItem.Data.Code) });
						break;
					case ToolAction.LIST:
						list.Add(new string[] { ((DocumentRelationItem)activeItem.Data).DocLink, activeItem.Data.Code });
						break;
				}
			}

			return list;
		}

		/// <summary>
		/// Collects rows in pre-order: a checked parent's row comes before its descendants' rows.
		/// Children are visited whether or not the parent is checked, and checkedCount adds up the
		/// checks from every level.
		/// </summary>
		private List<string[]> GetCheckedNodeValues(MonoTreeNodesCollection nodes, ToolAction toolAction, out int checkedCount)
		{
			checkedCount = 0;

			List<string[]> list = new List<string[]>();
			foreach (MonoTreeNode node in nodes)
			{
				if (node.CheckedState == CheckState.Checked)
				{
					checkedCount++;
					INode<INavigationItem> item = (INode<INavigationItem>)node.Tag;
					switch (toolAction)
					{
						case ToolAction.REMOVE:
							if (((DocumentRelationItem)item.Data).Deleted == false)
								list.Add(new string[] { ((DocumentRelationItem)item.Data).DocLink, ((DocumentRelationItem)item.Data).ObjectLink.ToString(), item.Data.Code });
							break;
						case ToolAction.PRINT:
							list.Add(new string[] {
							((DocumentRelationItem)item.Data).DocLink,
							item.Data.Code,
							((DocumentRelationItem)item.Data).Title
							});
							break;
						case ToolAction.UNLOAD:
							list.Add(new string[] { ((DocumentRelationItem)item.Data).DocLink, string.Format("'{0}'", item.Data.Code) });
							break;
						case ToolAction.LIST:
							list.Add(new string[] { ((DocumentRelationItem)item.Data).DocLink, item.Data.Code });
							break;
					}
				}

				if (node.Nodes != null && node.Nodes.Count != 0)
				{
					int cCount;
					list.AddRange(GetCheckedNodeValues(node.Nodes, toolAction, out cCount));
					// Adds the subtree's count, so a checked parent with two checked children
					// gives 3.
					checkedCount += cCount;
				}
			}

			return list;
		}


		private void utRelation_DoubleClick(object sender, EventArgs e)
		{
			if (utRelation.ActiveNode == null)
				return;

			this.OnToolClick(this, new DocumentRelationEventArgs(EditPlugin, this.OutcomeInfo)
			{
				ObjectCode = ((INode<INavigationItem>)utRelation.ActiveNode.Tag).Data.Code,
				DocLink = ((DocumentRelationItem)((INode<INavigationItem>)utRelation.ActiveNode.Tag).Data).DocLink
			});
		}

		private void utRelation_AfterActivate(object sender, NodeEventArgs e)
		{
			object tag = e.TreeNode.Tag;
			if (tag == null) return;
			// Remove stays enabled while any node is checked; otherwise it depends on whether the
			// newly active item is marked deleted.
			ultraToolbarsManager.Tools["btnRemove"].SharedProps.Enabled = m_checkedCount > 0 || ((DocumentRelationItem)((INode<INavigationItem>)tag).Data).Deleted == false;
		}

		private void utRelation_AfterCheck(object sender, NodeEventArgs e)
		{
			if (e.TreeNode.CheckedState == CheckState.Checked)
			{
				m_checkedCount++;
				// Any checked node enables Remove, even a deleted one, because deleted items are
				// filtered out later in GetNodeValues.
				ultraToolbarsManager.Tools["btnRemove"].SharedProps.Enabled = true;
			}
			else
				m_checkedCount--;

			// When the last check is cleared, enablement returns to the active item's Deleted
			// flag, as in utRelation_AfterActivate.
			if (m_checkedCount == 0 && utRelation.ActiveNode != null)
				ultraToolbarsManager.Tools["btnRemove"].SharedProps.Enabled = ((DocumentRelationItem)((INode<INavigationItem>)utRelation.ActiveNode.Tag).Data).Deleted == false;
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
		/// Two sets of ButtonTool share the same keys. The first eight, in order, fill the visible
		/// toolbar, where btnList comes before btnRefresh. The other eight are registered on the
		/// manager and carry the captions. This method also wires ToolClick, DoubleClick,
		/// AfterCheck and NodeActivated to the handlers above.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Toolbar toolbar1 = new Toolbar("Панель инструментов");
			ButtonTool buttonTool1 = new ButtonTool("btnNew");
			ButtonTool buttonTool2 = new ButtonTool("btnEdit");
			ButtonTool buttonTool3 = new ButtonTool("btnRemove");
			ButtonTool buttonTool4 = new ButtonTool("btnEventLog");
			ButtonTool buttonTool5 = new ButtonTool("btnPrint");
			ButtonTool buttonTool6 = new ButtonTool("btnUnloadDoc");
			ButtonTool buttonTool7 = new ButtonTool("btnList");
			ButtonTool buttonTool8 = new ButtonTool("btnRefresh");
			ButtonTool buttonTool9 = new ButtonTool("btnNew");
			ButtonTool buttonTool10 = new ButtonTool("btnEdit");
			ButtonTool buttonTool11 = new ButtonTool("btnRemove");
			ButtonTool buttonTool12 = new ButtonTool("btnEventLog");
			ButtonTool buttonTool13 = new ButtonTool("btnPrint");
			ButtonTool buttonTool14 = new ButtonTool("btnUnloadDoc");
			ButtonTool buttonTool15 = new ButtonTool("btnRefresh");
			ButtonTool buttonTool16 = new ButtonTool("btnList");
			Override override1 = new Override();
			this.ultraToolbarsManager = new ToolbarsManager(this.components);
			this._DocumentRelationView_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
			this._DocumentRelationView_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
			this._DocumentRelationView_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
			this._DocumentRelationView_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
			this.utRelation = new MonoTree();
			// 
			// ultraToolbarsManager
			// 
			toolbar1.Tools.AddRange(new ToolBase[] { buttonTool1, buttonTool2, buttonTool3, buttonTool4, buttonTool5, buttonTool6, buttonTool7, buttonTool8 });
			this.ultraToolbarsManager.Toolbars.Add(toolbar1);
			buttonTool9.SharedProps.Caption = "Новый список";
			buttonTool10.SharedProps.Caption = "Изменить";
			buttonTool11.SharedProps.Caption = "Удалить";
			buttonTool12.SharedProps.Caption = "Журнал событий";
			buttonTool13.SharedProps.Caption = "Печать документа";
			buttonTool14.SharedProps.Caption = "Выгрузка структуры документа";
			buttonTool15.SharedProps.Caption = "Обновить";
			buttonTool16.SharedProps.Caption = "Показать в списке";
			this.ultraToolbarsManager.Tools.AddRange(new ToolBase[] { buttonTool9, buttonTool10, buttonTool11, buttonTool12, buttonTool13, buttonTool14, buttonTool15, buttonTool16 });
			this.ultraToolbarsManager.ToolClick += new ToolClickEventHandler(this.ultraToolbarsManager_ToolClick);
			// 
			// _DocumentRelationView_Toolbars_Dock_Area_Left
			// 
			this._DocumentRelationView_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
			this._DocumentRelationView_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._DocumentRelationView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
			this._DocumentRelationView_Toolbars_Dock_Area_Left.Name = "_DocumentRelationView_Toolbars_Dock_Area_Left";
			this._DocumentRelationView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 289);
			this._DocumentRelationView_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// _DocumentRelationView_Toolbars_Dock_Area_Right
			// 
			this._DocumentRelationView_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
			this._DocumentRelationView_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._DocumentRelationView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(542, 27);
			this._DocumentRelationView_Toolbars_Dock_Area_Right.Name = "_DocumentRelationView_Toolbars_Dock_Area_Right";
			this._DocumentRelationView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 289);
			this._DocumentRelationView_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// _DocumentRelationView_Toolbars_Dock_Area_Top
			// 
			this._DocumentRelationView_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
			this._DocumentRelationView_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._DocumentRelationView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._DocumentRelationView_Toolbars_Dock_Area_Top.Name = "_DocumentRelationView_Toolbars_Dock_Area_Top";
			this._DocumentRelationView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(542, 27);
			this._DocumentRelationView_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// _DocumentRelationView_Toolbars_Dock_Area_Bottom
			// 
			this._DocumentRelationView_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
			this._DocumentRelationView_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._DocumentRelationView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 316);
			this._DocumentRelationView_Toolbars_Dock_Area_Bottom.Name = "_DocumentRelationView_Toolbars_Dock_Area_Bottom";
			this._DocumentRelationView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(542, 0);
			this._DocumentRelationView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// utRelation
			// 
			this.utRelation.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
			this.utRelation.Location = new System.Drawing.Point(0, 27);
			this.utRelation.Name = "utRelation";
			this.utRelation.Override = override1;
			this.utRelation.Size = new System.Drawing.Size(542, 289);
			this.utRelation.TabIndex = 4;
			this.utRelation.DoubleClick += new System.EventHandler(this.utRelation_DoubleClick);
			this.utRelation.AfterCheck += new AfterNodeCheckEventHandler(this.utRelation_AfterCheck);
			this.utRelation.NodeActivated += new NodeActivatedEventHandler(this.utRelation_AfterActivate);
			// 
			// DocumentRelationView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
			this.Size = new System.Drawing.Size(542, 316);
			this.Controls.Add(this.utRelation);
			this.Controls.Add(this._DocumentRelationView_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._DocumentRelationView_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._DocumentRelationView_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this._DocumentRelationView_Toolbars_Dock_Area_Top);
			this.Name = "DocumentRelationView";
			this.Text = "Связи документов";
		}
	}
}
