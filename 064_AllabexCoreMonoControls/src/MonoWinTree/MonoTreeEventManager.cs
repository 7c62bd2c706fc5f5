using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoWinTree
{
	/// <summary>
	/// Implements IEventManager for the MonoTree class.
	/// </summary>
	public class MonoTreeEventManager : EventManagerBase
	{
		MonoTree tree;
		/// <summary>
		/// Static, so every MonoTreeEventManager shares the same two index arrays; each is built
		/// once, on first use.
		/// </summary>
		private static int[] beforeEventIndexes;
		private static int[] afterEventIndexes;

		/// <summary>
		/// Initializes a new instance of the MonoTreeEventManager class.
		/// </summary>
		public MonoTreeEventManager(MonoTree tree) : base(56) { this.tree = tree; }

		/// <summary>
		/// Returns the control whose events are being managed.
		/// </summary>
		internal MonoTree Tree { get { return tree; } }

		/// <summary>
		/// Event ids switched together by EventGroups.AfterEvents. This array and the before-event
		/// array both hold 13 ids.
		/// </summary>
		private int[] AfterEventIndexes
		{
			get
			{
				if (afterEventIndexes == null)
					afterEventIndexes = new int[] { 3, 2, 4, 20, 19, 21, 6, 7, 8, 26, 27, 35, 37 };

				return afterEventIndexes;
			}

		}
		private int[] BeforeEventIndexes
		{
			get
			{
				if (beforeEventIndexes == null)
					beforeEventIndexes = new int[] { 9, 10, 11, 23, 22, 24, 13, 14, 15, 28, 29, 34, 36 };

				return beforeEventIndexes;
			}
		}

		/// <summary>
		/// Indicates whether the event is in the middle of firing. Will return
		/// true if any code that is directly or indirectly executed by the part
		/// of the code that fires the event, checks whether a specific event is
		/// in progress.
		/// </summary>
		/// <param name="eventid">The TreeEventIds constant corresponding to the event.</param>
		/// <returns><B>true</B> if the event is in progress; otherwise, <B>false</B>.</returns>
		public bool InProgress(TreeEventIds eventid)
		{
			// The TreeEventIds value is cast to the same integer ids that the group index arrays
			// hold.
			return InProgress((int)eventid);
		}

		/// <summary>
		/// Indicates whether a specific event is enabled.
		/// </summary>
		/// <param name="eventid">A TreeEventIds value corresponding to the event whose state should be checked.</param>
		/// <returns><B>true</B> if the event is enabled; otherwise, <B>false</B>.</returns>
		public bool IsEnabled(TreeEventIds eventid)
		{
			return IsEnabled((int)eventid);
		}

		/// <summary>
		/// Enables or disables a specific event.
		/// </summary>
		/// <param name="eventid">A TreeEventIds value corresponding to the event whose state should be set.</param>
		/// <param name="enabled"><B>true</B> to enable the event; otherwise, <B>false</B>.</param>
		public void SetEnabled(TreeEventIds eventid, bool enabled)
		{
			SetEnabled((int)eventid, enabled);
		}

		/// <summary>
		/// AllEvents reads the base flag. A group value other than the three handled here returns
		/// false.
		/// </summary>
		public bool IsEnabled(EventGroups group)
		{
			switch (group)
			{
				case EventGroups.AllEvents:
					return AllEventsEnabled;
				case EventGroups.BeforeEvents:
					return IsEnabled(BeforeEventIndexes);
				case EventGroups.AfterEvents:
					return IsEnabled(AfterEventIndexes);
			}

			return false;
		}
		/// <summary>
		/// A group value not handled here leaves every event unchanged.
		/// </summary>
		public void SetEnabled(EventGroups group, bool enabled)
		{
			switch (group)
			{
				case EventGroups.AllEvents:
					AllEventsEnabled = enabled;
					break;
				case EventGroups.BeforeEvents:
					SetEnabled(BeforeEventIndexes, enabled);
					break;
				case EventGroups.AfterEvents:
					SetEnabled(AfterEventIndexes, enabled);
					break;
			}
		}

		internal void IncrementInProgress(TreeEventIds eventid)
		{
			base.IncrementInProgress((int)eventid);
		}
		internal void DecrementInProgress(TreeEventIds eventid)
		{
			base.DecrementInProgress((int)eventid);
		}
		/// <summary>
		/// Looks only at the enabled state. Whether the event is already in progress is not checked
		/// here.
		/// </summary>
		internal bool CanFireEvent(TreeEventIds eventid)
		{
			return IsEnabled(eventid);
		}
	}
}
