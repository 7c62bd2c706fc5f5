using System;



using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.Mdi
{
    #region MonoTabbedMdiEventManager Class

    /// <summary>
    /// Provides settings that allow you to control whether events are fired and, if so, whether they are fired before or after the related action takes place.
    /// </summary>
    public class MonoTabbedMdiEventManager : EventManagerBase
    {
        #region Private Members

        private MonoTabbedMdiManager m_manager;

        private static int[] beforeEventIndexes;
        private static int[] afterEventIndexes;

        #endregion //Private Members

        #region Constructor

        /// <summary>
        /// Initializes a new <see cref="MonoTabbedMdiEventManager"/> instance.
        /// </summary>
        /// <param name="manager"></param>
        public MonoTabbedMdiEventManager(MonoTabbedMdiManager manager)
            : base(Enum.GetValues(typeof(MonoTabbedMdiEventIds)).Length)
        {
            if (manager == null)
                throw new ArgumentNullException();

            this.m_manager = manager;
        }

        #endregion //Constructor

        #region Private Properties

        private int[] AfterEventIndexes
        {
            get
            {
                // The static field is read once into a local so the null test and the return see
                // the same reference. If two threads race, each may build an identical array, and
                // either assignment leaves a complete array, because a reference write is atomic.
                int[] afterEventIndexes = MonoTabbedMdiEventManager.afterEventIndexes;

                if (afterEventIndexes == null)
                {
                    // These are event slot indexes grouped for the AfterEvents group. They are
                    // passed to the base class as raw integers, so they must stay in step with the
                    // MonoTabbedMdiEventIds values.
                    afterEventIndexes = new int[]
                {                                   
					7, 10, 12, 14, 16, 18, 20, 22
                };

                    MonoTabbedMdiEventManager.afterEventIndexes = afterEventIndexes;
                }

                return afterEventIndexes;
            }
        }

        private int[] BeforeEventIndexes
        {
            get
            {
                int[] beforeEventIndexes = MonoTabbedMdiEventManager.beforeEventIndexes;

                if (beforeEventIndexes == null)
                {
                    // Indexes for the BeforeEvents group, used the same way as the after list.
                    beforeEventIndexes = new int[]
                {
                    6, 8, 11, 13, 15, 17, 19, 21
                };

                    MonoTabbedMdiEventManager.beforeEventIndexes = beforeEventIndexes;
                }

                return beforeEventIndexes;
            }
        }
        #endregion //Private Properties

        #region InProgress
        /// <summary>
        /// Returns true if an event is currently in progress 
        /// </summary>
        /// <param name="eventid">Event id</param>
        public bool InProgress(MonoTabbedMdiEventIds eventid)
        {
            // True while the counter for this event is above zero, that is, between paired
            // increment and decrement calls.
            return base.InProgress((int)eventid);
        }
        #endregion //InProgress
        #region IsEnabled

        /// <summary>
        /// Indicates whether an event will be fired.
        /// </summary>
        /// <param name="eventid">Event id to check </param>
        /// <returns>True if the event will be fired otherwise false.</returns>
        public bool IsEnabled(MonoTabbedMdiEventIds eventid)
        {
            return base.IsEnabled((int)eventid);
        }

        #endregion  //IsEnabled

        #region SetEnabled

        /// <summary>
        /// Sets whether the event will be fired.
        /// </summary>
        /// <param name="eventid">Event Id</param>
        /// <param name="enabled">True to enable the event.</param>
        public void SetEnabled(MonoTabbedMdiEventIds eventid, bool enabled)
        {
            base.SetEnabled((int)eventid, enabled);
        }

        #endregion //SetEnabled

        #region IsEnabled

        /// <summary>
        /// Gets a value indicating whether the group of events will be fired. 
        /// </summary>
        /// <param name="group">Member of the <see cref="TabbedMdiEventGroups"/> enumeration that identifies the group.</param>
        /// <returns>True if the whole group of events are enabled</returns>
        public bool IsEnabled(TabbedMdiEventGroups group)
        {
            switch (group)
            {
                // AllEvents maps to the base's global switch. The other two groups test their
                // index lists, and the result is true only when every event in the list is
                // enabled.
                case TabbedMdiEventGroups.AllEvents:
                    return this.AllEventsEnabled;
                case TabbedMdiEventGroups.BeforeEvents:
                    return this.IsEnabled(this.BeforeEventIndexes);
                case TabbedMdiEventGroups.AfterEvents:
                    return this.IsEnabled(this.AfterEventIndexes);
            }

            // A group value outside the three handled cases reports false.
            return false;
        }

        #endregion //IsEnabled

        #region SetEnabled

        /// <summary>
        /// Sets whether a group of events will be fired. 
        /// </summary>
        /// <param name="group">Member of the <see cref="TabbedMdiEventGroups"/> enumeration that identifies the group.</param>
        /// <param name="enabled">True if the grouped events are enabled </param>
        public void SetEnabled(TabbedMdiEventGroups group, bool enabled)
        {
            // A group value outside the three handled cases is silently ignored.
            switch (group)
            {
                case TabbedMdiEventGroups.AllEvents:
                    this.AllEventsEnabled = enabled;
                    break;
                case TabbedMdiEventGroups.BeforeEvents:
                    // This affects only the listed before-event slots; the global AllEventsEnabled
                    // switch is left as it is.
                    this.SetEnabled(BeforeEventIndexes, enabled);
                    break;
                case TabbedMdiEventGroups.AfterEvents:
                    this.SetEnabled(AfterEventIndexes, enabled);
                    break;
            }
        }

        #endregion //SetEnabled

        #region Internal Methods

        #region IncrementInProgress

        // We need to prevent events from continuing to fire when the backend may be out of 
        // sync because of nested changes.
        //
        internal void IncrementInProgress(MonoTabbedMdiEventIds eventid)
        {
            // This is a per-event nesting counter. Every increment must be paired with a
            // DecrementInProgress, including on exception paths, or InProgress stays true for that
            // event.
            base.IncrementInProgress((int)eventid);
        }

        #endregion //IncrementInProgress

        #region DecrementInProgress

        // We need to prevent events from continuing to fire when the backend may be out of 
        // sync because of nested changes.
        //
        internal void DecrementInProgress(MonoTabbedMdiEventIds eventid)
        {
            base.DecrementInProgress((int)eventid);
        }

        #endregion //DecrementInProgress

        #region CanFireEvent

        internal bool CanFireEvent(MonoTabbedMdiEventIds eventid)
        {
            // Firing is decided only by the enabled state; the in-progress count is not consulted
            // here.
            return this.IsEnabled(eventid);
        }

        #endregion //CanFireEvent

        #endregion //Internal Methods
    }

    #endregion

    #region MonoMdiTabEventArgs Classes


    /// <summary>
    /// Provides data for events regarding actions performed on 
    /// an <see cref="MonoMdiTab"/>.
    /// </summary>
    /// <seealso cref="MonoTabbedMdiManager.RestoreTab"/>
    /// <seealso cref="MonoTabbedMdiEventManager.IsEnabled(TabbedMdiEventGroups)"/>
    public class MonoMdiTabEventArgs : EventArgs
	{ 
		#region Private members
		private MonoMdiTab m_tab;
		#endregion Private members

		/// <summary>
		/// Initializes a new <see cref="MonoMdiTabEventArgs"/> instance.
		/// </summary>
        /// <param name="tab">The <see cref="MonoMdiTab">tab</see> for which the event was generated.</param>
		public MonoMdiTabEventArgs(MonoMdiTab tab)
		{
			// A null tab is accepted and stored as is.
			this.m_tab = tab;
		}

		#region Public Properties


		/// <summary>
		/// Returns the <see cref="MonoMdiTab"/> associated with the event.(read-only)
		/// </summary>
		public MonoMdiTab Tab
		{
			get
			{
				return this.m_tab;
			}
		}

		#endregion //Public Properties	
	
		#region Internal Methods


		/// <summary>
		/// Lets an existing instance be pointed at another tab and reused instead of allocating new
		/// event data.
		/// </summary>
		internal void Initialize(MonoMdiTab tab)
		{
			this.m_tab = tab;
		}

		#endregion //Internal Methods
	}


	/// <summary>
	/// Provides data for a cancelable event regarding an action performed on
	/// a <see cref="MonoMdiTab"/>.
	/// </summary>
	/// <seealso cref="MonoMdiTabSettings.AllowDrag"/>
	/// <seealso cref="MonoTabGroup.AllowDrag"/>
	/// <seealso cref="MonoTabSettings.AllowClose"/>
	/// <seealso cref="MonoTabGroup.AllowClose"/>
	/// <seealso cref="MonoTabbedMdiManager.AllowTabClosing"/>
	/// <seealso cref="MonoTabbedMdiEventManager.IsEnabled(TabbedMdiEventGroups)"/>
	public class MonoCancelableMdiTabEventArgs : System.ComponentModel.CancelEventArgs
	{
		#region Private members

        private readonly MonoMdiTab m_tab;

		#endregion Private Members

		/// <summary>
		/// Initializes a new <see cref="MonoCancelableMdiTabEventArgs">MonoCancelableMdiTabEventArgs</see> instance.
		/// </summary>
		public MonoCancelableMdiTabEventArgs(MonoMdiTab tab)
		{
			// The tab is stored as given without a null check; handlers can set Cancel from the
			// base CancelEventArgs.
			this.m_tab = tab;
		}

		#region Public Properties
		
		/// <summary>
		/// Returns the <see cref="MonoMdiTab">tab</see> currently being closed. (read-only)
		/// </summary>
        public MonoMdiTab Tab
		{
			get
			{
                return this.m_tab;
			}
		}

		#endregion //Public Properties		
	}

	/// <summary>
	/// Provides data for the notification of an action performed
	/// on an <see cref="MonoMdiTab">tab</see> regarding restoring
	/// an <see cref="MonoForm"/>.
	/// </summary>
	/// <seealso cref="MonoTabbedMdiManager.RestoreTab"/>
	public class MonoRestoreTabEventArgs : MonoMdiTabEventArgs
	{
		#region Private members	

		/// <summary>
		/// Stays null until a handler assigns the form to restore.
		/// </summary>
		private MonoForm m_form;
		private readonly bool m_wasVisible;

		#endregion Private members

		/// <summary>
		/// Initializes a new <see cref="MonoRestoreTabEventArgs"/> instance.
		/// </summary>
        /// <param name="tab">The <see cref="MonoMdiTab">tab</see> on which the action is to be performed</param>
        /// <param name="wasVisible"> If true then the <see cref="MonoForm"/> instance that will be restored was last 
        /// visible when it was stored. </param>
		public MonoRestoreTabEventArgs(MonoMdiTab tab, bool wasVisible)
			: base(tab)
		{
			// Fixed at construction; handlers can read it but not change it.
			m_wasVisible = wasVisible;
		}

		#region Public Properties
		
		/// <summary>
		/// Returns or sets the form that will be restored on the tab.
		/// </summary>
		public MonoForm MonoForm
		{
			get { return m_form; }
			set { m_form = value; }
		}

		/// <summary>
		/// Returns a value indicating whether the <see cref="MonoForm"/> will be re-displayed. (read-only)
		/// </summary>
		public bool WasVisible
		{
			get { return m_wasVisible; }
		}

		#endregion Public Properties
	}

	/// <summary>
	/// Provides data for the notification of an action performed
	/// on a tab regarding dropping a dragged tab.
	/// </summary>
	public class MonoMdiTabDroppedEventArgs : MonoMdiTabEventArgs
	{
		/// <summary>
		/// Initializes a new <see cref="MonoMdiTabDroppedEventArgs"/> instance.
		/// </summary>
        /// <param name="tab">The <see cref="MonoMdiTab">tab</see> on which the action is to be performed</param>
		public MonoMdiTabDroppedEventArgs(MonoMdiTab tab)
			: base(tab)
		{
		}    
	}


	/// <summary>
	/// Provides data for the notification of an action performed
	/// on a tab regarding storing a hidden form.
	/// </summary>
	public class MonoStoreTabEventArgs : MonoMdiTabEventArgs
	{
		/// <summary>
		/// Initializes a new <see cref="MonoStoreTabEventArgs"/> instance.
		/// </summary>
		/// <param name="tab">The <see cref="MonoMdiTab">tab</see> on which the action is to be performed</param>
		public MonoStoreTabEventArgs(MonoMdiTab tab)
			: base(tab)
		{
		}
	}


	/// <summary>
	/// Provides data for the BeforeMdiTabClose cancelable event.
	/// </summary>
	/// <seealso cref="MonoMdiTabSettings.AllowClose"/>
	/// <seealso cref="MonoMdiTabSettings.AllowClose"/>
	/// <seealso cref="MonoTabSettings.AllowClose"/>
	/// <seealso cref="MonoTabGroup.AllowClose"/>
	/// <seealso cref="MonoTabbedMdiEventManager.IsEnabled(TabbedMdiEventGroups)"/>
	public class MonoMdiTabClosingEventArgs : MonoCancelableMdiTabEventArgs
	{
		#region Private / Internal members

		/// <summary>
		/// Readonly, so handlers can cancel the close but cannot alter the reason.
		/// </summary>
		private readonly MonoMdiTabCloseReason m_closeReason;

		#endregion Private / Internal members

		/// <summary>
		/// Initializes a new <see cref="MonoMdiTabClosingEventArgs">MonoMdiTabClosingEventArgs</see> instance.
		/// </summary>
        /// <param name="tab">The <see cref="MonoMdiTab">tab</see> on which the action is to be performed</param>
        /// <param name="closeReason">If the tab is about to be closed, this property indicates the MdiTabCloseReason.</param>
        public MonoMdiTabClosingEventArgs(MonoMdiTab tab, MonoMdiTabCloseReason closeReason)
            : base(tab)
		{
			this.m_closeReason = closeReason;
		}

		#region Public Properties

		/// <summary>
		/// Returns an enum value indicating the reason that the tab is being closed.
		/// </summary>
        public MonoMdiTabCloseReason CloseReason
		{
			get
			{
				return this.m_closeReason;
			}
		}

		#endregion //Public Properties

	}

	/// <summary>
	/// Provides data for the notification of an action performed
	/// on a tab regarding closing.
	/// </summary>
	/// <seealso cref="MonoTabbedMdiEventManager.IsEnabled(TabbedMdiEventGroups)"/>
	public class MonoMdiTabClosedEventArgs : MonoMdiTabEventArgs
	{
		#region Private members

        private readonly MonoMdiTabCloseReason m_closeReason;

		#endregion Private members

		/// <summary>
		/// Initializes a new <see cref="MonoMdiTabClosedEventArgs">MonoMdiTabClosedEventArgs</see> instance.
		/// </summary>
        /// <param name="tab">The <see cref="MonoMdiTab">tab</see> on which the action is to be performed</param>
        /// <param name="closeReason">If the tab is about to be closed, this property indicates the MdiTabCloseReason.</param>
        public MonoMdiTabClosedEventArgs(MonoMdiTab tab, MonoMdiTabCloseReason closeReason)
			: base(tab)
		{
			this.m_closeReason = closeReason;
		}

		#region Public Properties
		
		/// <summary>
		/// Returns a value indicating the reason why the form in the tab is being closed. (read-only)
		/// </summary>
        public MonoMdiTabCloseReason CloseReason
		{
			get
			{
				return this.m_closeReason;
			}
		}

		#endregion //Public Properties

	}

	#endregion //MonoMdiTabEventArgs Classes
} //namespace Allabex.Core.MonoControls.Mdi
