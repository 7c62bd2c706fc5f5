/*
 * Event data for a click on a list entry, carrying the clicked MonoValueListItem.
 */
using System;

namespace Allabex.Core.MonoControls
{
	public class ListItemClickEventArgs : EventArgs
	{
		private MonoValueListItem item;

		public MonoValueListItem Item
		{
			get
			{
				return item;
			}
			set
			{
				item = value;
			}
		}

		public ListItemClickEventArgs(MonoValueListItem item)
		{
			Item = item;
		}
	}
}
