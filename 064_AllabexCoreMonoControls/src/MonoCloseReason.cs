using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Why a form is closing.
	/// </summary>
	public enum MonoCloseReason
	{
		None = 0,
		WindowsShutDown = 1,
		MdiFormClosing = 2,
		UserClosing = 3,
		ApplicationExitCall = 6,
	}
}
