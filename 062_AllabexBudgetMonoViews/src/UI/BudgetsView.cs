/*
 * Supplies a budgets toolbar rather than a window. The constructor builds it under the BUDGETS key
 * and leaves it hidden. It holds a label, a combo box and a spacer label. The combo box never
 * opens: a dropdown attempt is cancelled and raised as BudgetsSave, and typed keys are swallowed.
 * Most view members do nothing, and LoadView only reports the view as opened through
 * ViewOutcomeEvent.
 */
using System;
using Allabex.Budget.Views;
using Allabex.Core;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Events;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Events.EventHandlers;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using ToolKeyPressEventArgs = Allabex.Core.MonoControls.ToolBar.ToolKeyPressEventArgs;

namespace Allabex.Budget.MonoViews.UI
{
	public class BudgetsView : DisposableObject, IBudgetsView
	{
		private const string PANEL_KEY = "BUDGETS";
		
		private static ToolbarsManager ToolbarsManager
		{
			// Resolved from the common UI layer on each access rather than cached.
			get
			{
				return Core.MonoViews.CommonUI.ToolbarsManager;
			}
		}

		public BudgetsView()
		{
			AddToolbar();
		}

		#region IBaseView Members

		public event ViewEH CallHandler;

		public ViewContext ViewContext { get; set; }

		public bool IsInitialized { get; set; }

		public IOutcomeInfo OutcomeInfo { get; set; }

		public event EventHandler<EventArgs> BudgetsSave;

		public event EventHandler<MessageBoxResultEventArgs> MessageBoxResult;

		public string Caption { get; set; }

		public event ViewEventHandler<IBaseView, ViewEventArgs> ViewOutcomeEvent;

		public event EventHandler<DataEventArgs<IBaseView>> ViewLoad;

		public event ViewEventHandler<IBaseView, ClosedViewEventArgs2> ViewClosed;

		#endregion

		#region Toolbar
		private void AddToolbar()
		{
			// Node order matters: the combo box is the second node, which is why it is fetched
			// below as tb.Tools[1].
			ITree<INavigationItem> tree = NodeTree<INavigationItem>.Provider.NewTree();
			tree.AddChild(new ToolbarNode
			              	{
			              		Code = "BUDGET_LABEL1",
			              		NodeStyle = UINodeStyle.GroupLabel,
			              		Name = "Бюджеты: \t",
			              	});
			tree.AddChild(new ToolbarNode
			              	{
			              		Code = "BUDGET_TEXT1",
			              		NodeStyle = UINodeStyle.ComboBox,
			              	});
			tree.AddChild(new ToolbarNode
			              	{
			              		Code = "BUDGET_LABEL2",
			              		NodeStyle = UINodeStyle.GroupLabel,
			              		Name = " ",
			              	});

			Toolbar tb = MonoToolbarsBuilder.AddToolbar(ToolbarsManager, tree, PANEL_KEY, "Бюджеты", false);
			int comboWidth;
			// Width fits a sample budget-count caption in 8-point Arial plus 20 pixels of padding;
			// the font is disposed once measured.
			using (System.Drawing.Font measureFont = new System.Drawing.Font("Arial", 8f))
				comboWidth = FontUtils.GetTextSize("Бюджетов: 123456", measureFont).Width + 20;
			// The cast relies on the second tool being the ComboBoxTool built from BUDGET_TEXT1,
			// so reordering the nodes above breaks it.
			ComboBoxTool budgetComboTool = (ComboBoxTool)tb.Tools[1];
			budgetComboTool.AutoComplete = false;
			budgetComboTool.DropDownStyle = Core.MonoControls.MonoDropDownStyle.DropDownList;
			budgetComboTool.SharedProps.Width = comboWidth;
			budgetComboTool.SharedProps.ToolTipText = string.Empty;
			budgetComboTool.BeforeToolDropdown += OnBeforeToolDropdown;
			budgetComboTool.ToolKeyPress += OnToolKeyPress;

			// The toolbar starts hidden, and nothing in this class shows it.
			tb.Visible = false;
		}

		private void OnToolKeyPress(object sender, ToolKeyPressEventArgs e)
		{
			// Every key press is marked handled, so the combo box takes no keyboard input through
			// this tool.
			e.Handled = true;
		}

		private void OnBeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
		{
			// The dropdown never opens; the attempt is cancelled and turned into a BudgetsSave
			// notification for listeners.
			e.Cancel = true;
			if (BudgetsSave != null)
				BudgetsSave(this, new EventArgs());
		}
		#endregion

		public void Configure()
		{
		}

		#region IView Members

		public void Draw(IViewState viewState = null)
		{
		}
		
		public void MessageBox(string text, string caption, ChooseBoxButtons buttons, ChooseIcons icon, ChooseBoxDefaultButton defaultButton,
		                       MessageBoxResultEventArgs asyncArgs)
		{
		}

		public void ErrorBox(string text, string caption, Exception ex)
		{
		}

		public void RaiseMessageBoxResultEvent(MessageBoxResultEventArgs asyncArgs)
		{
		}
		#endregion

		#region IViewModal Members

		/// <summary>
		/// Вызывает отрисовку, только эту часть, чтобы вкладка не моргала на каждый чих.
		/// </summary>
		/// <param name="viewState"></param>
		public void LoadView(IViewState viewState)
		{
			// Reports the view as opened with OutcomeInfo and no extra data; the Draw call
			// afterwards does nothing here.
			if (ViewOutcomeEvent != null)
				ViewOutcomeEvent(this, new OpenedViewEventArgs(OutcomeInfo, null));
			Draw();
		}

		public void ShowView()
		{
		}

		public void ShowView(IViewState viewState)
		{
		}

		public void CloseView()
		{
		}

		#endregion

		#region IViewModal Members

		public void RefreshView()
		{
		}

		public void RefreshView(IViewState viewState)
		{
			// Draw has an empty body, so refreshing draws nothing.
			Draw();
		}
		#endregion
	}
}
