using System;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
	/// <summary>
	/// Data of the ListChanged event of a value list: what changed and the item concerned (null
	/// when the change is not about one item).
	/// </summary>
	public class ValueListChangedEventArgs : EventArgs
	{
		private readonly MonoValueListChangeType changeType;
		private readonly MonoValueListItem item;

		public ValueListChangedEventArgs(MonoValueListChangeType changeType, MonoValueListItem item)
		{
			this.changeType = changeType;
			this.item = item;
		}

		public MonoValueListChangeType ChangeType { get { return this.changeType; } }
		public MonoValueListItem Item { get { return this.item; } }
	}
}
