/*
 * Event data reporting the index of a changed item; only this assembly can create it.
 */
using System;

namespace Allabex.Core.MonoControls
{
	public class ItemChangedEventArgs :  EventArgs
	{
		private int index;
		
		internal ItemChangedEventArgs(int index)
		{
			Index = index;
		}

		public int Index
		{
			get
			{
				return index;
			}
			private set
			{
				index = value;
			}
		}
	}
}
