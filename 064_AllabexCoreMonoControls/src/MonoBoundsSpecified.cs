using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Which parts of the bounds are set.
	/// </summary>
	[Flags]
	public enum MonoBoundsSpecified
	{
		None = 0,
		X = 1,
		Y = 2,
		Width = 4,
		Height = 8,
		Location = X | Y,
		Size = Width | Height,
		All = Location | Size,
	}
}
