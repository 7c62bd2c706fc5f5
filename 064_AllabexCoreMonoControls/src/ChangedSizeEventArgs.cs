using System;
using System.Drawing;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Data of a size change: the new size.
	/// </summary>
	public class ChangedSizeEventArgs : EventArgs
	{
		private readonly Size value;

		public ChangedSizeEventArgs(Size value)
		{
			this.value = value;
		}

		public Size Value { get { return this.value; } }
	}
}
