using System;

#if !MONO_STUB_CODE
#endif 

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	/// <summary>
	/// Event arguments for the <see cref="SyreTrathView.AfterActiveDayChanged"/> event.
	/// </summary>
	public class AfterActiveDayChangedEventArgs : EventArgs{
		/// <summary>
		/// Initializes a new <see cref="AfterActiveDayChangedEventArgs"/> with the day.
		/// </summary>
		/// <param name="newDay">The new active day.</param>
		public AfterActiveDayChangedEventArgs(Day newDay) {
			this.Day = newDay;
		}

		/// <summary>
		/// The new active day.
		/// </summary>
		public Day Day {
			get { return this.day; }
			private set { this.day = value; }
		}
		private Day day;
	}
}
