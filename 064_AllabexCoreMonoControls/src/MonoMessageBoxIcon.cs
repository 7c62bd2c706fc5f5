using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// The icon a message box shows.
	/// </summary>
	public enum MonoMessageBoxIcon
	{
		None = 0,
		Error = 16,
		Question = 32,
		Warning = 48,
		Information = 64,
		Asterisk = 128,
	}
}
