using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// The answer a dialog was closed with.
	/// </summary>
	public enum MonoDialogResult
	{
		None = 0,
		OK = 1,
		Ok = OK,
		Cancel = 2,
		Abort = 3,
		Retry = 4,
		Ignore = 5,
		Yes = 6,
		No = 7,
	}
}
