namespace Allabex.Core.MonoControls.ToolBar
{
	/// <summary>
	/// Indicates whether text will be displayed for all the items within a gallery tool
	/// or only for the items within a dropdown.
	/// </summary>
	public enum ShowGalleryItemText
	{
		/// <summary>
		/// The setting from the containing settings will be used.
		/// </summary>
		Default,

		/// <summary>
		/// Specifies that all the items within a gallery tool will have
		/// text displayed. if the <see cref="RibbonToolSize"/> is set to 'ImageOnly',
		/// then the text will not be displayed, regardless of this property setting.
		/// </summary>
		Always,

		/// <summary>
		/// Specifies that only the items within a dropdown item will have text displayed.
		/// </summary>
		OnlyInDropDown,

		/// <summary>
		/// Specifies that all the items within a gallery tool will NOT have text displayed.
		/// </summary>
		Never,
	}
}
