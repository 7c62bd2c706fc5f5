namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// ToolbarsEventManager class.
    /// </summary>
    public class ToolbarsEventManager : Shared.EventManagerBase
    {
        #region Private Vars

        /// <summary>
        /// Contains the indexes of all of the events which occur after another event.
        /// </summary>
        private static int[] afterEventIndexes;

        /// <summary>
        /// Contains the indexes of all of the events which occur before another event.
        /// </summary>
        private static int[] beforeEventIndexes;

        #endregion

        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="manager">ToolbarsManager instance</param>
        public ToolbarsEventManager(ToolbarsManager manager)
            : base(59)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The index list is built once and cached in a static field; concurrent first reads may
        /// each build an identical array, and either one is kept.
        /// </summary>
        private static int[] AfterEventIndexes
        {
            get
            {
                int[] inds = afterEventIndexes;

                if (inds == null)
                {
                    // Indexes are event ids as passed to the base class and must stay below the 59
                    // events given to the base constructor.
                    inds = new int[] {
						2, 3, 4, 7, 5, 6, 15, 25, 28, 31,
						33, 36, 40, 41, 49, 48, 46, 45, 56, 57
					};

                    afterEventIndexes = inds;
                }

                return inds;
            }
        }

        private static int[] BeforeEventIndexes
        {
            get
            {
                int[] inds = beforeEventIndexes;

                if (inds == null)
                {
                    // Any event id listed here and in the after list would be switched by both
                    // groups; the two lists as shown share no index.
                    inds = new int[] {
						8, 9, 10, 11, 12, 13, 14, 24, 27,
						29, 30, 32, 35, 42, 47, 44, 55, 58
					};

                    beforeEventIndexes = inds;
                }

                return inds;
            }
        }

        #endregion

        #region Methods

		internal bool CanFireEvent(ToolbarEventIds eventid)
		{
            return this.IsEnabled((int)eventid);
		}

		internal void DecrementInProgress(ToolbarEventIds eventid)
		{
			this.DecrementInProgress((int)eventid);
		}

		internal void IncrementInProgress(ToolbarEventIds eventid)
		{
			this.IncrementInProgress((int)eventid);
		}

		/// <summary>
		/// Indicates if the event handler for the specified event has already been fired and has not 
		/// returned.
		/// </summary>
		/// <param name="eventid">Member of ToolbarEventIds that identifies the event to check.</param>
		/// <returns>True if the event is currently in the process of being fired, otherwise false.</returns>
		/// <remarks>
		/// <p class="body">This method is useful when determining if execution of code is coming from an event handler for a particular event.</p>
		/// </remarks>
		public bool InProgress(ToolbarEventIds eventid)
		{
			return base.InProgress((int)eventid);
		}

		/// <summary>
		/// Determines whether the group of firing both the Before and After events will actually fire.
		/// </summary>
		/// <param name="group">Member of <see cref="EventGroups"/> enumeration representing the group of events to check.</param>
		/// <returns>True if the event will be fired, otherwise false.</returns>
		/// <seealso cref="EventGroups"/>
		/// <seealso cref="SetEnabled(EventGroups, bool)"/>
		public bool IsEnabled(EventGroups group)
		{
			// An unknown group value reports false rather than throwing.
			switch (group)
			{
				case EventGroups.AllEvents:
                    return base.AllEventsEnabled;
				case EventGroups.BeforeEvents:
                    // Group state is answered by the base class for all indexes in the before list
                    // together.
                    return base.IsEnabled(BeforeEventIndexes);
				case EventGroups.AfterEvents:
					return base.IsEnabled(AfterEventIndexes);
			}

            return false;
		}

		/// <summary>
		/// Determines whether the corresponding event will be fired.
		/// </summary>
		/// <param name="eventid">Member of ToolbarEventIds that identifies event.</param>
		/// <returns>True if the event will be fired, otherwise false.</returns>
		public bool IsEnabled(ToolbarEventIds eventid)
		{
			return base.IsEnabled((int)eventid);
		}

		/// <summary>
		/// Determines whether the group of firing both the Before and After events will actually fire.
		/// </summary>
		/// <param name="group">Member of <see cref="EventGroups"/> enumeration representing group of events to check.</param>
		/// <param name="enabled">Indicates if the event(s) should be enabled or disabled.</param>
		/// <seealso cref="EventGroups"/>
		/// <seealso cref="IsEnabled(EventGroups)"/>
        public void SetEnabled(EventGroups group, bool enabled)
        {
            // An unknown group value is ignored and changes nothing.
            switch (group)
            {
                case EventGroups.AllEvents:
                    // AllEvents sets the base-wide switch rather than each index, so it is
                    // independent of the before and after group settings.
                    base.AllEventsEnabled = enabled;
                    break;
                case EventGroups.BeforeEvents:
                    base.SetEnabled(BeforeEventIndexes, enabled);
                    break;
                case EventGroups.AfterEvents:
                    base.SetEnabled(AfterEventIndexes, enabled);
                    break;
            }
        }

        /// <summary>
        /// Determines whether the corresponding event will be fired.
        /// </summary>
        /// <param name="eventid">Member of ToolbarEventIds that identifies event.</param>
        /// <param name="enabled">Indicates if the event should be enabled or disabled.</param>
        public void SetEnabled(ToolbarEventIds eventid, bool enabled)
        {
            base.SetEnabled((int)eventid, enabled);
        }

        #endregion
    }
}
