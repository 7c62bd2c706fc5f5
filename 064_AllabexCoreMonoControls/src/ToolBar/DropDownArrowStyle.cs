namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

    /// <summary>
    /// Determines the way an arrow is drawn on a button tool.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// <see cref="ButtonToolBase"/> represents menu and popup tools those have a drop down and the <see cref="DropDownArrowStyle"/> enumeration determines how the drop down arrow is drawn.
    /// </para>
    /// </remarks>
    public enum DropDownArrowStyle
	{
		/// <summary>
		/// Specifies that the button-style tool uses the default arrow style appropriate for the popup style: dotted toolbackground for toolbar popups, solid toolbackground for menu popups, and no backgrounds for turnaway popup.
		/// </summary>
		Default = 0,

		/// <summary>
		/// Specifies that a drop down button tool will have no visual cue indicating that the tool has a drop down.
		/// </summary>
		None = 1,

		/// <summary>
		/// Specifies that the drop down button tool becomes pressed when one clicks on the drop down arrow.
		/// </summary>
		Standard = 2,

		/// <summary>
		/// Specifies that the drop down button tool has it's drop down arrow rendered within a segmented button.
		/// </summary>
		Segmented = 3,

		/// <summary>
		/// Specifies that the drop down button tool has it's drop down arrow rendered within a segmented state button if the tool itself is a state button.
		/// </summary>
		SegmentedStateButton = 4,
		/// <summary>
		/// A popup whose own button runs its command: the body clicks, the arrow drops the list (as Segmented).
		/// </summary>
		DropDown = Segmented,
		/// <summary>
		/// A popup with no command of its own (a menu pad): the whole button drops the list (as Standard).
		/// </summary>
		Disabled = Standard,

		/// <summary>
		/// The drop down arrow is drawn with an appearance of its own, apart from the button's.
		/// </summary>
		DoubleAppearance = 7,

		/// <summary>
		/// Specifies that the drop down arrow is drawn as a button of its own beside the tool.
		/// </summary>
		DropDownButton
	}
}
