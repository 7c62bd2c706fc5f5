using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Data of the InvalidOperation event of a masked editor: the message of the refused edit.
	/// </summary>
	public class MonoInvalidOperationEventArgs : EventArgs
	{
		private readonly string message;

		public MonoInvalidOperationEventArgs(string message)
		{
			this.message = message;
		}

		public string Message { get { return this.message; } }

		/// <summary>
		/// Set to false to stop the editor from beeping.
		/// </summary>
		public bool Beep { get; set; }
	}
}
