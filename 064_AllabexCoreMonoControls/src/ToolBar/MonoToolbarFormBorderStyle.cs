namespace Allabex.Core.MonoControls.ToolBar
{
using Allabex.Core.MonoControls.Shared;

	/// <summary>
	/// Specifies border style for the form that toolbars manager is attached to.
	/// </summary>
	public enum MonoToolbarFormBorderStyle
	{
		/// <summary>
		/// Specifies that borders must not be draw for the toolbars manager's owner form.
		/// </summary>
		None,
  
		/// <summary>
		/// Specifies that borders must be always created (need to override the CreateParams 
        /// method of the MonoForm class and call the <see cref="IMonoToolbarsManager.GetFormDisplayStyle"/> method) 
        /// and will be drawn using Microsoft Office XP theme.
		/// </summary>
		Office2007,

		/// <summary>
		/// Specifies that borders must be always created (need to override the CreateParams 
        /// method of the MonoForm class and call the <see cref="IMonoToolbarsManager.GetFormDisplayStyle"/> method) 
        /// and will be drawn taking into account whether the desktop currenty supports the themes or not.
		/// </summary>
		Themed,

		/// <summary>
		/// Specifies that borders will be NOT created for the owner form. 
        /// The borders will be drawn only if 
        /// the form has already been created with borders legacy (for ex. via Appearance.BorderStyle) 
        /// from outside.
		/// </summary>
		NonThemed,
	}
}
