using System;
using System.Security.Permissions;
using System.ComponentModel;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	/// <summary>
    /// Represents the event arguments for the <see cref="SyreTrathView.BeforeDisplayMonthPopup"/> and 
    /// the <see cref="SyreTrathViewMulti.BeforeDisplayMonthPopup"/> events.
    /// </summary>
    public class BeforeDisplayMonthPopupEventArgs : CancelEventArgs {
		private Month month;


        /// <summary>
        /// Initializes a new instance of the <see cref="BeforeDisplayMonthPopupEventArgs"/> class.
        /// </summary>
        /// <param name="monthClickedOn">The month that was clicked on.</param>
        public BeforeDisplayMonthPopupEventArgs(Month monthClickedOn)
        {
            // A null month is rejected here and the setter is private, so handlers never see a
            // null Month.
            if (monthClickedOn == null)
                throw new ArgumentNullException();

			this.Month = monthClickedOn;
		}


        /// <summary>
        /// The month that was clicked on.
        /// </summary>
		public Month Month {
			get { return this.month; }
			// Private, so handlers can cancel the popup but not point it at another month.
			private set { this.month = value; }
		}
	}
}
