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
	/// Represents the event arguments for the <see cref="SyreTrathView.AfterDisplayMonthPopup"/> and 
	/// the <see cref="SyreTrathViewMulti.AfterDisplayMonthPopup"/> events.
	/// </summary>
	public class AfterDisplayMonthPopupEventArgs : EventArgs {
		private Month month;
		private Month monthScrollingTo;


        /// <summary>
        /// Initializes a new instance of the <see cref="AfterDisplayMonthPopupEventArgs"/> class.
        /// </summary>
        /// <param name="monthClickedOn">The month that was clicked on, or in the case of the <see cref="SyreTrathViewMulti"/> the month that was displayed in the popup.</param>
        /// <param name="monthScrollingTo">If the month being displayed in the popup was encountered when scrolling the calendar, this value parameter indicates the month being scrolled to.</param>
        public AfterDisplayMonthPopupEventArgs(Month monthClickedOn, Month monthScrollingTo)
        {
            if (monthClickedOn == null)
                throw new ArgumentNullException();

			this.Month = monthClickedOn;
			this.MonthScrollingTo = monthScrollingTo;
		}


        /// <summary>
        /// The month that was clicked on, or in the case of the <see cref="SyreTrathViewMulti"/> the month that was displayed in the popup.
        /// </summary>
		public Month Month {
			get { return this.month; }
			private set { this.month = value; }
		}


		/// <summary>
        /// If the popup was displayed when scrolling the calendar, the month being scrolled to.
        /// </summary>
        public Month MonthScrollingTo
        {
			get { return this.monthScrollingTo; }
			private set { this.monthScrollingTo = value; }
		}
	}
}
