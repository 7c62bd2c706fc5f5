namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

	/// <summary>
	/// Specifies how a MenuTool appears when it represents an LabelMenu
	/// </summary>
	public enum LabelMenuDisplayStyle
	{
        /// <summary>
        /// Specifies that a LabelMenu should base it's display style based on the toolbar it is sited on.  
        /// </summary>
        Default = 0,

		/// <summary>
		/// Specifies that the LabelMenu should be rendered as a standard (empty) menu
		/// </summary>
		Standard = 1,

		/// <summary>
		/// Specifies that the LabelMenu should be rendered with the associated menu's label(s) and/or icon(s) as a bold header
		/// </summary>
		Header = 2,
	}
}
