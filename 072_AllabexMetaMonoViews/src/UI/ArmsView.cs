/*
 * Shows the workstation ("АРМ") settings form as a tree of arms with a toolbar and a Save button,
 * and reports the user's actions to a presenter through the IArmsView events. The outcome
 * identifier picks the mode. In admin mode the toolbar creates, deletes and exports arms. In user
 * mode, for one or several users, the toolbar is hidden and checking a node chooses the arm to
 * assign. m_armLink holds the arm link loaded at open time and m_checkedNode the node last
 * clicked. UpdateButtonsState compares the two to decide whether Save is enabled, and
 * OnFormClosing relies on that flag to ask about unsaved changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.Utils;
using Allabex.Core.DomainObjects.Items;
using Allabex.Core.Configuration;
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.DomainObjects;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Events;
using Allabex.Meta.DomainObjects.Items;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Meta.DomainObjects;
using Allabex.Core.Tree;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.ResourceProvider;

namespace Allabex.Meta.MonoViews.UI
{
	public class ArmsView : DocumentTreeView, IArmsView
	{
		#region IArmsView Implementation

		/// <summary>
		/// Node the user last checked or unchecked. In single-user mode it starts as the node of
		/// the assigned arm. SetUserArm reads its check state when saving.
		/// </summary>
		private MonoTreeNode m_checkedNode = null;
		/// <summary>
		/// Arm link as loaded: null means no arm is assigned, string.Empty (multi-user only) means
		/// the users have different arms, and any other value is the link of the arm every user
		/// shares.
		/// </summary>
		private string m_armLink = null;

		public event ViewEventHandler<IArmsView, ArmsEventArgs> ArmCreate;
		public event ViewEventHandler<IArmsView, RenameArmEventArgs> ArmRename;
		public event ViewEventHandler<IArmsView, ArmsEventArgs> ArmDelete;
		public event ViewEventHandler<IArmsView, ExportArmsEventArgs> ArmExport;
		public event ViewEventHandler<IArmsView, ArmsEventArgs> UserArmSet;
		public event ViewEventHandler<IArmsView, ArmsEventArgs> ChangingSave;

		private ArmsIdentifier Identifier
		{
			get
			{
                // Throws InvalidCastException if the outcome identifier is not an ArmsIdentifier.
                ArmsIdentifier result = (ArmsIdentifier)this.OutcomeInfo.OutcomeIdentifier;

                return result;
			}
		}

		#endregion IArmsView Implementation

		#region Designer

		private System.ComponentModel.IContainer components = null;
		private KSPanel ksPanel1;
		private KSPanel ksPanel3;
		private KSPanel ksPanel2;
		private MonoButton btnSave;
		private MonoButton btnClose;
		private MonoTree ultraTree1;
		private ToolbarsManager ultraToolbarsManager;
		private ToolbarsDockArea _FormArmSettings_Toolbars_Dock_Area_Left;
		private ToolbarsDockArea _FormArmSettings_Toolbars_Dock_Area_Right;
		private ToolbarsDockArea _FormArmSettings_Toolbars_Dock_Area_Bottom;
		private ToolbarsDockArea _FormArmSettings_Toolbars_Dock_Area_Top;

		#endregion Designer

		#region Constructors

		public ArmsView()
		{
			InitializeComponent();
            this.Icon = ResourceProvider.LoadIconFromImage("arm");
			this.Text = "Настройка АРМов";
		}

		#endregion Constructors

		#region Properties

		public override MonoTree MainTree
		{
			get
			{
                MonoTree result = this.ultraTree1;

                return result;
			}
		}

		public override ToolbarsManager ToolbarsManager
		{
            get
            {
                ToolbarsManager result = this.ultraToolbarsManager;

                return result;
            }
		}

		#endregion

        #region Methods

        public override void Configure()
        {
            Name = "Arms";

            btnSave.Enabled = false;

            ToolbarUtils.Configure(ToolbarsManager);

            MainTreeProfileKey = "ARMS";

            TreeUtils.Configure(MainTree, true);

            BuildUltraTree(true);

            // User mode replaces the toolbar with check boxes. Only top-level nodes are examined
            // and checked here.
            if (Identifier.IsUserMode)
            {
                m_armLink = null;
                ToolbarsManager.Visible = false;

                if (Identifier.IsMultiUserMode)
                {
                    foreach (MonoTreeNode node in MainTree.Nodes)
                    {
                        ArmsItem item = (ArmsItem)((INode<INavigationItem>)node.Tag).Data;

                        // An arm held by all selected users, e.g. UserCount 3 with 3 checked
                        // links, becomes checked and the scan stops. Nodes after it keep their
                        // default state.
                        if (item.UserCount == Identifier.CheckedLinks.Count)
                        {
                            node.CheckedState = CheckState.Checked;
                            m_armLink = item.Link;
                            break;
                        }
                        else if (item.UserCount == 0)
                        {
                            node.CheckedState = CheckState.Unchecked;
                        }
                        else
                        {
                            node.CheckedState = CheckState.Indeterminate;
                            // Partial use marks the users as split between arms. A later full
                            // match still overwrites this with that arm's link.
                            m_armLink = string.Empty;
                        }
                    }
                }
                else
                {
                    DocumentEditOutcome outcome = (DocumentEditOutcome)this.OutcomeInfo.Outcome;

                    if (!string.IsNullOrEmpty(outcome.Link))
                    {
                        m_armLink = outcome.Link;
                        m_checkedNode = TreeUtils.GetNodeByLink(MainTree, m_armLink);

                        if (m_checkedNode != null)
                        {
                            m_checkedNode.CheckedState = CheckState.Checked;
                        }
                    }
                }

                // Attached only in user mode, so arms are check-selectable only there.
                MainTree.BeforeCheck += new BeforeNodeCheckEventHandler(MainTree_BeforeCheck);
            }
            else
            {
                InitToolbar();
                ToolbarsManager.ToolClick += new ToolClickEventHandler(UltraToolbarsManager_ToolClick);
            }

            base.Configure();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (System.ComponentModel.LicenseManager.UsageMode ==
                System.ComponentModel.LicenseUsageMode.Designtime)
            {
                return;
            }

            ControlUtils.SetFocus(MainTree);
        }

		public override void Draw(IViewState viewState)
		{
			((FormView)this).Configure();

			// Example: multi-user mode with 3 checked links gives "Настройка АРМов для 3
			// пользователей". With a data source the caption becomes "[name] caption".
			string caption = (!Identifier.IsUserMode) ?
				"Настройка АРМов" : Identifier.IsMultiUserMode ?
				string.Format("Настройка АРМов для {0} пользователей", Identifier.CheckedLinks.Count) : "Настройка АРМа для пользователя " + Identifier.UserName;

			if (OutcomeInfo != null && OutcomeInfo.DataSource != null)
			{
				caption = string.Format("[{0}] {1}", OutcomeInfo.DataSource.Name, caption);
			}

            SetCaption(caption);

			FormUtils.SetPlatformSpecificFont(this);
			base.Draw(viewState);
		}

		public override void RefreshView(IViewState viewState)
		{
            foreach (MonoTreeNode node in MainTree.Nodes)
            {
                // Restores node texts from the data items, which discards any labels edited on
                // screen but not carried into the data.
                node.Text = ((INode<INavigationItem>)node.Tag).Data.Name;
            }

            DocumentEditOutcome outcome = (DocumentEditOutcome)this.OutcomeInfo.Outcome;

            // Reloads the baseline link after a save so later check changes are compared against
            // the stored state.
            m_armLink = outcome.Link;
			this.btnSave.Enabled = false;

			base.RefreshView(viewState);
		}

        protected override void OnFormClosing(MonoFormClosingEventArgs e)
		{
			// Save enabled is the only marker of unsaved changes.
			if (this.btnSave.Enabled)
			{
                switch (ChooseBox.Show("Сохранить изменения?", CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName, ChooseBoxButtons.YesNoCancel, ChooseIcons.Warning, ChooseBoxDefaultButton.Button3))
				{
                    case ChooseBoxDialogResult.Yes:
						// The form stays open after saving. The user must close it again once the
						// save has run.
						this.btnSave_Click(this, null);
						e.Cancel = true;
						break;
                    case ChooseBoxDialogResult.No:
						break;
					// Cancel, or closing the dialog, keeps the form open. Cancel is the default
					// button.
					default:
						e.Cancel = true;
						break;
				}
			}

			base.OnFormClosing(e);
		}

        protected override void OnFormClosed(MonoFormClosedEventArgs e)
        {
            ToolbarsManager.ToolClick -= new ToolClickEventHandler(UltraToolbarsManager_ToolClick);
            MainTree.BeforeCheck -= new BeforeNodeCheckEventHandler(MainTree_BeforeCheck);
            base.OnFormClosed(e);
        }

		#endregion Methods

		#region Event Handlers

		private void MainTree_BeforeCheck(object sender, BeforeCheckEventArgs e)
		{
			try
			{
				// Detached while all nodes are cleared so the handler does not react to its own
				// changes, and reattached in finally even if clearing throws. The clicked node
				// then takes e.NewValue, so at most one top-level node stays checked.
				this.MainTree.BeforeCheck -= new BeforeNodeCheckEventHandler(MainTree_BeforeCheck);

                foreach (MonoTreeNode node in this.MainTree.Nodes)
                {
                    node.CheckedState = CheckState.Unchecked;
                }
			}
			finally
			{
				this.MainTree.BeforeCheck += new BeforeNodeCheckEventHandler(MainTree_BeforeCheck);
			}

			m_checkedNode = e.TreeNode;
			UpdateButtonsState(e.TreeNode, e.NewValue);
		}

        private void InitToolbar()
        {
            ToolbarUtils.Configure(ultraToolbarsManager);

            // Tools are looked up by the keys given in InitializeComponent. Renaming a key there
            // breaks these lines and the ToolClick switch.
            ultraToolbarsManager.Toolbars[0].Tools["newArmTool"].Image = ResourceProvider.LoadImage("new");

            ultraToolbarsManager.Toolbars[0].Tools["deleteArmTool"].Image = ResourceProvider.LoadImage("delete");

            ultraToolbarsManager.Toolbars[0].Tools["exportSqlTool"].Image = ResourceProvider.LoadImage("export");
        }

        private void UltraToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
		{
			// Keys are lower-cased, so the case labels must stay lower-case.
			switch (e.Tool.Key.ToLower())
			{
				case "newarmtool":
					Create();
					break;
				case "deletearmtool":
					Delete();
					break;
				case "exportsqltool":
                    Export();
					break;
			}
		}

		private void Delete()
		{
			if (ArmDelete != null)
			{
				// Checked nodes give the target links. When none are checked, the active node is
				// used, and with no active node nothing is raised. Links must be numeric strings
				// or Convert.ToInt32 throws.
				List<int> links = TreeUtils.FindCheckedNodes(MainTree, true).Select(node => Convert.ToInt32(((ITreeItem)((INode<INavigationItem>)node.Tag).Data).Link)).ToList();

                if (links.Count == 0)
				{
                    if (MainTree.ActiveNode == null)
                    {
                        return;
                    }

                    links.Add(Convert.ToInt32(((ITreeItem)((INode<INavigationItem>)MainTree.ActiveNode.Tag).Data).Link));
				}

				ArmDelete(this, new ArmsEventArgs { Links = links });
			}
		}

		private void Create()
		{
			if (ArmCreate != null)
			{
				ArmCreate(this, new ArmsEventArgs());
			}
		}

		private void Export()
		{
            if (ArmExport != null)
            {
                // Same selection rule as Delete. The event is raised only after the user confirms
                // a file name.
                List<int> links = TreeUtils.FindCheckedNodes(MainTree, true).Select(node => Convert.ToInt32(((ITreeItem)((INode<INavigationItem>)node.Tag).Data).Link)).ToList();

                if (links.Count == 0)
                {
                    if (MainTree.ActiveNode == null)
                    {
                        return;
                    }

                    links.Add(Convert.ToInt32(((ITreeItem)((INode<INavigationItem>)MainTree.ActiveNode.Tag).Data).Link));
                }

                using (SaveFileDialog dlg = new SaveFileDialog())
                {
                    dlg.Filter = "SQL scripts|*.sql";

                    if (dlg.ShowDialog(this) == MonoDialogResult.OK)
                    {
                        ArmExport(this, new ExportArmsEventArgs { Links = links, FileName = dlg.FileName });
                    }
                }
            }
		}

		private void UpdateButtonsState(MonoTreeNode node, CheckState newState)
		{
			if (Identifier.IsUserMode)
			{
				if (Identifier.IsMultiUserMode)
				{
					// Multi-user unchecking enables Save whenever any user had an arm (null stays
					// disabled, "" or a link enables it).
					if (newState == CheckState.Unchecked)
					{
						btnSave.Enabled = m_armLink != null;
					}
					else
					{
						// Checking a node enables Save only if it differs from the stored arm. For
						// example, checking link "7" when m_armLink is "5" enables it, and
						// checking "5" again disables it.
						btnSave.Enabled = ((ITreeItem)((INode<INavigationItem>)node.Tag).Data).Link != m_armLink;
					}
				}
				else
				{
					// Single-user unchecking enables Save only if an arm was actually assigned
					// (m_armLink neither null nor empty).
					btnSave.Enabled = newState == CheckState.Unchecked ?
						m_armLink != null && !m_armLink.Equals(string.Empty) : ((ITreeItem)((INode<INavigationItem>)node.Tag).Data).Link != m_armLink;
				}
			}
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			// In user mode Save assigns the arm. Otherwise it asks the presenter to persist arm
			// edits.
			if (Identifier.IsUserMode)
			{
				SetUserArm();
			}
			else if (ChangingSave != null)
			{
				ChangingSave(this, new ArmsEventArgs());
			}
		}

        private void MainTree_AfterLabelEdit(object sender, NodeEventArgs e)
		{
			if (ArmRename != null)
			{
				// Label edits count as unsaved changes only when a rename listener exists.
				btnSave.Enabled = true;

                ArmRename(this, new RenameArmEventArgs { NodeItem = (INode<INavigationItem>)e.TreeNode.Tag, NewName = e.TreeNode.Text });
			}
		}

		private void SetUserArm()
		{
			if (UserArmSet != null)
			{
				int iSelectedArm = 0;

				if (m_checkedNode != null)
				{
					// 0 means no node was touched, -1 means the last touched node ended unchecked
					// (clear the arm), and any other value is the checked arm's numeric link.
					iSelectedArm = m_checkedNode.CheckedState == CheckState.Checked ? Convert.ToInt32(((ITreeItem)((INode<INavigationItem>)m_checkedNode.Tag).Data).Link) : -1;
				}

				UserArmSet(this, new ArmsEventArgs(iSelectedArm));
			}
		}

		#endregion Event Handlers
        #region Abstract Members

        public void Delete(List<int> links)
        {
            // Links with no matching node are skipped. Removing a node is treated as an unsaved
            // change.
            foreach (MonoTreeNode node in links.Select(link => TreeUtils.GetNodeByLink(MainTree, link.ToString())).Where(node => node != null))
            {
                node.Remove();
            }

            btnSave.Enabled = true;
        }

        public void AddArm(INode<INavigationItem> newNodeItem)
        {
            // A null node means the item was not added, so Save keeps its state.
            MonoTreeNode newNode = AddNode(MainTree, null, newNodeItem);

            if (newNode == null)
            {
                return;
            }

            btnSave.Enabled = true;

            return;
        }

        #endregion
        #region Designer Generated Code

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns ultraToolbarsManager, which was created with this container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Each tool key is created twice: one set goes on toolbar1, and the set registered on the
        /// manager carries the captions.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Toolbar toolbar1 = new Toolbar("ultraToolbar");
            ButtonTool newArmTool = new ButtonTool("newArmTool");
            ButtonTool deleteArmTool = new ButtonTool("deleteArmTool");
            ButtonTool exportSqlTool = new ButtonTool("exportSqlTool");
            ButtonTool buttonTool1 = new ButtonTool("newArmTool");
            ButtonTool buttonTool2 = new ButtonTool("deleteArmTool");
            ButtonTool buttonTool3 = new ButtonTool("exportSqlTool");
            ButtonTool closeTool = new ButtonTool("closeTool");
            this.ksPanel1 = new KSPanel();
            this.ksPanel2 = new KSPanel();
            this.ultraTree1 = new MonoTree();
            this.ksPanel3 = new KSPanel();
            this.btnClose = new MonoButton();
            this.btnSave = new MonoButton();
            this.ultraToolbarsManager = new ToolbarsManager(this.components);
            this._FormArmSettings_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            this._FormArmSettings_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            this._FormArmSettings_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            this._FormArmSettings_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ksPanel2);
            this.ksPanel1.Controls.Add(this.ksPanel3);
            this.ksPanel1.Dock = Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 52);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(484, 410);
            this.ksPanel1.TabIndex = 0;
            // 
            // ksPanel2
            // 
            this.ksPanel2.AutoScroll = false;
            this.ksPanel2.Controls.Add(this.ultraTree1);
            this.ksPanel2.Dock = Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel2.Location = new System.Drawing.Point(0, 0);
            this.ksPanel2.Name = "ksPanel2";
            this.ksPanel2.Size = new System.Drawing.Size(484, 363);
            this.ksPanel2.TabIndex = 0;
            // 
            // ultraTree1
            // 
            this.ultraTree1.Dock = Core.MonoControls.MonoDockStyle.Fill;
            this.ultraTree1.Location = new System.Drawing.Point(0, 0);
            this.ultraTree1.Name = "ultraTree1";
            this.ultraTree1.Size = new System.Drawing.Size(484, 363);
            this.ultraTree1.TabIndex = 0;
            // 
            // ksPanel3
            // 
            this.ksPanel3.AutoScroll = false;
            this.ksPanel3.Controls.Add(this.btnClose);
            this.ksPanel3.Controls.Add(this.btnSave);
            this.ksPanel3.Dock = Core.MonoControls.MonoDockStyle.Bottom;
            this.ksPanel3.Location = new System.Drawing.Point(0, 363);
            this.ksPanel3.Name = "ksPanel3";
            this.ksPanel3.Size = new System.Drawing.Size(484, 47);
            this.ksPanel3.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnClose.DialogResult = Core.MonoControls.MonoDialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(397, 12);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(78, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Закрыть";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(313, 12);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(78, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Сохранить";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // ultraToolbarsManager
            //
            exportSqlTool.InstanceProps.IsFirstInGroup = true;
            toolbar1.Tools.AddRange(new ToolBase[] {
            newArmTool,
            deleteArmTool,
            exportSqlTool});
            this.ultraToolbarsManager.Toolbars.AddRange(new Toolbar[] {
            toolbar1});
            // 
            // newArmTool
            //
            buttonTool1.SharedProps.Caption = "Создать АРМ";
            buttonTool2.SharedProps.Caption = "Удалить АРМ";
            buttonTool3.SharedProps.Caption = "Выгрузить скрипт";
            closeTool.SharedProps.Caption = "Закрыть";
            this.ultraToolbarsManager.Tools.AddRange(new ToolBase[] {
            buttonTool1,
            buttonTool2,
            buttonTool3,
            closeTool});
            this._FormArmSettings_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            this._FormArmSettings_Toolbars_Dock_Area_Top.Name = "_FormArmSettings_Toolbars_Dock_Area_Top";
            this._FormArmSettings_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _FormArmSettings_Toolbars_Dock_Area_Bottom
            // 
            this._FormArmSettings_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            this._FormArmSettings_Toolbars_Dock_Area_Bottom.Name = "_FormArmSettings_Toolbars_Dock_Area_Bottom";
            this._FormArmSettings_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _FormArmSettings_Toolbars_Dock_Area_Left
            // 
            this._FormArmSettings_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            this._FormArmSettings_Toolbars_Dock_Area_Left.Name = "_FormArmSettings_Toolbars_Dock_Area_Left";
            this._FormArmSettings_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _FormArmSettings_Toolbars_Dock_Area_Right
            // 
            this._FormArmSettings_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            this._FormArmSettings_Toolbars_Dock_Area_Right.Name = "_FormArmSettings_Toolbars_Dock_Area_Right";
            this._FormArmSettings_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // FormArmSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Core.MonoControls.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Caption = "ArmsView";
            this.Size = new System.Drawing.Size(484, 462);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._FormArmSettings_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormArmSettings_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormArmSettings_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._FormArmSettings_Toolbars_Dock_Area_Top);
            this.Name = "ArmsView";
            this.Text = "ArmsView";
        }
        #endregion

    }
}
