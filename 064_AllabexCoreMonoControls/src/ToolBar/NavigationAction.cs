namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

	/// <summary>
	/// Specifies the direction a list box user is navigating.
	/// </summary>
	internal enum NavigationAction
	{
		/// <summary>
		/// Specifies that the user is navigating up in the list one element at a time.
		/// </summary>
		Up = 0, 

		/// <summary>
		/// Specifies that the user is navigating down in the list one element at a time.
		/// </summary>
		Down = 1, 

		/// <summary>
		/// Specifies that the user is navigating left in the list one element at a time.
		/// </summary>
		Left = 2, 

		/// <summary>
		/// Specifies that the user is navigating right in the list one element at a time.
		/// </summary>
		Right = 3, 

		/// <summary>
		/// Specifies that the user is navigating down the list one page at a time.
		/// </summary>
		PageDown = 4, 

		/// <summary>
		/// Specifies that the user is navigating up the list one page at a time.
		/// </summary>
		PageUp = 5, 

		/// <summary>
		/// Specifies that the user is navigating to the beginning of the list one element at a time.
		/// </summary>
		Home = 6,

		/// <summary>
		/// Specifies that the user is navigating to the end of the list one element at a time.
		/// </summary>
		End = 7,
	}
}
