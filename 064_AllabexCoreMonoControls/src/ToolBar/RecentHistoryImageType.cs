namespace Allabex.Core.MonoControls.ToolBar
{
	/// <summary>
	/// Enumeration of Windows Vista Recent History image types
	/// </summary>
	internal enum RecentHistoryImageType
	{
		/// <summary>
		/// Back is 0, the value an unset image type holds.
		/// </summary>
		Back,
		Forward,
		Selected,
	}
}
