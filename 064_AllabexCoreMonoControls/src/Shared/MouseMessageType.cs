using System;

namespace Allabex.Core.MonoControls.Shared
{
	/// <summary>
	/// The kind of mouse message passed to a selection strategy.
	/// </summary>
	public enum MouseMessageType
	{
		Down,
		Move,
		Up,
	}
}
