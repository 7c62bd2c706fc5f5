using System;
using System.Security.Permissions;
#if !Static
using Monitor = System.Threading.Monitor;
#endif

#if !MONO_STUB_CODE
using System.ComponentModel;
#endif


namespace Allabex.Core.MonoControls.MonoWinSchedule
{
    /// <summary>
	/// Represents the event arguments for the <see cref="SyreTrathView.BeforeMonthScroll"/> and 
	/// the <see cref="SyreTrathViewMulti.BeforeMonthScroll"/> events.
	/// </summary>
	public class BeforeMonthScrollEventArgs : CancelEventArgs {
		private Month newFirstMonth;


        /// <summary>
        /// Intializes a new <see cref="BeforeMonthScrollEventArgs"/> with the first month.
        /// </summary>
        /// <param name="newFirstMonth">The first month in the after scrolling calendar.</param>
        public BeforeMonthScrollEventArgs(Month newFirstMonth)
        {
			this.newFirstMonth = newFirstMonth;
		}


		/// <summary>
		/// Returns or sets a <see cref="Month"/> object that specifies the first month in the calendar after it has scrolled.
		/// </summary>
        /// <seealso cref="SyreTrathView.FirstMonth"/>
        /// <seealso cref="SyreTrathViewMulti.FirstMonth"/>
        /// <seealso cref="SyreTrathViewMulti.LastMonth"/>
		public Month NewFirstMonth {
			get { return this.newFirstMonth; }

			set {
				if (value == null)
					throw new ArgumentNullException();

				this.newFirstMonth = value;
			}
		}
    }
}
