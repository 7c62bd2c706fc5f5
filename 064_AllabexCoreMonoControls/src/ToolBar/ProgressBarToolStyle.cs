namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

	/// <summary>
	/// Specifies the style of the progress bar displayed on a ProgressBarTool.
	/// </summary>
	public enum ProgressBarToolStyle
	{
		/// <summary>
		/// Specifies that the progress bar ignores progress bar tool styles and always appears with the operating system style.
		/// </summary>
		Default = -1,

		/// <summary>
		/// Specifies that the progress bar on the toolbar will appear as the current operating system's native progress bar.
		/// </summary>
		System = 0,

		/// <summary>
		/// Specifies that the progress bar on the toolbar will appear as a continuous progress bar similar to <see cref="System"/>.
		/// </summary>
		Continuous = 1,

		/// <summary>
		/// Specifies that the progress bar on the toolbar will apear as a segmented progress bar.
		/// </summary>
		Segmented = 2,

		/// <summary>
		/// Specifies that the progress bar on the toolbar will appear as a segmented progress bar with the last block partially filled-in to reflect the exact percentage of the progress bar.
		/// </summary>
		SegmentedPartial = 3,
	}
}
