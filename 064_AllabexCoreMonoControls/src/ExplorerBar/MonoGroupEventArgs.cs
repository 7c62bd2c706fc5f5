using System;

namespace Allabex.Core.MonoControls.ExplorerBar
{
	/// <summary>
	/// Data of the events about one group of an explorer bar.
	/// </summary>
	public class MonoGroupEventArgs : EventArgs
	{
		private readonly MonoExplorerBarGroup group;

		public MonoGroupEventArgs(MonoExplorerBarGroup group)
		{
			this.group = group;
		}

		public MonoExplorerBarGroup Group { get { return this.group; } }
	}
}
