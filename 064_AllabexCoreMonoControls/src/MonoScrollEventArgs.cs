using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Data of the Scroll event of a scroll bar: what moved it and its value before and after.
	/// </summary>
	public class MonoScrollEventArgs : EventArgs
	{
		private readonly MonoScrollEventType type;
		private readonly int oldValue;

		public MonoScrollEventArgs(MonoScrollEventType type, int oldValue, int newValue)
		{
			this.type = type;
			this.oldValue = oldValue;
			this.NewValue = newValue;
		}

		public MonoScrollEventType Type { get { return this.type; } }
		public int OldValue { get { return this.oldValue; } }
		public int NewValue { get; set; }
	}
}
