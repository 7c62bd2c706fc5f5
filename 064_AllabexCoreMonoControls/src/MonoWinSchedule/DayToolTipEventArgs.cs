using System;
using System.ComponentModel;
using Allabex.Core.MonoControls.Shared;



namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	/// <summary>
	/// Provides information appropriate for the handling of an MonoCalendarInfo DayToolTip event.
	/// </summary>
	public class DayToolTipEventArgs : CancelEventArgs
	{	
		#region Public Members

		/// <summary>
		/// Specifies the string that will be used for the tooltip text.
		/// </summary>
        public string ToolTip
		{
			get
			{
				return this.toolTip;
			}
			set
			{
				this.toolTip = value;
			}
		}

		/// <summary>
		/// Specifies the date of the current day.
		/// </summary>
        public DateTime Date
        {
            get
            {
                return this.date;
            }
        }

		#endregion

		#region Public Properties (Non-Static)

		/// <summary>
		/// Returns a Day object for the tooltip.
		/// </summary>
		public Day Day
		{
			get
			{
				// The day of the stored date, from the owning control's calendar info.
				return this.monthViewMulti.CalendarInfo.GetDay( this.date, true );
			}
		}

		#endregion
		#region Private Members

		string toolTip = string.Empty;

		SyreTrathViewMultiBase monthViewMulti = null;
		System.DateTime date = System.DateTime.Today;

		#endregion // Private Members

		#region Constructors

		/// <summary>
        /// Initializes a new instance of the <see cref="DayToolTipEventArgs">DayToolTipEventArgs</see> class.
		/// </summary>
		public DayToolTipEventArgs( DateTime date, string message, SyreTrathViewMultiBase owningControl )
		{
			// A null owning control throws ArgumentNullException before any field is set.
			if ( null == owningControl )
				throw new ArgumentNullException( );

			this.date = date;
			this.toolTip = message;
			this.monthViewMulti = owningControl;
		}

		#endregion // Constructors
	}
}
