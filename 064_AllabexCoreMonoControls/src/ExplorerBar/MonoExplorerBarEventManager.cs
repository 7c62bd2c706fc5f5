/*
 * Gives the explorer bar typed access to the shared event-manager base, which works on integer
 * slots, by casting each MonoExplorerBarEventIds value to its number. Ids also fall into two fixed
 * lists, before and after, so callers can enable or disable a whole list at once, or every event
 * through AllEventsEnabled. Only the ids written into these lists belong to a group: GroupClick is
 * a before id while ItemClick is an after id, whatever the names suggest. The explorer bar
 * brackets the raising of an event with IncrementInProgress and DecrementInProgress, and
 * InProgress reports that state.
 */
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.ExplorerBar
{
	/// <summary>
	/// Event Manager class that enables/disables events
	/// </summary>
	public class MonoExplorerBarEventManager : EventManagerBase
	{
		/// <summary>
		/// Static, so one copy of each list serves every manager; each stays null until its
		/// property below first builds it.
		/// </summary>
		private static int[] beforeEventIndexes = null;
		private static int[] afterEventIndexes = null;

		private MonoExplorerBar explorerBar;

		/// <summary>
		/// Initializes a new MonoExplorerBarEventManager instance
		/// </summary>
		public MonoExplorerBarEventManager(MonoExplorerBar explorerBar) :
			base(50)
		{
			this.explorerBar = explorerBar;
		}

		/// <summary>
		/// Returns the MonoExplorerBarEventManager's associated MonoExplorerBar instance.
		/// </summary>
		internal MonoExplorerBar ExplorerBar
		{
			get
			{
				return this.explorerBar;
			}
		}

		private int[] AfterEventIndexes
		{
			get
			{
				// Built on first read and reused after that, so the same array backs every later
				// group call.
				if (afterEventIndexes == null)
				{
					// Twenty after ids; a new id joins the AfterEvents switch only if it is added
					// here.
					afterEventIndexes = new int[]{
                                                     (int)MonoExplorerBarEventIds.GroupAdded,
                                                     (int)MonoExplorerBarEventIds.GroupCollapsed,
                                                     (int)MonoExplorerBarEventIds.GroupEnteredEditMode,
                                                     (int)MonoExplorerBarEventIds.GroupExitedEditMode,
                                                     (int)MonoExplorerBarEventIds.GroupExpanded,
                                                     (int)MonoExplorerBarEventIds.ItemChecked,
                                                     (int)MonoExplorerBarEventIds.ItemAdded,
                                                     (int)MonoExplorerBarEventIds.ItemCheckStateChanged,
                                                     (int)MonoExplorerBarEventIds.ItemClick,
                                                     (int)MonoExplorerBarEventIds.ItemDoubleClick,
                                                     (int)MonoExplorerBarEventIds.ItemEnteredEditMode,
                                                     (int)MonoExplorerBarEventIds.ItemExitedEditMode,
                                                     (int)MonoExplorerBarEventIds.ItemRemoved,
                                                     (int)MonoExplorerBarEventIds.ActiveGroupChanged,
                                                     (int)MonoExplorerBarEventIds.NavigationPaneCollapsed,
                                                     (int)MonoExplorerBarEventIds.NavigationPaneExpanded,
                                                     (int)MonoExplorerBarEventIds.NavigationPaneFlyoutClosed,
                                                     (int)MonoExplorerBarEventIds.NavigationPaneFlyoutDisplayed,
                                                     (int)MonoExplorerBarEventIds.NavigationPaneFlyoutResized,
                                                     (int)MonoExplorerBarEventIds.OpenInNewWindow
                                                 };
				}
				return afterEventIndexes;
			}
		}

		private int[] BeforeEventIndexes
		{
			get
			{
				// Same lazy pattern as the after list, holding twenty-three ids.
				if (beforeEventIndexes == null)
				{
					beforeEventIndexes = new int[]{
                                                      (int)MonoExplorerBarEventIds.GroupAdding,
                                                      (int)MonoExplorerBarEventIds.GroupClick,
                                                      (int)MonoExplorerBarEventIds.GroupCollapsing,
                                                      (int)MonoExplorerBarEventIds.GroupDragging,
                                                      (int)MonoExplorerBarEventIds.GroupDragOver,
                                                      (int)MonoExplorerBarEventIds.GroupDropped,
                                                      (int)MonoExplorerBarEventIds.GroupEnteringEditMode,
                                                      (int)MonoExplorerBarEventIds.GroupExitingEditMode,
                                                      (int)MonoExplorerBarEventIds.GroupExpanding,
                                                      (int)MonoExplorerBarEventIds.GroupRemoving,
                                                      (int)MonoExplorerBarEventIds.ItemAdding,
                                                      (int)MonoExplorerBarEventIds.ItemCheckStateChanging,
                                                      (int)MonoExplorerBarEventIds.ItemRemoving,
                                                      (int)MonoExplorerBarEventIds.ItemDragging,
                                                      (int)MonoExplorerBarEventIds.ItemDragOver,
                                                      (int)MonoExplorerBarEventIds.ItemDropped,
                                                      (int)MonoExplorerBarEventIds.ItemEnteringEditMode,
                                                      (int)MonoExplorerBarEventIds.ItemExitingEditMode,
                                                      (int)MonoExplorerBarEventIds.NavigationContextMenuInitializing,
                                                      (int)MonoExplorerBarEventIds.NavigationOptionsDialogDisplaying,
                                                      (int)MonoExplorerBarEventIds.NavigationPaneCollapsing,
                                                      (int)MonoExplorerBarEventIds.NavigationPaneExpanding,
                                                      (int)MonoExplorerBarEventIds.NavigationPaneFlyoutDisplaying
                                                  };
				}
				return beforeEventIndexes;
			}
		}

		/// <summary>
		/// Returns true if the corresponding event is currently being fired.
		/// </summary>
		/// <param name="eventid">Event Id</param>
		public bool InProgress(MonoExplorerBarEventIds eventid)
		{
			// The enum's numeric value is the slot the base tracks, so renumbering an id moves it
			// to a different slot.
			return base.InProgress((int)eventid);
		}

		/// <summary>
		/// Returns true if the event is enabled, false otherwise.
		/// </summary>
		/// <param name="eventid">Event Id</param>
		public bool IsEnabled(MonoExplorerBarEventIds eventid)
		{
			return base.IsEnabled((int)eventid);
		}

		/// <summary>
		/// Enables or disables an event.
		/// </summary>
		/// <param name="eventid">Event Id</param>
		/// <param name="enabled">Enables/Disables the event</param>
		public void SetEnabled(MonoExplorerBarEventIds eventid, bool enabled)
		{
			base.SetEnabled((int)eventid, enabled);
		}

		/// <summary>
		/// Returns true if the events have been enabled, false otherwise.
		/// </summary>
		/// <param name="group">Event Group</param>
		public bool IsEnabled(MonoExplorerBarEventGroups group)
		{
			// AllEvents reads the base's single AllEventsEnabled flag rather than the two lists,
			// and any other group value falls through to false.
			switch (group)
			{
				case MonoExplorerBarEventGroups.AllEvents:
					return this.AllEventsEnabled;
				case MonoExplorerBarEventGroups.BeforeEvents:
					// The answer for a whole list comes from the base's array overload, which
					// receives the ids in the order listed above.
					return this.IsEnabled(this.BeforeEventIndexes);
				case MonoExplorerBarEventGroups.AfterEvents:
					return this.IsEnabled(this.AfterEventIndexes);
			}
			return false;
		}

		/// <summary>
		/// Enables or disables an event.
		/// </summary>
		/// <param name="group">Event Group</param>
		/// <param name="enabled">Enables/Disables the event</param>
		public void SetEnabled(MonoExplorerBarEventGroups group, bool enabled)
		{
			// A group value outside the three cases is ignored, leaving every flag as it was.
			switch (group)
			{
				case MonoExplorerBarEventGroups.AllEvents:
					// Goes through the base's AllEventsEnabled property, not through the before
					// and after lists.
					this.AllEventsEnabled = enabled;
					break;
				case MonoExplorerBarEventGroups.BeforeEvents:
					this.SetEnabled(this.BeforeEventIndexes, enabled);
					break;
				case MonoExplorerBarEventGroups.AfterEvents:
					this.SetEnabled(this.AfterEventIndexes, enabled);
					break;
			}
		}

		/// <summary>
		/// Determines if the event can be fired...
		/// </summary>
		internal bool CanFireEvent(MonoExplorerBarEventIds eventid)
		{
			// Only the enabled flag is checked; whether the event is already being raised is not,
			// so a caller that must avoid re-entry also checks InProgress.
			return this.IsEnabled(eventid);
		}

		/// <summary>
		/// Removes the "on firing" lock for theg event.
		/// </summary>
		/// <param name="eventid">Event Id</param>
		internal void DecrementInProgress(MonoExplorerBarEventIds eventid)
		{
			// Meant to follow a matching IncrementInProgress for the same id once the event has
			// been raised.
			base.DecrementInProgress((int)eventid);
		}

		/// <summary>
		/// Applies an "on firing" lock for the specified event
		/// </summary>
		/// <param name="eventid">Event Id</param>
		internal void IncrementInProgress(MonoExplorerBarEventIds eventid)
		{
			// Called before raising the event so that InProgress reports it while handlers run.
			base.IncrementInProgress((int)eventid);
		}
	}
}
