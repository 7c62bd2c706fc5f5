using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Input method editor mode of a control.
	/// </summary>
	public enum MonoImeMode
	{
		Inherit = -1,
		Disable = 3,
	}
}
