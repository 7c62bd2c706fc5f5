using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Groups of events that can be enabled or disabled together.
	/// </summary>
	public enum EventGroups
	{
		AllEvents,
		BeforeEvents,
		AfterEvents,
	}
}
