using System.ComponentModel;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	/// <summary>
	/// Event arguments for the <see cref="SyreTrathView.BeforeActiveDayChanged"/> event.
	/// </summary>
	public class BeforeActiveDayChangedEventArgs : CancelEventArgs{
		/// <summary>
		/// Initializes a new <see cref="BeforeActiveDayChangedEventArgs"/> with the day.
		/// </summary>
		/// <param name="newDay">The new active day.</param>
		public BeforeActiveDayChangedEventArgs(Day newDay) {
			this.Day = newDay;
		}

		/// <summary>
		/// The new active day.
		/// </summary>
		public Day Day {
			get { return this.day; }
			// The day is fixed at construction; handlers may cancel the change but cannot
			// substitute another day.
			private set { this.day = value; }
		}
		private Day day;
	}
}
