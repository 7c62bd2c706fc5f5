using System;

namespace Allabex.Core.MonoControls.Grid.Renderers
{
	/// <summary>
	/// CheckedStateEventArgs
	/// </summary>
	public class CheckedStateEventArgs : EventArgs
	{
		/// <summary>
		/// Path
		/// </summary>
		public readonly string Path;

		private readonly CheckedState m_oldValue;

		/// <summary>
		/// OldValue
		/// </summary>
		public CheckedState OldValue
		{
			get { return m_oldValue; }
		}

		/// <summary>
		/// NewValue
		/// </summary>
		public CheckedState NewValue
		{
			get
			{
				// Unchecked becomes Checked, while Indeterminate, Checked and any other value all
				// become Unchecked. A toggle therefore never produces Indeterminate.
				switch (m_oldValue)
				{
					case CheckedState.Indeterminate:
						return CheckedState.Unchecked;
					case CheckedState.Unchecked:
						return CheckedState.Checked;
					default:
						return CheckedState.Unchecked;
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CheckedStateEventArgs"/> class.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="path">The path.</param>
		public CheckedStateEventArgs(CheckedState oldValue, string path)
		{
			Path = path;
			m_oldValue = oldValue;
		}
	}
}
