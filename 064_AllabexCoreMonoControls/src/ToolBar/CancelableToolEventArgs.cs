using System.ComponentModel;

namespace Allabex.Core.MonoControls.ToolBar
{
	/// <summary>
	/// Cancellable ToolEventArgs base class.
	/// </summary>
	public class CancelableToolEventArgs : CancelEventArgs
	{
		#region Private Vars

		/// <summary>
		/// Readonly, so the tool cannot change after construction; null is allowed.
		/// </summary>
		private readonly ToolBase m_tool;

		#endregion // Private Vars

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="tool">Tool associated with the event.</param>
		public CancelableToolEventArgs( ToolBase tool )
		{
			this.m_tool = tool;
		}


		#endregion //Constructor

		#region Tool

		/// <summary>
		/// Returns the tool instance associated with the event.
		/// </summary>
		public ToolBase Tool
		{
			get
			{
				// Null and non-null both return the field as is.
				if ( this.m_tool == null )
					return null;

				return this.m_tool;
			}
		}

		#endregion //Tool
	}
}
