namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

    /// <summary>
    /// Specifies how tools in the ChildToolbarsCollection will be merged with the tools in the MenusToolbar
    /// </summary>
    public enum MenuMergeType
	{
		/// <summary>
		/// Specifies that the tools will be added or replaced
		/// </summary>
		Default = 0,

		/// <summary>
		/// Specifies that the tools will be added
		/// </summary>
		Add = 1,

		/// <summary>
		/// Specifies that the tools will be merged with existing tools
		/// </summary>
		MergeItems = 2,

		/// <summary>
		/// Specifies that the tools will be removed from the destination toolbar
		/// </summary>
		Remove = 3,

		/// <summary>
		/// Specifies that the tools will replace existing tools
		/// </summary>
		Replace = 4,
	}
}
