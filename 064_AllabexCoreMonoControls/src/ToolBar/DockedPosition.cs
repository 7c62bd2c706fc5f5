namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

	/// <summary>
	/// Specifies a toolbar's docked position.
	/// </summary>
	/// <remarks>
	/// <para class="body">You can use the <see cref="ToolbarBase.DockedPosition"/> to direct the toolbars manager where to 
	/// place a toolbars so they will be docked within Toolbars Manager's drop targets. <see cref="DockedPosition"/>Top is the only option that is available for menu bars.</para>
	/// </remarks>
	public enum DockedPosition
    {
		/// <summary>
		/// Specifies a toolbar will be docked in the top drop target.
		/// </summary>
		Top = 0,

		/// <summary>
		/// Specifies a toolbar will be docked in the bottom drop target.
		/// </summary>
		Bottom = 1,

		/// <summary>
		/// Specifies a toolbar will be docked in the left drop target.
		/// </summary>
		Left = 2,

		/// <summary>
		/// Specifies a toolbar will be docked in the right drop target.
		/// </summary>
		Right = 3,

		/// <summary>
		/// Specifies a toolbar will be displayed as a floating toolbar window.
		/// </summary>
		Floating = 4,
	}
}
