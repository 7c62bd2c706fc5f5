using System;

#if !MONO_STUB_CODE
using Allabex.Core.MonoControls.Shared;
#endif

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	/// <summary>
	/// Event arguments for the <see cref="MonoCalendarInfo.CalendarInfoChanged"/> event.
	/// </summary>
	public class CalendarInfoChangedEventArgs:EventArgs
	{
		#region Private Vars

		private PropChangeInfo propChangeInfo;

		#endregion //Private Vars

		#region Constructor
		/// <summary>
		/// Constructor for the CalendarInfoChangedEventArgs class
		/// </summary>
		public CalendarInfoChangedEventArgs(PropChangeInfo propChangeInfo)
		{
			this.PropChangeInfo = propChangeInfo;
		}
		#endregion //Constructor

		#region Properties

		#region PropChangeInfo

		/// <summary>
        /// Returns an instance of a PropChange object indicating the cause of the event.
        /// </summary>		
        public PropChangeInfo PropChangeInfo {
			get { return this.propChangeInfo; }
			private set { this.propChangeInfo = value; }
		}

		#endregion //PropChangeInfo

		#endregion //Properties	
    }
}
