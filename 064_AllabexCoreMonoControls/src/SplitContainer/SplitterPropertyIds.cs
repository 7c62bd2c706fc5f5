namespace Allabex.Core.MonoControls.SplitContainer
{
    using System;
    using Allabex.Core.MonoControls.Shared;


    /// <summary>
    /// Enum representing properties of a Splitter
    /// </summary>
    public enum SplitterPropertyIds
	{
		/// <summary>
		/// Appearnace of the Splitter
		/// </summary>
		Appearance,
		
		/// <summary>
		/// Apperance of the Splitter when it is coollapsed
		/// </summary>
		CollapsedAppearance,
		
		/// <summary>
		/// Appearance of the Splitter when it is hot tracked 
		/// </summary>
		HotTrackingAppearance,

		/// <summary>
		/// Appearance of the Buttons in State for a Hot Track
		/// </summary>
		ButtonAppearance,

		/// <summary>
		/// Appearance of the Buttons in State - 'Up' (Collapsed)
		/// </summary>
		CollapsedButtonAppearance,

		/// <summary>
		/// Appearance of the Buttons in State 'Hot'
		/// </summary>
		HotTrackingButtonAppearance,

		/// <summary>
		/// Appearance of the Buttons in State - 'Down' (Expanded)
		/// </summary>
		PressedButtonAppearance,


		/// <summary>
		/// Indicates if the splitter should ever "hot track" when the mouse hovers over it.
		/// </summary>
		UseHotTracking, 

		/// <summary>
		/// <see cref="BorderStyle"/>
		/// </summary>
		BorderStyle,


		/// <summary>
		/// Indicates how the can collapse.
		/// </summary>
		CollapseUIType,

		/// <summary>
		/// Indicates which type of buttons we are going to use (OfficeXP or Office2K).
		/// </summary>
		ButtonStyle,

		/// <summary>
		/// The width or height of the button singly-displayed if the Splitter isn't collapsed. If 0, the button's preferred size is used.
		/// </summary>
		ButtonExtent,

		/// <summary>
		/// The color of the drag indicator when sliding the splitter.
		/// </summary>
		DragIndicatorColor,

		/// <summary>
		/// The opacity of the drag indicator when sliding the splitter. Clamped to 0 to 1.0.
		/// </summary>
		DragIndicatorOpacity,

		/// <summary>
		/// The minimum area size (even if set smaller, the area sizes 
		/// will always take into account this parameter dynamically)
		/// </summary>
		MinSize,

		/// <summary>
		/// The splitter may move there anytime the area is collapsed 
		/// or stretched...
		/// </summary>
		MinExtra
	}
}
