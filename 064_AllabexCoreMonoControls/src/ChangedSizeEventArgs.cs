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

		/// <summary>The new size (the same as <see cref="Value"/>).</summary>
		public Size Size { get { return this.value; } }
	}
}
