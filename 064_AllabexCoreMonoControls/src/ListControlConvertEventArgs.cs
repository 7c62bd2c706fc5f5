/*
 * Conversion event data that also carries the list item whose value is being converted.
 */
using System;

namespace Allabex.Core.MonoControls
{
	public class ListControlConvertEventArgs : ConvertEventArgs
	{
		private readonly object listItem;

		public ListControlConvertEventArgs(object value, Type desiredType, object listItem)
			: base(value, desiredType)
		{
			this.listItem = listItem;
		}

		public object ListItem
		{
			get
			{
				return listItem;
			}
		}
	}
}
