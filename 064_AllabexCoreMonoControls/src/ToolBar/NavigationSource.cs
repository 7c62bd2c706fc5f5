namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

	/// <summary>
	/// Specifies the source of navigation on the <see cref="Navigator"/> for operations that cause a navigation event to occur.
	/// </summary>
	public enum NavigationSource
	{
		/// <summary>
        /// Specifies that the navigation originated from an automated method or code based operation. 
		/// </summary>
		Manual = 0,

		/// <summary>
		/// Specifies that the navigation originated from the back button on the navigation toolbar.
		/// </summary>
		BackButton = 1,

		/// <summary>
		/// Specifies that the navigation originated from the forward button on the navigation toolbar.
		/// </summary>
		ForwardButton = 2,

		/// <summary>
		/// Specifies that the navigation originated from selecting a previous (back) or future (forward) item from either history dropdown.
		/// </summary>
		DropDownList = 3,
	}
}
