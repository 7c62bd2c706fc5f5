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
    /// Represents <see cref="EventArgs"/> class for the <see cref="SyreTrathView.LookChanged"/> event.
    /// </summary>
    /// <seealso cref="SyreTrathView.LookChanged"/>
    public class CalendarLookChangedEventArgs : EventArgs {
		private Shared.PropChangeInfo propChangeInfo;


		internal CalendarLookChangedEventArgs( Shared.PropChangeInfo propChangeInfo ) {
			this.PropChangeInfo = propChangeInfo;
		}


		#region Properties

		#region PropChangeInfo

		/// <summary>
        /// Returns an instance of the PropChange object indicating the cause of the event
        /// </summary>
        public Shared.PropChangeInfo PropChangeInfo {
			get { return this.propChangeInfo; }
			private set { this.propChangeInfo = value; }
		}
		#endregion //PropChangeInfo

		#endregion //Properties
    }
}
