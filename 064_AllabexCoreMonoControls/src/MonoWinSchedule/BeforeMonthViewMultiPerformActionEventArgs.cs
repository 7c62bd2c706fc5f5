using System;
using System.Security.Permissions;
#if !Static
using Monitor = System.Threading.Monitor;
#endif

#if !MONO_STUB_CODE
using System.ComponentModel;
using Allabex.Core.MonoControls.Shared;
#endif

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
    /// <summary>
    /// Represents the EventArgs for the <see cref="SyreTrathViewMulti.BeforePerformAction"/> event.
    /// </summary>
    /// <seealso cref="SyreTrathViewMulti.BeforePerformAction"/>
    /// <seealso cref="AfterMonthViewMultiPerformActionEventArgs"/>
    public class BeforeMonthViewMultiPerformActionEventArgs : CancelEventArgs {
		#region Private Vars

		private MonthViewMulti.MonthViewMultiAction action;

		#endregion //Private Vars

		/// <summary>
        /// Initializes a new instance of the <see cref="BeforeMonthViewMultiPerformActionEventArgs"/> class.
        /// </summary>
        /// <param name="action">An element of <see cref="MonthViewMulti.MonthViewMultiAction"/> specifying the action.</param>
                public BeforeMonthViewMultiPerformActionEventArgs(MonthViewMulti.MonthViewMultiAction action)
        {
			this.Action = action;
		}


		/// <summary>
        /// Returns a value from the MonthViewMultiAction enumeration that indicates the action being performed.
        /// </summary>
        /// <value>An element of <see cref="MonthViewMulti.MonthViewMultiAction"/> that indicates the action that is being performed.</value>
        public MonthViewMulti.MonthViewMultiAction Action {
			get { return this.action; }
			private set { this.action = value; }
		}
    }
}
