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
	/// Event manager for the <see cref="MonoCalendarInfo"/>. 
	/// </summary>
	/// <remarks>
	/// To enable suspend/resume event firing all events have in progress counters associated with them.
	/// To tell whether the event has been hooked into, there is a IsEnabled method. Before delegates are called 
	/// the corresponding in progress counter is incremented and decremented when the delegates get invoked. 
	/// 
	/// A general guidline is that only those events should check whether a delegate is hooked into them. 
	/// Events like XXXChanging shouldn't really check if any delegates are hooked into them - they should 
	/// always get thrown because if an event like XXXChanging gets suspended then it might not get thrown 
	/// during the right time, which would defeat the purpose of the event. In other words there are 
	/// chances that XXXChanging and XXXChanged fire in pairs. So vetoing XXXChanging would mean 
	/// that XXXChanged is also vetoed. This is true only if nobody hooks into XXXChanged.
	/// </remarks>
	public class CalendarInfoEventManager : EventManagerBase {

		private static int[] beforeEventIndexes;
		private static int[] afterEventIndexes;

		private MonoCalendarInfo calendarInfo;


        /// <summary>
		/// Returns the <see cref="MonoCalendarInfo"/> that owns this event manager.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
        public MonoCalendarInfo CalendarInfo {
			get { return this.calendarInfo; }
			private set { this.calendarInfo = value; }
		}
        

		#region AfterEventIndexes

		/// <summary>
        /// Returns the After events starting index in the boolean arrays owned by this object.
        /// </summary>
        protected int[] AfterEventIndexes {
			get {
				if (CalendarInfoEventManager.afterEventIndexes == null)
					CalendarInfoEventManager.afterEventIndexes = new int[] {
						(int) CalendarInfoEventIds.ActiveDayChanged,
						(int) CalendarInfoEventIds.AfterDisplayMonthPopup,
						(int) CalendarInfoEventIds.AfterMonthScroll,
						(int) CalendarInfoEventIds.AfterPerformAction,
						(int) CalendarInfoEventIds.AfterDateDatesScrolled,
						(int) CalendarInfoEventIds.AfterMonthScrollEffect,
						(int) CalendarInfoEventIds.AfterScrollClick,
						(int) CalendarInfoEventIds.AfterDrawBackgroundImage,
						(int) CalendarInfoEventIds.AfterDrawBackgroundTexture,
						(int) CalendarInfoEventIds.AfterDrawMonthInUnfocus,
						(int) CalendarInfoEventIds.AfterDrawMonthInUnfocusMulti,
						(int) CalendarInfoEventIds.AfterMonthViewLayoutManager,
						(int) CalendarInfoEventIds.AfterCalendarInfoLayoutManager,
						(int) CalendarInfoEventIds.AfterCalendarCreated,
						(int) CalendarInfoEventIds.ScrollAreaResized,
						(int) CalendarInfoEventIds.AfterArrowPaint,
						(int) CalendarInfoEventIds.AfterRenderEnd
					};

				return CalendarInfoEventManager.afterEventIndexes;
			}
		}
		#endregion //AfterEventIndexes

		#region BeforeEventIndexes

		/// <summary>
		/// Returns the Before events starting index in the boolean arrays owned by this object.
		/// </summary>
		protected int[] BeforeEventIndexes {
			get {
				if (CalendarInfoEventManager.beforeEventIndexes == null)
					CalendarInfoEventManager.beforeEventIndexes = new int[] {
						(int) CalendarInfoEventIds.BeforeActiveDayChanged,
						(int) CalendarInfoEventIds.BeforeDisplayMonthPopup,
						(int) CalendarInfoEventIds.BeforeMonthScroll,
						(int) CalendarInfoEventIds.BeforePerformAction,
						(int) CalendarInfoEventIds.BeforeDateDatesScrolled,
						(int) CalendarInfoEventIds.BeforeMonthScrollEffect,
						(int) CalendarInfoEventIds.BeforeScrollClick,
						(int) CalendarInfoEventIds.BeforeDrawBackgroundImage,
						(int) CalendarInfoEventIds.BeforeDrawBackgroundTexture,
						(int) CalendarInfoEventIds.BeforeDrawMonthInUnfocus,
						(int) CalendarInfoEventIds.BeforeDrawMonthInUnfocusMulti,
						(int) CalendarInfoEventIds.BeforeMonthViewLayoutManager,
						(int) CalendarInfoEventIds.BeforeCalendarInfoLayoutManager,
						(int) CalendarInfoEventIds.BeforeCalendarCreated,
						(int) CalendarInfoEventIds.DateMultiSelecting,
						(int) CalendarInfoEventIds.ScrollAreaResizing,
						(int) CalendarInfoEventIds.BeforeArrowPaint,
						(int) CalendarInfoEventIds.BeforeRenderEnd

					};

				return CalendarInfoEventManager.beforeEventIndexes;
			}
		}
		#endregion //BeforeEventIndexes

		
        /// <summary>
		/// Initializes a new instance of the EventManager class with the specified owning control.
		/// </summary>
		/// <param name="calendarInfo">The control that owns the eventmanager</param>
        internal CalendarInfoEventManager( MonoCalendarInfo calendarInfo ) : base( 53 ) {
			this.CalendarInfo = calendarInfo;
		}


		#region InProgress

		/// <summary>
		/// Returns or sets a value that determines whether the event with the specified ID on the <see cref="MonoCalendarInfo"/> control is currently raising.
		/// </summary>
        /// <param name="eventId">One of the values of the <see cref="CalendarInfoEventIds"/> enumeration.</param>
        public bool InProgress( CalendarInfoEventIds eventid ) {
			return base.InProgress( (int)eventid );
		}

		#endregion // InProgress

		#region IsEnabled

		/// <summary>
		/// Returns or sets a value that determines whether events of the specified identifier are enabled.
		/// </summary>
		/// <param name="eventid">One of the values of the <see cref="CalendarInfoEventIds"/> enumeration.</param>
        public bool IsEnabled( CalendarInfoEventIds eventid ) {
			return base.IsEnabled( (int)eventid );
		}


		/// <summary>
		/// Sets whether the events of the specified identifier are enabled.
		/// </summary>
		/// <param name="eventid">One of the values of the <see cref="CalendarInfoEventIds"/> enumeration.</param>
		public void SetEnabled( CalendarInfoEventIds eventid, bool enabled ) {
			base.SetEnabled( (int)eventid, enabled );
		}


		/// <summary>
		/// Returns or sets whether the events of this control are enabled.
		/// </summary>
		/// <param name="group">One of the values of the <see cref="CalendarInfoEventGroups"/> enumeration.</param>
		public bool IsEnabled( CalendarInfoEventGroups group ) {
			switch ( group ) {
				case CalendarInfoEventGroups.AllEvents:
					return this.AllEventsEnabled;
				case CalendarInfoEventGroups.BeforeEvents:
					return this.IsEnabled( this.BeforeEventIndexes );
				case CalendarInfoEventGroups.AfterEvents:
					return this.IsEnabled( this.AfterEventIndexes );
				}

			return false;
		}


		/// <summary>
		/// Sets or clears whether the events of this control are enabled.
		/// </summary>
		/// <param name="group">Indicates which event to enable.</param>
		/// <param name="enabled">Either true or false to indicate whether the events are enabled.</param>
		public void SetEnabled( CalendarInfoEventGroups group, bool enabled ) {
			switch ( group ) {
				case CalendarInfoEventGroups.AllEvents:
					this.AllEventsEnabled = enabled;
					break;
				case CalendarInfoEventGroups.BeforeEvents:
					this.SetEnabled( this.BeforeEventIndexes, enabled );
					break;
				case CalendarInfoEventGroups.AfterEvents:
					this.SetEnabled( this.AfterEventIndexes, enabled );
					break;
				}
        }
		#endregion // IsEnabled

        #region IncrementInProgress

        internal void IncrementInProgress( CalendarInfoEventIds eventid ) {
            base.IncrementInProgress( (int)eventid );
        }
        #endregion // IncrementInProgress

        #region DecrementInProgress

        internal void DecrementInProgress( CalendarInfoEventIds eventid ) {
            base.DecrementInProgress( (int)eventid );
        }
        #endregion // DecrementInProgress

        #region CanFireEvent

        /// <summary>
		/// Returns a value indicating whether the event with the specified ID on the associated <see cref="MonoCalendarInfo"/> can be fired.
		/// </summary>
        /// <param name="eventId">One of the values of the <see cref="CalendarInfoEventIds"/> enumeration.</param>
        public bool CanFireEvent( CalendarInfoEventIds eventid ) {
			// This event should always be fired even if nobody is hooked into it. Reason for this is
			// that if it is suspended and CalendarInfo changes then it won't get thrown during the intended period.
			// That would be bad as people would then be confused about why event is not thrown. They should
			// disable the event if they don't want it to be thrown.
			//
			if ( CalendarInfoEventIds.CalendarInfoChanged == eventid )
				return true; 
			
			return this.IsEnabled( eventid );
		}
		#endregion // CanFireEvent
	}
}
