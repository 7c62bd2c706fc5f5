using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Data of the DataError event of a binding manager: the exception a binding caught.
	/// </summary>
	public class MonoBindingManagerDataErrorEventArgs : EventArgs
	{
		private readonly Exception exception;

		public MonoBindingManagerDataErrorEventArgs(Exception exception)
		{
			this.exception = exception;
		}

		public Exception Exception
		{
			get { return this.exception; }
		}
	}
}
