/*
 * Carries the outcome of one binding transfer to BindingComplete handlers; as a CancelEventArgs it
 * also lets a handler set Cancel, while every other value is fixed in the constructor and only
 * read back afterwards.
 */
using System;
using System.ComponentModel;

namespace Allabex.Core.MonoControls.Binding
{
	/// <summary>
	/// Data of the BindingComplete event: which binding moved a value, which way, and how it went.
	/// </summary>
	public class MonoBindingCompleteEventArgs : CancelEventArgs
	{
		private readonly MonoBinding binding;
		private readonly MonoBindingCompleteState state;
		private readonly MonoBindingCompleteContext context;
		private readonly string errorText;
		private readonly Exception exception;

		public MonoBindingCompleteEventArgs(MonoBinding binding, MonoBindingCompleteState state, MonoBindingCompleteContext context, string errorText, Exception exception)
		{
			this.binding = binding;
			this.state = state;
			this.context = context;
			// A null error text is stored as an empty string, so ErrorText never returns null; the
			// exception is kept as given, null included.
			this.errorText = errorText ?? string.Empty;
			this.exception = exception;
		}

		public MonoBinding Binding { get { return this.binding; } }
		public MonoBindingCompleteState BindingCompleteState { get { return this.state; } }
		public MonoBindingCompleteContext BindingCompleteContext { get { return this.context; } }
		public string ErrorText { get { return this.errorText; } }
		public Exception Exception { get { return this.exception; } }
	}
}
