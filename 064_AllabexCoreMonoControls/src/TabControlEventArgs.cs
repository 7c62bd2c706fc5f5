using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Data of the tab events of MonoSystemTabControl: the page, its index and the action.
	/// </summary>
	public class TabControlEventArgs : EventArgs
	{
		private readonly MonoTabPage tabPage;
		private readonly int tabPageIndex;
		private readonly TabControlAction action;

		public TabControlEventArgs(MonoTabPage tabPage, int tabPageIndex, TabControlAction action)
		{
			this.tabPage = tabPage;
			this.tabPageIndex = tabPageIndex;
			this.action = action;
		}

		public MonoTabPage TabPage { get { return this.tabPage; } }
		public int TabPageIndex { get { return this.tabPageIndex; } }
		public TabControlAction Action { get { return this.action; } }
	}

	/// <summary>
	/// Data of the Selecting and Deselecting events; Cancel keeps the current page.
	/// </summary>
	public class TabControlCancelEventArgs : System.ComponentModel.CancelEventArgs
	{
		private readonly MonoTabPage tabPage;
		private readonly int tabPageIndex;
		private readonly TabControlAction action;

		public TabControlCancelEventArgs(MonoTabPage tabPage, int tabPageIndex, bool cancel, TabControlAction action)
			: base(cancel)
		{
			this.tabPage = tabPage;
			this.tabPageIndex = tabPageIndex;
			this.action = action;
		}

		public MonoTabPage TabPage { get { return this.tabPage; } }
		public int TabPageIndex { get { return this.tabPageIndex; } }
		public TabControlAction Action { get { return this.action; } }
	}
}
