namespace Allabex.Core.MonoControls.ToolBar
{
	/// <summary>
	/// Provides data for the event fired before a tool is dropped down.
	/// </summary>
	public class BeforeToolDropdownEventArgs : CancelableToolEventArgs
	{
		// Control that's the source of the dropdown.
		//
		private MonoControl sourceControl;

		#region SourceControl

		/// <summary>
		/// The control on which the embeddable ui element whose tool displayed the dropdown resides.
		/// </summary>

		public MonoControl SourceControl
		{
			// Read-only; fixed by the constructor.
			get
			{
				return this.sourceControl;
			}
		}

		#endregion // SourceControl

		/// <summary>
		/// Constructor for this class.
		/// </summary>
		/// <param name="tool">The tool being dropped down.</param>
		/// <param name="sourceControl">The control that is the source of the dropdown.</param>
		public BeforeToolDropdownEventArgs( ToolBase tool,MonoControl sourceControl ) : base( tool )
		{
			// May be null; it is stored without a check.
			this.sourceControl = sourceControl;
		}
	}
}
