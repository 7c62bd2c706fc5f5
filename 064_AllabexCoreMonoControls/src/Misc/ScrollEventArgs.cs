/*
 * Describes one scroll change: its kind, orientation and the value before it, which are fixed at
 * construction, and the new value, which also has a public setter so a handler can replace it.
 */
using System;

namespace Allabex.Core.MonoControls.Misc
{
	/// <summary>
	/// Data of the Scroll event of a scrollable control.
	/// </summary>
	public class ScrollEventArgs : EventArgs
	{
		private readonly MonoScrollEventType type;
		private readonly int oldValue;
		private readonly MonoScrollOrientation scrollOrientation;

		public ScrollEventArgs(MonoScrollEventType type, int oldValue, int newValue, MonoScrollOrientation scroll)
		{
			this.type = type;
			this.oldValue = oldValue;
			this.NewValue = newValue;
			this.scrollOrientation = scroll;
		}

		public MonoScrollEventType Type { get { return this.type; } }
		public int OldValue { get { return this.oldValue; } }
		public int NewValue { get; set; }
		public MonoScrollOrientation ScrollOrientation { get { return this.scrollOrientation; } }
	}
}
