using System;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.Dock
{
	/// <summary>
	/// The settings of a dockable pane; changes reach the pane through SubObjectPropChanged.
	/// </summary>
	[Serializable]
	public class MonoPaneSettings : SubObjectBase
	{
	}
}
