using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// The border of a form: the sizable styles let the user resize the window.
	/// </summary>
	public enum MonoFormBorderStyle
	{
		None = 0,
		FixedSingle = 1,
		Fixed3D = 2,
		FixedDialog = 3,
		Sizable = 4,
		FixedToolWindow = 5,
		SizableToolWindow = 6,
	}
}
