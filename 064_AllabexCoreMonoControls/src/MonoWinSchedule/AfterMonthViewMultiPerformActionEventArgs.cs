using System;
using System.Security.Permissions;
#if !Static
using Monitor = System.Threading.Monitor;
#endif

#if !MONO_STUB_CODE
using Allabex.Core.MonoControls.Shared;
#endif


namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	/// <summary>
    /// Represents the EventArgs for the <see cref="SyreTrathViewMulti.AfterPerformAction"/> event.
    /// </summary>
    /// <seealso cref="SyreTrathViewMulti.AfterPerformAction"/>
    public class AfterMonthViewMultiPerformActionEventArgs : EventArgs {
		private MonthViewMulti.MonthViewMultiAction action;


		/// <summary>
        /// Initializes a new instance of the <see cref="AfterMonthViewMultiPerformActionEventArgs"/> class.
        /// </summary>
        /// <param name="action">An element of <see cref="MonthViewMulti.MonthViewMultiAction"/> specifying the action.</param>
        public AfterMonthViewMultiPerformActionEventArgs(MonthViewMulti.MonthViewMultiAction action)
        {
			this.Action = action;
		}


		/// <summary>
        /// Returns a value from the MonthViewMultiAction enumeration that indicates the action being performed.
        /// </summary>
		public MonthViewMulti.MonthViewMultiAction Action {
			get { return this.action; }
			private set { this.action = value; }
		}
	}
}
