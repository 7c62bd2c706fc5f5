/*
 * Event data carrying the MonoValueListItem being initialised; the item can only be set through
 * the constructor.
 */
using System;

namespace Allabex.Core.MonoControls
{
	public class InitializeDataItemEventArgs : EventArgs
	{

		private MonoValueListItem item;

		public MonoValueListItem ValueListItem
		{
			get => item;
			private set => item = value;
		}
		public InitializeDataItemEventArgs( MonoValueListItem item )
		{
			ValueListItem = item;
		}
	}
}
