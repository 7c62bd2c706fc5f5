namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

	/// <summary>
	/// Specifies whether a toolbar may hold duplicate items.
	/// </summary>
	internal enum AllowDuplicates
	{
		/// <summary>
		/// Toolbar may have duplicate items.
		/// </summary>
		Always,

		/// <summary>
		/// Toolbar may have duplicate items but merging toolbars with MenuMergeType.Replace will remove duplicates. This option, for example, is used for placeholder tools that replace the old placeholders during merge.
		/// </summary>
		AllowMergePlaceholderDuplicates,

		
		/// <summary>
		/// By default duplicate items are not allowed but will be added if part of another toolbar.
		/// </summary>
		Never
	}
}
