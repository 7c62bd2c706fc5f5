namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;
    using System;

	/// <summary>
	/// ToolbarsManager interface.
	/// </summary>
	public interface IMonoToolbarsManager
	{
		/// <summary>
		/// Returns the actual display style for FormBorderAppearance. This will 
		/// never return Default. Always returns on of the actual implemented styles (Standard/RoundedFixed/RoundedSizable).
		/// </summary>
		MonoFormDisplayStyle FormDisplayStyle { get; }
                                                   
		/// <summary>
		/// Indicads if the form that the toolbars manager belongs to is currently active. This 
		/// may be true only if the form (at least part of it) is visible.
		/// </summary>
		bool IsFormActive { get; }

		/// <summary>
		/// Occurs when object is been disposed.
		/// </summary>
		event System.EventHandler Disposed;

        /// <summary>
        /// Occurs when value fo the <see cref="IMonoToolbarsManager.FormDisplayStyle"/> property changes.
        /// </summary>
        event System.EventHandler FormDisplayStyleChanged;

        /// <summary>
        /// Occurs when the value of the <see cref="IMonoToolbarsManager.IsFormActive"/> property is changed.
        /// </summary>
        event System.EventHandler FormActivationChanged;


        /// <summary>
        /// Gets or sets border style that the toolbar's frame (if there is one) has. 
        /// </summary>
        MonoToolbarFormBorderStyle ToolbarFormBorderStyle { get; }

        /// <summary>
        /// Occurs when the <see cref="IMonoToolbarsManager.ToolbarFormBorderStyle"/> proerty changes.
        /// </summary>
        event System.EventHandler ToolbarFormBorderStyleChanged;

		/// <summary>
		/// Returns width of the border drawn around the form by FormBorderStyle = RoundedSizable or RoundedFixed
		/// </summary>
		int RoundedFormBorderWidth { get; }

        /// <summary>
		/// Imitates Office XP/2003 standard form border. The style argument indicates what display 
		/// style to assume for the form. This means that the mdi child forms may use different 
		/// displaystyle than the form in which the toolbarsmanager is located.
		/// </summary>
		/// <param name="mdiCildForm">Form for which we need to get the display style.</param>
		/// <returns>Form display style for the form.</returns>
		MonoFormDisplayStyle GetFormDisplayStyle( MonoForm mdiCildForm );
        
		/// <summary>
		/// Resolves (and modifies) the border appearnece to appropriate values.
		/// </summary>
		/// <param name="appearance">The appearance to resolve.</param>
		/// <param name="requestedProps">The properties that are still to be resolved.</param>
		void ResolveFormBorderAppearance( ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps );
	}
}
