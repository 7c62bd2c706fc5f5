using System;

namespace Allabex.WorkScheduler.Recurrences
{
	/// <summary>
	///     Representation of recurrence pattern details.
	/// </summary>
	[Serializable]
	public class EventRecurrence
	{
		/// <summary>
		///     The duration between the start and the end of recurrence pattern.
		/// </summary>
		public TimeSpan OccurrenceDuration { get; set; }
		
		/// <summary>
		///     The start time of the occurrence..
		/// </summary>
		public DateTime OccurrenceStartTime { get; set; }

		/// <summary>
		///     Day of month in Monthly and Yearly events.
		/// </summary>
		public int PatternDayOfMonth { get; set; }

		/// <summary>
		///     Day of week in Weekly events.
		/// </summary>
		public RecurrencePatternDaysOfWeek PatternDaysOfWeek { get; set; }

		/// <summary>
		///     Repeat event every interval from Daily, Weekly, Monthly, Yearly frequency.
		/// </summary>
		public RecurrencePatternFrequency PatternFrequency { get; set; }

		/// <summary>
		///     Repeats every interval.
		/// </summary>
		public int PatternInterval { get; set; }

		/// <summary>
		///     Month of year in Yearly events.
		/// </summary>
		public int PatternMonthOfYear { get; set; }

		/// <summary>
		///     Occurrence of day in a month. Like as (First/Second/Third/Fourth/Last) day of month.
		/// </summary>
		public RecurrencePatternOccurrenceOfDayInMonth PatternOccurrenceOfDayInMonth { get; set; }

		/// <summary>
		///     Type of repeat pattern. Explicit means this info is from iCal format file, Calculated means the pattern is calculated.
		/// </summary>
		public RecurrencePatternType PatternType { get; set; }

		/// <summary>
		///     End date of repeat pattern. When expire LimitByDate.
		/// </summary>
		public DateTime RangeEndDate { get; set; }

		/// <summary>
		///     Range limit of repeat pattern. When never expire NoLimit.
		/// </summary>
		public RecurrenceRangeLimit RangeLimit { get; set; }

		/// <summary>
		///     Maximum quantity of repetition when expire LimitByNumberOfOccurrences.
		/// </summary>
		public int RangeMaxOccurrences { get; set; }

		/// <summary>
		///     Start date of repeat pattern.
		/// </summary>
		public DateTime RangeStartDate { get; set; }
	}
}
