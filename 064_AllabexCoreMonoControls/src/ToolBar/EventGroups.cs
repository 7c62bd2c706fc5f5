namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

    /// <summary>
    /// Used to determine which events are displayed in the Events property when the property is displayed in the Properties window.
    /// </summary>
    public enum EventGroups
    {
        /// <summary>
        /// Specifies that all events are displayed.
        /// </summary>
        AllEvents = 0,

		/// <summary>
		/// Specifies that only events that occur before an action are displayed
		/// </summary>
		BeforeEvents = 1,

		/// <summary>
		/// Specifies that only events that occur after an action are displayed.
		/// </summary>
		AfterEvents = 2,
	}
}
