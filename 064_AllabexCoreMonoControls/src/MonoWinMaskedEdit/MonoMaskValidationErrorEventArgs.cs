/*
 * Carries a mask validation failure to handlers: a message, plus Revert, Beep and RetainFocus
 * flags they may change, the last two starting true; only this assembly can construct it.
 */
using System;

namespace Allabex.Core.MonoControls.MonoWinMaskedEdit
{
	public class MonoMaskValidationErrorEventArgs : EventArgs
	{
		#region Constructor

		internal MonoMaskValidationErrorEventArgs( string message )
		{
			this.message = message;
		}
		#endregion //Constructor
		
		#region Private Members

		private string message;
		private bool revert;
		private bool beep = true;
		private bool retainFocus = true;
		#endregion //Private Members

		#region Public Members

		public bool Revert
		{
			get
			{
				return this.revert;
			}
			set
			{
				this.revert = value;
			}
		}

		public bool Beep
		{
			get
			{
				return beep;
			}
			set
			{
				beep = value;
			}
		}

		public bool RetainFocus
		{
			get
			{
				return retainFocus;
			}
			set
			{
				retainFocus = value;
			}
		}

		public string Message
		{
			get
			{
				// A null message is replaced by, and stored as, an empty string, so Message never
				// returns null.
				return ( null != this.message )
					? this.message
					: this.message = string.Empty;
			}
		}
		#endregion //Public Members

	}
}
