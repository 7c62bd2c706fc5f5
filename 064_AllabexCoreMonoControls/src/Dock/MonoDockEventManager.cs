/*
 * Wraps the shared event manager base with typed access by DockManagerEventIds, one slot for each
 * defined id. Besides per-event enable flags and in-progress counters, it offers three groups: all
 * events, the before events and the after events. The two partial groups are fixed index lists
 * built lazily and shared by every instance.
 */
using System;

namespace Allabex.Core.MonoControls.Dock
{
	#region MonoDockEventManager
	public class MonoDockEventManager : Shared.EventManagerBase
	{
		#region Construction

		/// <summary>
		/// The manager is required; null throws ArgumentNullException.
		/// </summary>
		public MonoDockEventManager(MonoDockManager manager) : base( Enum.GetValues(typeof(DockManagerEventIds)).Length )
		{
			if( manager == null ) throw new ArgumentNullException();
			this.manager = manager;
		}
		
		#endregion Construction

		#region State Members

		private MonoDockManager manager;

		#endregion State Members

		#region Public Properties

		public MonoDockManager DockManager
		{
			get { return this.manager; }
		}

		#endregion Public Properties

		#region Predefined Sets

		/// <summary>
		/// Static, so the index lists are built once and shared across all managers.
		/// </summary>
		private static int[] beforeEventIndexes = null;
		private static int[] afterEventIndexes = null;

		protected int[] AfterEventIndexes
		{
			get 
			{
				if( afterEventIndexes == null )
				{
					// These ids make up the AfterEvents group used by IsEnabled and SetEnabled.
					afterEventIndexes = new int[] 
											{
												(int)DockManagerEventIds.PropChanged,
												(int)DockManagerEventIds.PaneCloseButtonClicked,
												(int)DockManagerEventIds.PaneCloseButtonClicking,
												(int)DockManagerEventIds.DockingDragEnded,
												(int)DockManagerEventIds.ClosingDragEnded
											};
				} 
				return afterEventIndexes;
			}
		}

		protected int[] BeforeEventIndexes
		{
			get
			{
				if( beforeEventIndexes == null ) 
				{
					beforeEventIndexes = new int[] 
											{
												(int)DockManagerEventIds.PaneCustomized,
												(int)DockManagerEventIds.PaneRemoving,
												(int)DockManagerEventIds.PaneRemoved,
												(int)DockManagerEventIds.DockingDragFloat,
												(int)DockManagerEventIds.DockingDragMove,
												(int)DockManagerEventIds.DockingDragHit
											};
				}
				return beforeEventIndexes;
			}
		}

		#endregion Predefined Sets

		#region Public Methods

		public bool InProgress(DockManagerEventIds eventid)
		{
			return base.InProgress((int)eventid);
		}

		public bool IsEnabled(DockManagerEventIds eventid)
		{
			return base.IsEnabled((int)eventid);
		}

		public void SetEnabled(DockManagerEventIds eventid, bool enabled)
		{
			base.SetEnabled((int)eventid, enabled);
		}

		/// <summary>
		/// AllEvents maps to the base's global flag. The two partial groups report on their index
		/// lists, and an unknown group reports false.
		/// </summary>
		public bool IsEnabled(DockManagerEventGroups group)
		{
			switch( group )
			{
				case DockManagerEventGroups.AllEvents:
					return this.AllEventsEnabled;

				case DockManagerEventGroups.BeforeEvents:
					return IsEnabled(BeforeEventIndexes);

				case DockManagerEventGroups.AfterEvents:
					return IsEnabled(AfterEventIndexes);
			}

			return false;
		}

		/// <summary>
		/// An unrecognized group value is silently ignored.
		/// </summary>
		public void SetEnabled(DockManagerEventGroups group, bool enabled)
		{
			switch( group )
			{
				case DockManagerEventGroups.AllEvents:
					this.AllEventsEnabled = enabled;
					break;

				case DockManagerEventGroups.BeforeEvents:
					SetEnabled(BeforeEventIndexes, enabled);
					break;

				case DockManagerEventGroups.AfterEvents:
					SetEnabled(AfterEventIndexes, enabled);
					break;
			}
		}

		#endregion Public Methods

		#region Internal Methods

		internal void IncrementInProgress(DockManagerEventIds eventid)
		{
			base.IncrementInProgress((int)eventid);
		}

		internal void DecrementInProgress(DockManagerEventIds eventid)
		{
			base.DecrementInProgress((int)eventid);
		}
		
		/// <summary>
		/// Checks only the enable flag; whether the same event is already in progress is not
		/// considered.
		/// </summary>
		internal bool CanFireEvent( DockManagerEventIds eventid )
		{
			return IsEnabled( eventid );
		}
		#endregion Internal Methods
	}
	#endregion MonoDockEventManager
}
