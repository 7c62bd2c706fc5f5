namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

    /// <summary>
    /// Specifies the type of tool or toolbar being dragged within the toolbars manager.
    /// </summary>
    internal enum DragItemType
    {
        /// <summary>
        /// Specifies that the tearaway toolbar is being dragged.
        /// </summary>
        TearawayToolbar = 0,

        /// <summary>
        /// Specifies that the tool is being dragged.
        /// </summary>
        Tool = 1,

		/// <summary>
		/// Specifies that a regular toolbar is being dragged.
		/// </summary>
		Toolbar = 2,
	}
}
