namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

	/// <summary>
	/// Specifies the source of the entering edit mode sequence. 
	/// </summary>
	internal enum EnterEditModeSource
	{
		/// <summary>
		/// Unspecified source.
		/// </summary>
		Unspecified,

		/// <summary>
		/// Started editing through the EnterEditMode function 
		/// </summary>
		Keyboard, 

		/// <summary>
		/// Started editing by clicking on the editor
		/// </summary>
		ClickOnEditor, 

		/// <summary>
		/// Started editing by clicking on the label element.
		/// </summary>
		ClickOnLabel,
	}
}
