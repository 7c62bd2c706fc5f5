namespace Allabex.Core.MonoControls.ToolBar
{
	/// <summary>
	/// Specifies where a drop down is displayed relative to its owner.
	/// </summary>
	internal enum DropDownLocation
	{
		/// <summary>
		/// The drop down is displayed above the owner.
		/// </summary>
		Above = 0,

		/// <summary>
		/// The drop down is displayed below the owner.
		/// </summary>
		Below = 1,

		/// <summary>
		/// The drop down is displayed left of the owner.
		/// </summary>
		Left = 2,

		/// <summary>
		/// The drop down is displayed right of the owner.
		/// </summary>
		Right = 3,
	}
}
