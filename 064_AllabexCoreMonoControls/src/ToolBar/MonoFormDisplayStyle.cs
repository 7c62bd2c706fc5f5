namespace Allabex.Core.MonoControls.ToolBar
{
using Allabex.Core.MonoControls.Shared;

	/// <summary>
	/// Specifies a form border displaystyle used in the FormBorderAppearance.
	/// </summary>
	public enum MonoFormDisplayStyle
	{
		/// <summary>
		/// Indicates that the mode of the form should be determined from the owner's display style.
		/// </summary>
		Default = 0, 

		/// <summary>
		/// Imitates Office XP/2003 style form border that can be resized using the border. Border will have rounded courners.
		/// </summary>
		RoundedSizable = 1,

		/// <summary>
		/// Imitates Office XP/2003 style form border that cannot be resized using the border. Border will have rounded courners.
		/// </summary>
		RoundedFixed = 2,

		/// <summary>
		/// Imitates Office XP/2003 standard form border.
		/// </summary>
		Standard = 3,
	}
}
