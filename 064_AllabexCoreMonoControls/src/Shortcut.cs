using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Shortcut keys of a tool; the name is the key combination (CtrlS is Ctrl+S).
	/// </summary>
	public enum Shortcut
	{
		None = 0,
		CtrlF = 0x20046,
		CtrlP = 0x20050,
		CtrlS = 0x20053,
	}
}
