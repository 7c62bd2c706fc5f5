/*
 * Shows a checkbox tree of navigation items for one user or group and saves which items they may
 * access. Draw runs Configure, which fills the read-only object and user fields, builds the tree,
 * hooks the check handler and empties the pending change list. Each check toggle sets the item's
 * Access and keeps Model.Changes limited to items differing from their saved AccessBase, which
 * drives the Apply button. Apply and OK raise a saving event, and the result comes back through
 * OnOutcomeSaved, which either commits the new baseline or closes the view.
 */
using System;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Abstract;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates;
using System.Drawing;
using System.ComponentModel;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.Tree;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoControls.Misc;
using ToolbarAccessModel = Allabex.Core.DomainModels.ToolbarAccessModel;

namespace Allabex.Core.MonoViews.UI
{
	/// <summary>
	/// Представление окна назначения прав доступа к панели инструментов
	/// </summary>
	public class ToolbarAccessView : NestedFormView, IToolbarAccessView
	{
		#region Variables

		/// <summary>
		/// Set by OK after it requests a save; OnOutcomeSaved closes the view when a save succeeds
		/// while this is set.
		/// </summary>
		private bool m_needToClose;

		private KSPanel ksPanel1;
		private MonoLabel label2;
		private MonoTextEditor uteUser;
		private MonoTree ultraObjTree;
		private MonoLabel label1;
		private MonoTextEditor uteObject;
		private MonoButton btnApply;
		private MonoButton btnCancel;
		private MonoButton btnOk;

		private NavigationTreeOutcome Data
		{
			get { return (NavigationTreeOutcome)OutcomeInfo.Outcome; }
		}

		private ToolbarAccessIdentifier Identifier
		{
			get { return (ToolbarAccessIdentifier)OutcomeInfo.OutcomeIdentifier; }
		}

		/// <summary>
		/// The model is the OutcomeInfo object itself; Data and Identifier are its outcome and
		/// identifier, cast to this view's types.
		/// </summary>
		private ToolbarAccessModel Model
		{
			get { return (ToolbarAccessModel)OutcomeInfo; }
		}

		#endregion

		#region Init

		/// <summary>
		/// Создает экземпляр класса
		/// </summary>
		public ToolbarAccessView()
		{
			InitializeComponent();

			this.Icon = ResourceProvider.ResourceProvider.LoadIconFromImage("design");
		}

		#endregion

		#region Configure

		public override void Configure()
		{
			if (OutcomeInfo != null && OutcomeInfo.DataSource != null)
			{
				Text = String.Format("[{0}] {1}", OutcomeInfo.DataSource.Name, Text);
			}

			FormUtils.SetPlatformSpecificFont(this);

			uteUser.Text = Identifier.Name;
			uteObject.Text = Identifier.ObjectName;

			TreeUtils.Configure(ultraObjTree);
			BuildUltraTree();

			ultraObjTree.AfterCheck += tree_AfterCheck;

			// Clearing here starts the view with no pending changes, so CheckChanges leaves Apply
			// disabled.
			Model.Changes.Clear();
			CheckChanges();

			btnApply.Click += BtnApply_Click;
			btnOk.Click += BtnOk_Click;

			base.Configure();
		}

		#endregion

		#region Обработчики событий

		protected override void OnFormViewClosed(object sender, MonoFormClosedEventArgs e)
		{
			base.OnFormViewClosed(sender, e);

			// Detaches the check handler that Configure attached.
			ultraObjTree.AfterCheck -= tree_AfterCheck;
		}

		private void tree_AfterCheck(object sender, NodeEventArgs e)
		{
			// Each tree node's Tag holds the tree node wrapping the navigation item.
			INavigationItem item = ((INode<INavigationItem>)((SubObjectBase)e.TreeNode).Tag).Data;
			// Only Unchecked maps to 0; any other check state grants access as 1.
			item.Access = e.TreeNode.CheckedState == CheckState.Unchecked ? 0 : 1;

			if (item.Access == 0)
			{
				// Revoking access on a node also unchecks its direct child nodes.
				foreach (MonoTreeNode node in e.TreeNode.Nodes)
				{
					node.CheckedState = CheckState.Unchecked;
				}
			}

			// Changes keeps only items whose Access differs from the saved AccessBase: with
			// AccessBase 1, unchecking adds the item and checking it again removes it.
			if (item.Access != item.AccessBase)
			{
				if (!Model.Changes.Contains(item))
				{
					Model.Changes.Add(item);
				}
			}
			else
			{
				if (Model.Changes.Contains(item))
				{
					Model.Changes.Remove(item);
				}
			}

			CheckChanges();
		}

		#endregion

		#region Построение деревьев

		private void BuildUltraTree()
		{
			ultraObjTree.BeginUpdate();
			try
			{
				ultraObjTree.Nodes.Clear();

				TreeBuilder.Build(ultraObjTree, Data.Tree, false, "ACCESS_TOOLBAR");
			}
			finally
			{
				ultraObjTree.EndUpdate();
			}

			// After the rebuild, the active node, if there is one, is shown as selected.
			if (ultraObjTree.ActiveNode != null)
			{
				ultraObjTree.ActiveNode.Selected = true;
			}
		}

		#endregion

		#region IView implementation

		public override void Draw(IViewState viewState)
		{
			this.Configure();

			base.Draw(viewState);
		}

		#endregion

		#region Implementation of IOutcomeUI

		public void OnOutcomeSaved(bool success)
		{
			if (success)
			{
				if (m_needToClose)
				{
					CloseView();
					return;
				}
				else
				{
					// A successful save that does not close makes the saved values the new
					// baseline.
					foreach (INavigationItem item in Model.Changes)
					{
						item.AccessBase = item.Access;
					}

					Model.Changes.Clear();
				}
			}
			// After a failed save or a plain apply the close request is dropped, so the next OK
			// starts over.
			m_needToClose = false;
			CheckChanges();
		}

		#endregion

		#region Вспомогательные методы

		private void CheckChanges()
		{
			// OK relies on this state to choose between saving and closing at once.
			btnApply.Enabled = Model.Changes.Count > 0;
		}

		#endregion

		#region Button click handling

		private void BtnOk_Click(object sender, EventArgs e)
		{
			// With pending changes OK saves and flags the view to close once the save succeeds;
			// with none it closes immediately.
			if (btnApply.Enabled)
			{
				SavePermsissions();
			}
			else
			{
				CloseView();
				return;
			}
			m_needToClose = true;
		}

		private void BtnApply_Click(object sender, EventArgs e)
		{
			SavePermsissions();
		}

		#endregion

		#region Сохранение  

		private void SavePermsissions()
		{
			// The save itself is done by whoever handles this event, which reports back through
			// OnOutcomeSaved.
			FireViewEvent(new SavingViewEventArgs(OutcomeInfo));
		}

		#endregion

		#region User interface

		private IContainer components = null;

		/// <summary>
		/// Освобождает все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ksPanel1 = new KSPanel();
			label2 = new MonoLabel();
			uteUser = new MonoTextEditor();
			ultraObjTree = new MonoTree();
			label1 = new MonoLabel();
			uteObject = new MonoTextEditor();
			btnApply = new MonoButton();
			btnCancel = new MonoButton();
			btnOk = new MonoButton();
			ksPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uteUser)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraObjTree)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uteObject)).BeginInit();
			SuspendLayout();
			// 
			// ksPanel1
			// 
			ksPanel1.AutoScroll = false;
			ksPanel1.Controls.Add(label2);
			ksPanel1.Controls.Add(uteUser);
			ksPanel1.Controls.Add(ultraObjTree);
			ksPanel1.Controls.Add(label1);
			ksPanel1.Controls.Add(uteObject);
			ksPanel1.Controls.Add(btnApply);
			ksPanel1.Controls.Add(btnCancel);
			ksPanel1.Controls.Add(btnOk);
			ksPanel1.Dock = MonoDockStyle.Fill;
			ksPanel1.Location = new System.Drawing.Point(0, 0);
			ksPanel1.Name = "ksPanel1";
			ksPanel1.Size = new System.Drawing.Size(501, 368);
			ksPanel1.TabIndex = 0;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.BackColor = System.Drawing.Color.Transparent;
			label2.Location = new System.Drawing.Point(10, 44);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(123, 13);
			label2.TabIndex = 30;
			label2.Text = "Пользователь/Группа:";
			// 
			// uteUser
			// 
			uteUser.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			uteUser.Location = new System.Drawing.Point(146, 40);
			uteUser.Name = "uteUser";
			uteUser.ReadOnly = true;
			uteUser.Size = new System.Drawing.Size(347, 21);
			uteUser.TabIndex = 29;
			// 
			// ultraObjTree
			// 
			ultraObjTree.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			ultraObjTree.Location = new System.Drawing.Point(8, 72);
			ultraObjTree.Name = "ultraObjTree";
			ultraObjTree.Size = new System.Drawing.Size(485, 253);
			ultraObjTree.TabIndex = 1;
			ultraObjTree.UseOsThemes = MonoDefaultableBoolean.True;
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.BackColor = System.Drawing.Color.Transparent;
			label1.Location = new System.Drawing.Point(12, 19);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(48, 13);
			label1.TabIndex = 27;
			label1.Text = "Объект:";
			// 
			// uteObject
			// 
			uteObject.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			uteObject.Location = new System.Drawing.Point(146, 15);
			uteObject.Name = "uteObject";
			uteObject.ReadOnly = true;
			uteObject.Size = new System.Drawing.Size(347, 21);
			uteObject.TabIndex = 26;
			// 
			// btnApply
			// 
			btnApply.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
			btnApply.Location = new System.Drawing.Point(413, 331);
			btnApply.Name = "btnApply";
			btnApply.Size = new System.Drawing.Size(80, 23);
			btnApply.TabIndex = 4;
			btnApply.Text = "Применить";
			// 
			// btnCancel
			// 
			btnCancel.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
			btnCancel.DialogResult = MonoDialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(327, 331);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(80, 23);
			btnCancel.TabIndex = 3;
			btnCancel.Text = "Отмена";
			// 
			// btnOk
			// 
			btnOk.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
			btnOk.Location = new System.Drawing.Point(241, 331);
			btnOk.Name = "btnOk";
			btnOk.Size = new System.Drawing.Size(80, 23);
			btnOk.TabIndex = 2;
			btnOk.Text = "ОК";
			// 
			// ToolbarAccessView
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btnCancel;
			Caption = "Назначение прав доступа к панели инструментов";
			Size = new System.Drawing.Size(501, 368);
			Controls.Add(ksPanel1);
			Name = "ToolbarAccessView";
			Text = "Назначение прав доступа к панели инструментов";
			ksPanel1.ResumeLayout(false);
			ksPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.uteUser)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraObjTree)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uteObject)).EndInit();
			ResumeLayout(false);
		}

		#endregion
	}
}
