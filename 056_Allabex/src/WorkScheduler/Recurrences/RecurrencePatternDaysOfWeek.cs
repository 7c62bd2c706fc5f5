/*
 * Bit flags for the seven days with Sunday at bit 0, so 1 << (int)DayOfWeek gives each day, plus
 * weekend, weekday and all-day masks.
 */
using System;

namespace Allabex.WorkScheduler.Recurrences
{
	/// <summary>
	///     Summary description for DaysOfWeek.
	/// </summary>
	[Flags]
	public enum RecurrencePatternDaysOfWeek
	{
		None = 0,
		Sunday = 0x01,
		Monday = 0x02,
		Tuesday = 0x04,
		Wednesday = 0x08,
		Thursday = 0x10,
		Friday = 0x20,
		Saturday = 0x40,
		AllWeekendDays = Sunday | Saturday,
		AllWeekdays = Monday | Tuesday | Wednesday | Thursday | Friday,
		All = Sunday | Monday | Tuesday | Wednesday | Thursday | Friday | Saturday
	}
}
