using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Where the auto-complete strings come from.
	/// </summary>
	public enum MonoAutoCompleteSource
	{
		None = 128,
		ListItems = 256,
	}
}
