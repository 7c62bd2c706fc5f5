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
	/// Event manager for the <see cref="MonoCalendarCombo"/>. 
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
	public class CalendarComboEventManager : EventManagerBase {

		private static int[] beforeEventIndexes;
		private static int[] afterEventIndexes;

		private MonoCalendarCombo calendarCombo;


        /// <summary>
		/// Returns the <see cref="MonoCalendarCombo"/> that owns this event manager.
		/// </summary>
        public MonoCalendarCombo CalendarCombo {
			get { return this.calendarCombo; }
			private set { this.calendarCombo = value; }
		}
        

		#region AfterEventIndexes

		/// <summary>
        /// Returns the After events starting index in the boolean arrays owned by this object.
        /// </summary>
        protected int[] AfterEventIndexes {
			get {
				if (CalendarComboEventManager.afterEventIndexes == null)
					CalendarComboEventManager.afterEventIndexes = new int[] {
						(int) CalendarComboEventIds.CalendarInfoChanged,
						(int) CalendarComboEventIds.AfterCalendarCreated,
                        (int) CalendarComboEventIds.AfterDisplayMonthPopup,
						(int) CalendarComboEventIds.DropDown,
						(int) CalendarComboEventIds.DropDownClosed,
						(int) CalendarComboEventIds.DateSelected,
						(int) CalendarComboEventIds.AfterPerformAction,
                        (int) CalendarComboEventIds.AfterExitEditMode,
                        (int) CalendarComboEventIds.ValueChanged,
					};

				return CalendarComboEventManager.afterEventIndexes;
			}
		}
		#endregion //AfterEventIndexes

		#region BeforeEventIndexes

		/// <summary>
		/// Returns the Before events starting index in the boolean arrays owned by this object.
		/// </summary>
		protected int[] BeforeEventIndexes {
			get {
				if (CalendarComboEventManager.beforeEventIndexes == null)
					CalendarComboEventManager.beforeEventIndexes = new int[] {
						(int) CalendarComboEventIds.ModeChanged,
						(int) CalendarComboEventIds.BeforeDisplayMonthPopup,
						(int) CalendarComboEventIds.DroppingDown, 
                        (int) CalendarComboEventIds.DroppingClosed, 
                        (int) CalendarComboEventIds.BeforeExitEditMode, 
                        (int) CalendarComboEventIds.BeforePerformAction, 

					};

				return CalendarComboEventManager.beforeEventIndexes;
			}
		}
		#endregion //BeforeEventIndexes

		
        /// <summary>
		/// Initializes a new instance of the EventManager class with the specified owning control.
		/// </summary>
		/// <param name="owningControl">The control that owns the eventmanager</param>
        public CalendarComboEventManager( MonoCalendarCombo owningControl ) : base( Enum.GetValues( typeof( CalendarComboEventIds ) ).Length ) {
			if (owningControl == null)
				throw new ArgumentNullException();

			this.CalendarCombo = owningControl;
		}


		#region InProgress

		/// <summary>
		/// Returns or sets a value that determines whether the event with the specified ID on the associated <see cref="MonoCalendarCombo"/> control is currently raising.
		/// </summary>
        /// <param name="eventId">One of the values of the <see cref="CalendarComboEventIds"/> enumeration.</param>
        public bool InProgress(CalendarComboEventIds eventid) {
			return base.InProgress( (int)eventid );
		}

		#endregion // InProgress

		#region IsEnabled

		/// <summary>
		/// Returns or sets a value that determines whether events of the specified identifier are enabled.
		/// </summary>
		/// <param name="eventid">One of the values of the <see cref="CalendarComboEventIds"/> enumeration.</param>
        public bool IsEnabled(CalendarComboEventIds eventid) {
			return base.IsEnabled( (int)eventid );
		}


		/// <summary>
		/// Sets whether the events of the specified identifier are enabled.
		/// </summary>
		/// <param name="eventid">One of the values of the <see cref="CalendarComboEventIds"/> enumeration.</param>
		public void SetEnabled(CalendarComboEventIds eventid, bool enabled) {
			base.SetEnabled( (int)eventid, enabled );
		}


		/// <summary>
		/// Returns or sets whether the events of this control are enabled.
		/// </summary>
		/// <param name="group">One of the values of the <see cref="CalendarComboEventGroups"/> enumeration.</param>
		public bool IsEnabled(CalendarComboEventGroups group) {
			switch (group) {
				case CalendarComboEventGroups.AllEvents:
					return this.AllEventsEnabled;
				case CalendarComboEventGroups.BeforeEvents:
					return this.IsEnabled(this.BeforeEventIndexes);
				case CalendarComboEventGroups.AfterEvents:
					return this.IsEnabled(this.AfterEventIndexes);
					}

			return false;
		}


		/// <summary>
		/// Sets or clears whether the events of this control are enabled.
		/// </summary>
		/// <param name="group">Indicates which event to enable.</param>
		/// <param name="enabled">Either true or false to indicate whether the events are enabled.</param>
		public void SetEnabled(CalendarComboEventGroups group, bool enabled) {
			switch (group) {
				case CalendarComboEventGroups.AllEvents:
					this.AllEventsEnabled = enabled;
					break;
				case CalendarComboEventGroups.BeforeEvents:
					this.SetEnabled(this.BeforeEventIndexes, enabled);
					break;
				case CalendarComboEventGroups.AfterEvents:
					this.SetEnabled(this.AfterEventIndexes, enabled);
					break;
				}
        }
		#endregion // IsEnabled

        #region IncrementInProgress

        internal void IncrementInProgress(CalendarComboEventIds eventid) {
            base.IncrementInProgress((int)eventid);
        }
        #endregion // IncrementInProgress

        #region DecrementInProgress

        internal void DecrementInProgress(CalendarComboEventIds eventid) {
            base.DecrementInProgress((int)eventid);
        }
        #endregion // DecrementInProgress

        #region CanFireEvent

        /// <summary>
		/// Returns a value indicating whether the event with the specified ID on the associated <see cref="MonoCalendarCombo"/> can be fired.
		/// </summary>
        /// <param name="eventId">One of the values of the <see cref="CalendarComboEventIds"/> enumeration.</param>
        public bool CanFireEvent(CalendarComboEventIds eventid) {
			return this.IsEnabled( eventid );
		}
		#endregion // CanFireEvent
	}
}
