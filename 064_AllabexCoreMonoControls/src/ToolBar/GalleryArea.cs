namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

	/// <summary>
	/// Specifies a defines the parts of a GalleryTool.
	/// </summary>
	public enum GalleryArea
	{
		/// <summary>
		/// Specifies the control of the Gallery that is displayed in the GalleryDropDown of the GalleryTool.
		/// </summary>
		DropDown = 0,

		/// <summary>
		/// Specifies the control of the Gallery that is displayed in the Gallery/Preview section of the GalleryTool.
		/// </summary>
		Preview = 1,
	}
}
