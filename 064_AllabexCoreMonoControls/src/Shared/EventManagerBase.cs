using System;

namespace Allabex.Core.MonoControls.Shared
{
	/// <summary>
	/// Keeps, for each event id of a control, whether the event is enabled and how many times it
	/// is in progress (raised and not yet finished).
	/// </summary>
	public abstract class EventManagerBase
	{
		private readonly bool[] disabled;
		private readonly int[] inProgress;
		private bool allEventsEnabled = true;

		protected EventManagerBase(int eventCount)
		{
			this.disabled = new bool[eventCount];
			this.inProgress = new int[eventCount];
		}

		/// <summary>
		/// False turns all events off, whatever their own setting.
		/// </summary>
		public bool AllEventsEnabled
		{
			get { return this.allEventsEnabled; }
			set { this.allEventsEnabled = value; }
		}

		/// <summary>
		/// True when the event is enabled (and all events are).
		/// </summary>
		protected bool IsEnabled(int eventId)
		{
			return this.allEventsEnabled && !this.disabled[eventId];
		}

		/// <summary>
		/// True when all the events of the group are enabled.
		/// </summary>
		protected bool IsEnabled(int[] eventIds)
		{
			if (!this.allEventsEnabled)
				return false;

			foreach (int eventId in eventIds)
			{
				if (this.disabled[eventId])
					return false;
			}

			return true;
		}

		protected void SetEnabled(int eventId, bool enabled)
		{
			this.disabled[eventId] = !enabled;
		}

		protected void SetEnabled(int[] eventIds, bool enabled)
		{
			foreach (int eventId in eventIds)
				this.disabled[eventId] = !enabled;
		}

		/// <summary>
		/// True while the event is being raised.
		/// </summary>
		protected bool InProgress(int eventId)
		{
			return this.inProgress[eventId] > 0;
		}

		protected void IncrementInProgress(int eventId)
		{
			this.inProgress[eventId]++;
		}

		protected void DecrementInProgress(int eventId)
		{
			if (this.inProgress[eventId] > 0)
				this.inProgress[eventId]--;
		}
	}
}
