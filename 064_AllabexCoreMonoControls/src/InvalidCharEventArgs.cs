using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Data of the InvalidChar event of a masked editor: the typed character the mask refused and
	/// its position.
	/// </summary>
	public class InvalidCharEventArgs : EventArgs
	{
		private readonly char invalidChar;
		private readonly int position;

		public InvalidCharEventArgs(char invalidChar, int position)
		{
			this.invalidChar = invalidChar;
			this.position = position;
		}

		public char Char { get { return this.invalidChar; } }
		public int Position { get { return this.position; } }

		/// <summary>
		/// Set to false to stop the editor from beeping.
		/// </summary>
		public bool Beep { get; set; }
	}
}
