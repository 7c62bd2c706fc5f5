using System;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
	/// <summary>
	/// Event args for <see cref="StateEditorButton.ValidateCheckState"/> event.
	/// </summary>
	public class ValidateCheckStateEventArgs : EventArgs
	{
		private CheckState newCheckState;

		/// <summary>
		/// Returns or sets the new check state.
		/// </summary>
		public CheckState NewCheckState
		{
			get
			{
				return this.newCheckState;
			}
			set
			{
				// The equality check only skips a redundant assignment; there is no validation or
				// notification.
				if (value == this.newCheckState)
					return;

				this.newCheckState = value;
			}
		}

		/// <summary>
		/// Initializes a new ValidateCheckStateEventArgs instance.
		/// </summary>
		/// <param name="newCheckState"></param>
		public ValidateCheckStateEventArgs( CheckState newCheckState )
		{
			// The field is assigned directly, so the constructor always stores the given state.
			this.newCheckState = newCheckState;
		}
	}
}
