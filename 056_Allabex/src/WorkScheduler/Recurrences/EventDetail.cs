/*
 * Stores one appointment with an optional recurrence pattern and finds the nearest occurrence of
 * that pattern relative to a reference time. GetNearestEvent picks a walking start and hands off
 * by PatternFrequency to a daily, weekly or month-by-month walker. The start is RangeStartDate for
 * count-limited patterns and otherwise a point that GetFirstOccurrenceDateForDateRange backs off
 * from the reference date. Each walker steps through candidate dates, drops those off the interval
 * grid or outside the range, counts the rest against RangeMaxOccurrences, and asks GetOccurrence
 * to build a result, passing over any candidate a variance replaces. The static helpers translate
 * between day flags and DayOfWeek and locate the n-th weekday of a month.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Allabex.WorkScheduler.Recurrences
{
	/// <summary>
	///     Representation of some appointment details.
	/// </summary>
	[Serializable]
	public class EventDetail
	{
		/// <summary>
		///     Set or get the time the appointment item starts.
		/// </summary>
		public DateTime StartDateTime { get; set; }

		/// <summary>
		/// Key used by GetVariance: a variance replaces the generated occurrence whose computed
		/// start equals this value exactly.
		/// </summary>
		public DateTime OriginalStartDateTime { get; set; }

		/// <summary>
		///     Set or get the time the appointment item ends.
		/// </summary>
		public DateTime EndDateTime { get; set; }

		/// <summary>
		///     Color.
		/// </summary>
		public string Color { get; set; }
		
		/// <summary>
		///     Метка удаления.
		/// </summary>
		public bool IsRemoved { get; set; }

		/// <summary>
		///     Recurrence info.
		/// </summary>
		public EventRecurrence Recurrence { get; set; }

		/// <summary>
		/// Leaves dates at DateTime.MinValue and Recurrence null; the recurrence methods other than
		/// GetExactOccurrenceStartDateTime read Recurrence without a null check.
		/// </summary>
		public EventDetail() { }

		/// <summary>
		/// Copies the start into OriginalStartDateTime, so an occurrence built by GetOccurrence
		/// carries the key a later variance can match.
		/// </summary>
		public EventDetail(DateTime startDateTime, DateTime endDateTime)
		{
			StartDateTime = startDateTime;
			OriginalStartDateTime = startDateTime;
			EndDateTime = endDateTime;
		}
		
		/// <summary>
		///     Load class from Json.
		/// </summary>
		/// <param name="json">Json string.</param>
		/// <returns>Class object.</returns>
		public static EventDetail LoadFromJson(string json)
		{
			return JsonConvert.DeserializeObject<EventDetail>(json);
		}

		/// <summary>
		///     Save class to Json.
		/// </summary>
		/// <returns>Json string.</returns>
		public string SaveToJson()
		{
			return JsonConvert.SerializeObject(this, Formatting.Indented);
		}

		/// <summary>
		/// Returns true when currentDate falls inside the event, both ends included. Otherwise it
		/// only ever lowers elapsedTime, to the wait until a future start, so a caller that seeds
		/// it with a large value and checks several events ends with the soonest wait. For example,
		/// start 10:00, now 09:15 and elapsedTime 1h leave elapsedTime at 45 min.
		/// </summary>
		public bool CheckOccurrence1(DateTime currentDate, ref TimeSpan elapsedTime)
		{
			// Если текущее время + дата начала и конца события
			if (currentDate >= this.StartDateTime && currentDate <= this.EndDateTime)
			{
				return true;
			}

			if (currentDate < this.StartDateTime)
			{
				TimeSpan dist = this.StartDateTime - currentDate;
				if (dist < elapsedTime)
				{
					elapsedTime = dist;
				}
			}

			return false;
		}

		/// <summary>
		/// Unlike CheckOccurrence1, the end is excluded. On a hit, currentDate moves to
		/// EndDateTime, so the next check begins where this event stops.
		/// </summary>
		public bool CheckOccurrence2(ref DateTime currentDate)
		{
			// Если текущее время + дата начала и конца события
			if (currentDate >= this.StartDateTime && currentDate < this.EndDateTime)
			{
				currentDate = this.EndDateTime;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Chooses where a walker starts, so it need not replay the pattern from its first day.
		/// daysDif is truncated to whole days, and under 7 the pattern start is returned. Daily
		/// patterns back off max(interval, 7) days and weekly ones 7 × interval days, each capped
		/// at daysDif; other frequencies back off a year. For example, daily with interval 3 and
		/// rangeStart 19 days after RangeStartDate backs off min(7, 19) = 7 days. The result need
		/// not lie on the interval grid; the walkers realign it.
		/// </summary>
		internal DateTime GetFirstOccurrenceDateForDateRange(DateTime rangeStart)
		{
			var start = this.Recurrence.RangeStartDate;
			// How many days has elapsed?
			int daysDif = (int) rangeStart.Subtract(start).TotalDays;

			// This method returns known occurrence date of current event.
			if (daysDif < 7)
			{
				return start;
			}

			var interval = this.Recurrence.PatternInterval;
			DateTime firstPossibleDate;
			switch (this.Recurrence.PatternFrequency)
			{
				case RecurrencePatternFrequency.Daily:
					int countBack = Math.Min(Math.Max(interval, 7), daysDif);
					firstPossibleDate = rangeStart.AddDays(countBack * -1);
					break;
				case RecurrencePatternFrequency.Weekly:
					int countBackInDays = Math.Min(7 * interval, daysDif);
					firstPossibleDate = rangeStart.AddDays(countBackInDays * -1);
					break;

				default:
					firstPossibleDate = rangeStart.AddYears(-1);
					break;
			}

			// Only the one-year back-off can land before RangeStartDate, since the other two are
			// capped at daysDif whole days.
			if (firstPossibleDate < start)
			{
				firstPossibleDate = start;
			}

			return firstPossibleDate;
		}

		/// <summary>
		/// Keeps the date and takes hour and minute from OccurrenceStartTime, dropping seconds: a
		/// start time of 09:30:45 gives 09:30:00 on that date.
		/// </summary>
		internal DateTime GetExactOccurrenceStartDateTime(DateTime occurrenceDate)
		{
			if (this.Recurrence == null)
			{
				return occurrenceDate;
			}

			return new DateTime(
				occurrenceDate.Year,
				occurrenceDate.Month,
				occurrenceDate.Day,
				this.Recurrence.OccurrenceStartTime.Hour,
				this.Recurrence.OccurrenceStartTime.Minute,
				0);
		}

		/// <summary>
		/// DayOfWeek counts Sunday as 0 through Saturday as 6, and the flag enum puts Sunday at bit
		/// 0, so 1 shifted by that number is the matching flag: Monday (1) becomes 0x02.
		/// </summary>
		internal static RecurrencePatternDaysOfWeek GetRecurrencePatternDaysOfWeekFromDayOfWeek(
			DayOfWeek dayOfWeek) => (RecurrencePatternDaysOfWeek) (1 << (int) dayOfWeek);

		/// <summary>
		/// Lists seven single-day flags in week order from start, doubling each time and wrapping
		/// from Saturday (0x40) to Sunday (0x01). start must be a single day, since a combined
		/// value would never reach Saturday to wrap.
		/// </summary>
		private static List<RecurrencePatternDaysOfWeek> GetRecurrencePatternDaysOfWeek(
			RecurrencePatternDaysOfWeek start)
		{
			var recurrencePatternDaysOfWeek = new List<RecurrencePatternDaysOfWeek>(7);
			var nextStartDayOfWeek = start;
			for (int i = 0; i < 7; i++)
			{
				recurrencePatternDaysOfWeek.Add(nextStartDayOfWeek);
				nextStartDayOfWeek = nextStartDayOfWeek == RecurrencePatternDaysOfWeek.Saturday
					? RecurrencePatternDaysOfWeek.Sunday
					: (RecurrencePatternDaysOfWeek) ((int) nextStartDayOfWeek * 2);
			}

			return recurrencePatternDaysOfWeek;
		}

		internal bool ShouldSkipOccurrence(DateTime occurrenceDate)
		{
			return this.ShouldSkipOccurrence(occurrenceDate, out var _);
		}

		/// <summary>
		/// Tells whether a date falls off the interval grid measured from RangeStartDate. Monthly
		/// and yearly patterns never skip here because their walker applies the interval itself,
		/// and an interval of 1 never skips.
		/// </summary>
		internal bool ShouldSkipOccurrence(DateTime occurrenceDate, out DateTime occurrenceStartDate)
		{
			occurrenceDate = occurrenceDate.Date;
			occurrenceStartDate = occurrenceDate;
			switch (this.Recurrence.PatternFrequency)
			{
				case RecurrencePatternFrequency.Monthly:
				case RecurrencePatternFrequency.Yearly:
					return false;
			}

			var intervalNumber = this.Recurrence.PatternInterval;
			if (intervalNumber == 1)
			{
				return false;
			}

			var startDate = this.Recurrence.RangeStartDate;
			var d1 = startDate.Date;
			var skip = false;
			switch (this.Recurrence.PatternFrequency)
			{
				case RecurrencePatternFrequency.Daily:
					occurrenceStartDate = occurrenceDate;
					occurrenceStartDate = occurrenceStartDate.Date.Add(this.Recurrence.OccurrenceStartTime.TimeOfDay);
					// Whole days since the start day, modulo the interval: with interval 3, a
					// candidate 7 days after the start gives 1 and is skipped, while one 6 days
					// after gives 0 and is kept.
					skip = (int) occurrenceStartDate.Subtract(d1).TotalDays % intervalNumber != 0;
					break;

				case RecurrencePatternFrequency.Weekly:
					// To be sure that we start from the right day of the week
					while (d1.DayOfWeek != DayOfWeek.Monday)
					{
						// Moving back to the Monday of the start week lines the week count up with
						// the Monday-based weeks the weekly walker passes in.
						d1 = d1.AddDays(-1);
					}

					// Whole weeks between that Monday and the candidate, modulo the interval: with
					// interval 2, a week 14 days later is kept and one 7 days later is skipped.
					skip = occurrenceStartDate.Subtract(d1).Days / 7 % intervalNumber != 0;
					break;

				default:
					// Reached only for a frequency outside the four values.
					throw new ArgumentOutOfRangeException();
			}

			return skip;
		}

		/// <summary>
		/// Matches by exact equality, seconds and ticks included, against the start GetOccurrence
		/// builds.
		/// </summary>
		private EventDetail GetVariance(List<EventDetail> variances, DateTime dateTime)
		{
			return variances.FirstOrDefault(detail => detail.OriginalStartDateTime == dateTime);
		}

		/// <summary>
		/// Rebuilds the start as the candidate date plus the full time of day of
		/// OccurrenceStartTime, and returns null when a variance replaces it, so the walker keeps
		/// looking. Otherwise it returns a new occurrence, without Recurrence, if it starts after
		/// relDate or is still running at relDate. For example, start 09:00 with duration 1h is
		/// returned for relDate 09:30 (end 10:00) but not for 10:30.
		/// </summary>
		private EventDetail GetOccurrence(List<EventDetail> variances, DateTime occurrenceStartDate, DateTime relDate)
		{
			occurrenceStartDate = occurrenceStartDate.Date.Add(this.Recurrence.OccurrenceStartTime.TimeOfDay);
			var variance = this.GetVariance(variances, occurrenceStartDate);
			if (variance != null)
			{
				return null;
			}

			var occurrenceEndDate = occurrenceStartDate.Add(this.Recurrence.OccurrenceDuration);
			if (occurrenceStartDate > relDate)
			{
				return new EventDetail(startDateTime: occurrenceStartDate, endDateTime: occurrenceEndDate);
			}

			if (relDate <= occurrenceEndDate)
			{
				return new EventDetail(occurrenceStartDate, occurrenceEndDate);
			}

			return null;
		}

		/// <summary>
		/// Returns null when relDate's day is past a date-limited range, when the frequency is
		/// unknown, or when the walker reaches its limit without a match.
		/// </summary>
		public EventDetail GetNearestEvent(List<EventDetail> variances, DateTime relDate)
		{
			// If the selected day is beyond the recurrence range,
			// then just return. No calculation is necessary.
			if (this.Recurrence.RangeLimit == RecurrenceRangeLimit.LimitByDate
			    && relDate.Date > this.Recurrence.RangeEndDate.Date)
			{
				return null;
			}

			// A count limit needs every occurrence counted from the first, so such patterns walk
			// from RangeStartDate. Other limits skip ahead to a point backed off from relDate at
			// the occurrence start time.
			var rangeStart = this.Recurrence.RangeLimit == RecurrenceRangeLimit.LimitByNumberOfOccurrences
				? this.Recurrence.RangeStartDate.Date
				: this.GetFirstOccurrenceDateForDateRange(this.GetExactOccurrenceStartDateTime(relDate.Date));

			switch (this.Recurrence.PatternFrequency)
			{
				case RecurrencePatternFrequency.Daily:
					return this.GetNearestDailyEvent(variances, rangeStart, relDate);

				case RecurrencePatternFrequency.Weekly:
					return this.GetNearestWeeklyEvent(variances, rangeStart, relDate);

				case RecurrencePatternFrequency.Monthly:
				case RecurrencePatternFrequency.Yearly:
					return this.GetNearestMonthlyYearlyEvent(variances, rangeStart, relDate);

				default:
					return null;
			}
		}

		/// <summary>
		/// Walks day by day from rangeStart, moved up to RangeStartDate if earlier, until the range
		/// end, or DateTime.MaxValue with no limit.
		/// </summary>
		private EventDetail GetNearestDailyEvent(List<EventDetail> variances, DateTime rangeStart, DateTime relDate)
		{
			EventDetail result = null;
			int daysToAdd = 1;
			var dt = new TimeSpan(daysToAdd, 0, 0, 0);
			if (rangeStart < this.Recurrence.RangeStartDate)
			{
				rangeStart = this.Recurrence.RangeStartDate;
			}

			int countOccurrences = 0;
			var ultimateDate = this.Recurrence.RangeLimit == RecurrenceRangeLimit.NoLimit
				? DateTime.MaxValue
				: this.Recurrence.RangeEndDate;

			for (var dt1 = rangeStart; dt1 <= ultimateDate; dt1 += dt)
			{
				// RecurrencePatternDaysOfWeek (1, 2, 4, 8, 16, 32, 64), it is power of two
				if (this.Recurrence.PatternDaysOfWeek == RecurrencePatternDaysOfWeek.AllWeekdays
				    && (dt1.DayOfWeek == DayOfWeek.Saturday || dt1.DayOfWeek == DayOfWeek.Sunday))
				{
					// Weekend days are dropped before counting, so under AllWeekdays they do not
					// use up RangeMaxOccurrences.
					continue;
				}

				var skip = this.ShouldSkipOccurrence(dt1, out var occurrenceStartDate);
				if (skip)
				{
					continue;
				}

				// Counted even when GetOccurrence then returns null, so past and replaced
				// occurrences still consume the count.
				countOccurrences++;

				result = this.GetOccurrence(variances, dt1, relDate);
				if (result != null)
				{
					break;
				}

				if (this.Recurrence.RangeLimit == RecurrenceRangeLimit.LimitByNumberOfOccurrences
				    && countOccurrences >= this.Recurrence.RangeMaxOccurrences)
				{
					break;
				}

				// After the first on-grid day, an every-day pattern with an interval above 1 steps
				// by the interval, so later candidates stay on the grid: interval 3 visits day D,
				// then D+3, then D+6. Other masks keep the one-day step.
				if (daysToAdd == 1
				    && this.Recurrence.PatternInterval > 1
				    && this.Recurrence.PatternDaysOfWeek == RecurrencePatternDaysOfWeek.All)
				{
					daysToAdd = this.Recurrence.PatternInterval;
					dt = new TimeSpan(daysToAdd, 0, 0, 0);
				}
			}

			return result;
		}

		/// <summary>
		/// Walks whole weeks from the Monday on or before rangeStart, checking each day of the week
		/// against the pattern mask.
		/// </summary>
		private EventDetail GetNearestWeeklyEvent(List<EventDetail> variances, DateTime rangeStart, DateTime relDate)
		{
			EventDetail result = null;
			int weekToAdd = 1;
			var dt = new TimeSpan(weekToAdd * 7, 0, 0, 0);
			DayOfWeek startDayOfWeek = DayOfWeek.Monday;
			var start = GetRecurrencePatternDaysOfWeekFromDayOfWeek(startDayOfWeek);
			var startLoop = rangeStart;
			while (startLoop.DayOfWeek != startDayOfWeek)
			{
				startLoop = startLoop.AddDays(-1);
			}

			int countOccurrences = 0;
			DateTime ultimateDate = this.Recurrence.RangeLimit == RecurrenceRangeLimit.NoLimit
				? DateTime.MaxValue
				: this.Recurrence.RangeEndDate;
			for (var weekStart = startLoop; weekStart <= ultimateDate; weekStart += dt)
			{
				// A week off the interval grid is passed over, and since the step has not widened
				// yet, the next week is tried.
				var shouldSkip = this.ShouldSkipOccurrence(weekStart);
				if (shouldSkip)
				{
					continue;
				}

				DateTime current;
				int i = 0;
				bool uBreak = false;
				// The list runs Monday to Sunday, and weekStart is a Monday, so the i-th item
				// pairs with weekStart plus i days.
				foreach (var item in GetRecurrencePatternDaysOfWeek(start))
				{
					current = i == 0 ? weekStart : weekStart.AddDays(i);
					if (current > ultimateDate)
					{
						uBreak = true;
						break;
					}

					i++;
					// A day belongs to the pattern when its single bit is set in
					// PatternDaysOfWeek; days before RangeStartDate are skipped uncounted.
					bool masked =
						(this.Recurrence.PatternDaysOfWeek & item) == item; // Corresponding day of week is correct.
					if (!masked || current.Date < this.Recurrence.RangeStartDate.Date)
					{
						continue;
					}

					if (this.Recurrence.RangeLimit == RecurrenceRangeLimit.LimitByNumberOfOccurrences
					    && countOccurrences >= this.Recurrence.RangeMaxOccurrences)
					{
						uBreak = true;
						break;
					}

					countOccurrences++;
					result = this.GetOccurrence(variances, current, relDate);
					if (result != null)
					{
						uBreak = true;
						break;
					}
				}

				// The count is checked before each counted day and again after the whole week.
				if (uBreak
				    || (this.Recurrence.RangeLimit == RecurrenceRangeLimit.LimitByNumberOfOccurrences
				        && countOccurrences >= this.Recurrence.RangeMaxOccurrences))
				{
					break;
				}

				// Stepping widens to the interval only after the first week that passed
				// ShouldSkipOccurrence, so interval 2 then visits every other Monday.
				if (weekToAdd == 1 && this.Recurrence.PatternInterval > 1)
				{
					weekToAdd = this.Recurrence.PatternInterval;
					dt = new TimeSpan(weekToAdd * 7, 0, 0, 0);
				}
			}

			return result;
		}

		/// <summary>
		/// Walks one month at a time from rangeStart; AddMonths keeps the time of day, which the
		/// explicit dates below reuse.
		/// </summary>
		private EventDetail GetNearestMonthlyYearlyEvent(List<EventDetail> variances, DateTime rangeStart, DateTime relDate)
		{
			EventDetail result = null;
			var isYearly = this.Recurrence.PatternFrequency == RecurrencePatternFrequency.Yearly;
			// Year × 12 + month gives a running month number, so a key difference counts months. A
			// start in November and a current month of February the next year give 12 + 2 − 11 =
			// 3, which is kept for interval 3.
			int rangeStartKey = this.Recurrence.RangeStartDate.Year * 12
			                    + this.Recurrence.RangeStartDate.Month;
			// A month of year of 0 or less is treated as January.
			int monthOfYear = Math.Max(this.Recurrence.PatternMonthOfYear, 1);
			int countOccurrences = 0;
			DateTime ultimateDate = this.Recurrence.RangeLimit == RecurrenceRangeLimit.NoLimit
				? DateTime.MaxValue
				: this.Recurrence.RangeEndDate;

			for (var month = rangeStart; month <= ultimateDate; month = month.AddMonths(1))
			{
				if (isYearly) // Yep, it is Yearly view.
				{
					// Yearly patterns ignore PatternInterval and keep only the configured month,
					// so each year yields one candidate.
					if (monthOfYear != month.Month)
					{
						continue;
					}
				}
				else
				{
					int subtract = month.Year * 12 + month.Month - rangeStartKey;
					if (this.Recurrence.PatternInterval != 1 && subtract % this.Recurrence.PatternInterval != 0)
					{
						continue;
					}
				}

				// PatternDayOfMonth is clamped into 1..days in this month: 31 in a 30-day month
				// gives 30, and 0 gives 1.
				var countDaysInCurrentMonth = Math.Max(
						Math.Min(this.Recurrence.PatternDayOfMonth, GetTotalNumberOfDaysInMonth(month)),
						1);
				// Calculated patterns pick a weekday by its order in the month; explicit ones use
				// the clamped day at the hour and minute carried by month.
				var date = this.Recurrence.PatternType == RecurrencePatternType.Calculated
					? GetDateByDayOfWeekAndOccurrenceOfDayInMonth(
						initialDate: month,
						daysOfWeek: this.Recurrence.PatternDaysOfWeek,
						occurrence: this.Recurrence.PatternOccurrenceOfDayInMonth)
					: isYearly
					  ? new DateTime(
						  month.Year,
						  monthOfYear,
						  countDaysInCurrentMonth,
						  month.Hour,
						  month.Minute,
						  0)
					  : new DateTime(
						  month.Year,
						  month.Month,
						  countDaysInCurrentMonth,
						  month.Hour,
						  month.Minute,
						  0);

				// Candidates come in month order, so the first one past the end date ends the
				// walk.
				if (date.Date > ultimateDate.Date)
				{
					break;
				}

				// A candidate earlier than the pattern start, possible in the first months walked,
				// is not counted.
				if (date.Date < this.Recurrence.RangeStartDate.Date)
				{
					continue;
				}

				countOccurrences++;
				result = this.GetOccurrence(variances, date, relDate);
				if (result != null
				    || (this.Recurrence.RangeLimit == RecurrenceRangeLimit.LimitByNumberOfOccurrences
				        && countOccurrences >= this.Recurrence.RangeMaxOccurrences))
				{
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Uses the Gregorian calendar, so February has 29 days in leap years.
		/// </summary>
		internal static int GetTotalNumberOfDaysInMonth(DateTime date)
		{
			return new System.Globalization.GregorianCalendar().GetDaysInMonth(date.Year, date.Month);
		}

		/// <summary>
		/// Returns the matching date at midnight, or initialDate unchanged when nothing matches.
		/// </summary>
		internal static DateTime GetDateByDayOfWeekAndOccurrenceOfDayInMonth(
			DateTime initialDate,
			RecurrencePatternDaysOfWeek daysOfWeek,
			RecurrencePatternOccurrenceOfDayInMonth occurrence)
		{
			int countDaysInCurrentMonth = GetTotalNumberOfDaysInMonth(initialDate);
			var result = new DateTime(initialDate.Year, initialDate.Month, 1);
			if (occurrence != RecurrencePatternOccurrenceOfDayInMonth.Last)
			{
				if (daysOfWeek != RecurrencePatternDaysOfWeek.All
				    && daysOfWeek != RecurrencePatternDaysOfWeek.None
				    && daysOfWeek != RecurrencePatternDaysOfWeek.AllWeekdays
				    && daysOfWeek != RecurrencePatternDaysOfWeek.AllWeekendDays)
				{
					// Scans from the 1st for the mapped weekday whose order equals the one asked:
					// in a month starting on a Wednesday, the second Friday is the 10th. Combined
					// masks outside the four named sets map to Sunday.
					var dayOfWeek = GetDayOfWeekFromRecurrencePatternDaysOfWeek(daysOfWeek);
					for (int iDay = 1; iDay <= countDaysInCurrentMonth; iDay++)
					{
						// (0, System.DayOfWeek.Sunday), (1, System.DayOfWeek.Monday), ... (6, System.DayOfWeek.Saturday)
						if (result.DayOfWeek == dayOfWeek && GetOccurrenceOfDayInMonth(result) == occurrence)
						{
							return result;
						}

						result = result.AddDays(1);
					}
				}
				else if (daysOfWeek == RecurrencePatternDaysOfWeek.None || daysOfWeek == RecurrencePatternDaysOfWeek.All)
				{
					// It should correspond to the any of DayOfWeek (0, System.DayOfWeek.Sunday), ... (6, System.DayOfWeek.Saturday)
					int countDaysCalculated = 1;
					// None and All mean any day, so the n-th occurrence is calendar day n; an
					// order outside Second to Fourth gives the 1st.
					switch (occurrence)
					{
						case RecurrencePatternOccurrenceOfDayInMonth.Second:
							countDaysCalculated = 2;
							break;
						case RecurrencePatternOccurrenceOfDayInMonth.Third:
							countDaysCalculated = 3;
							break;
						case RecurrencePatternOccurrenceOfDayInMonth.Fourth:
							countDaysCalculated = 4;
							break;
					}

					return new DateTime(initialDate.Year, initialDate.Month, countDaysCalculated);
				}
				else if (daysOfWeek == RecurrencePatternDaysOfWeek.AllWeekdays
				         || daysOfWeek == RecurrencePatternDaysOfWeek.AllWeekendDays)
				{
					// Counts matching days from the 1st and returns when the count reaches the
					// order's number (First = 1 … Fourth = 4): in a month starting on a Saturday,
					// the second weekday is Tuesday the 4th.
					int countDays = 0;
					for (var i = 1; i <= countDaysInCurrentMonth; i++)
					{
						bool masked = false;

						masked = daysOfWeek == RecurrencePatternDaysOfWeek.AllWeekdays &&
						         (result.DayOfWeek == DayOfWeek.Sunday || result.DayOfWeek == DayOfWeek.Saturday);

						if (!(masked
						    || (daysOfWeek == (RecurrencePatternDaysOfWeek.AllWeekendDays) &&
						        (result.DayOfWeek != DayOfWeek.Saturday
						         && result.DayOfWeek != DayOfWeek.Sunday))))
						{
							countDays++;

						}

						if (countDays == (int) occurrence)
						{
							return result;
						}

						result = result.AddDays(1);
					}
				}
			}
			else // Last
			{
				if (daysOfWeek != RecurrencePatternDaysOfWeek.AllWeekdays
				    && daysOfWeek != RecurrencePatternDaysOfWeek.AllWeekendDays
				    && daysOfWeek != RecurrencePatternDaysOfWeek.All)
				{
					// Scans back from the last day for the mapped weekday; None and combined masks
					// map to Sunday, giving the last Sunday.
					for (int i = countDaysInCurrentMonth; i >= 1; i--)
					{
						result = new DateTime(initialDate.Year, initialDate.Month, i);
						var dayOfWeek = GetDayOfWeekFromRecurrencePatternDaysOfWeek(daysOfWeek);
						if (result.DayOfWeek == dayOfWeek)
						{
							return result;
						}
					}
				}
				else if (daysOfWeek == RecurrencePatternDaysOfWeek.AllWeekdays || daysOfWeek == RecurrencePatternDaysOfWeek.AllWeekendDays)
				{
					// Scans back from the last day for the latest weekend day or weekday, as the
					// mask asks.
					for (var i = countDaysInCurrentMonth; i >= 1; i--)
					{
						result = new DateTime(initialDate.Year, initialDate.Month, i);
						if (daysOfWeek == RecurrencePatternDaysOfWeek.AllWeekendDays)
						{
							if (result.DayOfWeek == DayOfWeek.Saturday || result.DayOfWeek == DayOfWeek.Sunday)
							{
								return result;
							}

							continue;
						}

						if (result.DayOfWeek != DayOfWeek.Saturday && result.DayOfWeek != DayOfWeek.Sunday)
						{
							return result;
						}
					}
				}
				else if (daysOfWeek == RecurrencePatternDaysOfWeek.All)
				{
					// Last with All is the last calendar day.
					return new DateTime(initialDate.Year, initialDate.Month, countDaysInCurrentMonth);
				}
			}

			// Reached when no day matched, for example order None with a single weekday; the time
			// of initialDate is kept.
			return initialDate;
		}

		internal static DayOfWeek GetDayOfWeekFromRecurrencePatternDaysOfWeek(
			RecurrencePatternDaysOfWeek daysOfWeek)
		{
			switch (daysOfWeek)
			{
				case RecurrencePatternDaysOfWeek.Monday:
					return DayOfWeek.Monday;
				case RecurrencePatternDaysOfWeek.Tuesday:
					return DayOfWeek.Tuesday;
				case RecurrencePatternDaysOfWeek.Wednesday:
					return DayOfWeek.Wednesday;
				case RecurrencePatternDaysOfWeek.Thursday:
					return DayOfWeek.Thursday;
				case RecurrencePatternDaysOfWeek.Friday:
					return DayOfWeek.Friday;
				case RecurrencePatternDaysOfWeek.Saturday:
					return DayOfWeek.Saturday;
				case RecurrencePatternDaysOfWeek.Sunday:
					return DayOfWeek.Sunday;
				// None and any combination of days fall to Sunday.
				default:
					return DayOfWeek.Sunday;
			}
		}

		/// <summary>
		/// Finds the first day of the month with the same weekday as date, then compares date with
		/// that day plus 0, 7, 14 and 21. A fifth occurrence is reported as Last, while a fourth is
		/// Fourth even if no fifth follows. In a month starting on a Wednesday, Friday the 24th is
		/// Fourth and Friday the 31st is Last.
		/// </summary>
		internal static RecurrencePatternOccurrenceOfDayInMonth GetOccurrenceOfDayInMonth(DateTime date)
		{
			var fDOM = new DateTime(date.Year, date.Month, 1, 0, 0, 0);
			for (var i = 1; i <= 7; i++)
			{
				if (fDOM.DayOfWeek == date.DayOfWeek)
				{
					break;
				}

				fDOM = fDOM.AddDays(1);
			}

			if (fDOM.Date == date.Date)
			{
				return RecurrencePatternOccurrenceOfDayInMonth.First;
			}

			var candidate = fDOM.Date.AddDays(7);
			if (candidate.Month != date.Month)
			{
				return RecurrencePatternOccurrenceOfDayInMonth.Last;
			}

			if (candidate == date.Date)
			{
				return RecurrencePatternOccurrenceOfDayInMonth.Second;
			}

			candidate = fDOM.Date.AddDays(14);
			if (candidate.Month != date.Month)
			{
				return RecurrencePatternOccurrenceOfDayInMonth.Last;
			}

			if (candidate == date.Date)
			{
				return RecurrencePatternOccurrenceOfDayInMonth.Third;
			}

			candidate = fDOM.Date.AddDays(21);
			if (candidate.Month == date.Month && candidate == date.Date)
			{
				return RecurrencePatternOccurrenceOfDayInMonth.Fourth;
			}

			return RecurrencePatternOccurrenceOfDayInMonth.Last;
		}
	}
}
