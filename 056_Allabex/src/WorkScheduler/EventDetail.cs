/*
 * Holds one event's interval and, for a recurring event, finds the nearest occurrence still
 * running at or starting after a reference time. GetNearestEvent picks where the scan starts from
 * the range limit, then dispatches on the pattern frequency to a daily, weekly or monthly/yearly
 * loop. Each loop filters candidate dates through ShouldSkipOccurrence or month arithmetic and
 * hands them to GetOccurrence. GetOccurrence drops slots replaced by a variance and slots that
 * ended before the reference time. Static helpers map day flags and locate the nth or last
 * matching day of a month, and events round-trip through JSON with Newtonsoft.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Allabex.WorkScheduler
{
	/// <summary>
	/// Представляет класс данные о событии
	/// </summary>
	[Serializable]
	public class EventDetail
	{
		#region Конструкторы

		/// <summary>
		/// Инициализирует новый экземпляр класса
		/// </summary>
		public EventDetail()
		{

		}

		/// <summary>
		/// Инициализирует новый экземпляр класса
		/// </summary>
		/// <param name="startDateTime">Дата и время начала события</param>
		/// <param name="endDateTime">Дата и время окончания события</param>
		public EventDetail(DateTime startDateTime, DateTime endDateTime)
		{
			StartDateTime = startDateTime;
			// GetVariance matches variances by this value, so it keeps identifying the scheduled
			// slot even if StartDateTime is later changed.
			OriginalStartDateTime = startDateTime;
			EndDateTime = endDateTime;
		}
		#endregion

		#region Свойства

		/// <summary>
		/// Дата и время начала события
		/// </summary>
		public DateTime StartDateTime { get; set; }

		/// <summary>	
		/// Исходная дата и время начала события
		/// </summary>
		public DateTime OriginalStartDateTime { get; set; }

		/// <summary>
		/// Дата и время окончания события
		/// </summary>
		public DateTime EndDateTime { get; set; }

		/// <summary>
		/// Цвет отображения
		/// </summary>
		public string Color { get; set; }

		/// <summary>
		/// Признак удаления
		/// </summary>
		public bool IsRemoved { get; set; }

		/// <summary>
		/// Информация о периодичности события
		/// </summary>
		public EventRecurrence Recurrence { get; set; }

		/// <summary>
		/// Загрузка сведений из JSON-строки
		/// </summary>
		/// <param name="json"></param>
		public static EventDetail LoadFromJson(string json)
		{
			return JsonConvert.DeserializeObject<EventDetail>(json);
		}

		/// <summary>
		/// Сохранение в JSON-строку
		/// </summary>
		/// <returns></returns>
		public string SaveToJson()
		{
			return JsonConvert.SerializeObject(this, Formatting.Indented);
		}

		#endregion

		#region Проверка вхождения

		/// <summary>
		/// Проверка вхождения даты в установленный интервал
		/// </summary>
		public bool CheckOccurrence1(DateTime currentDate, ref TimeSpan elapsedTime)
		{
			// Both ends are inclusive here: a date equal to StartDateTime or EndDateTime counts as
			// inside.
			if ((currentDate >= StartDateTime) && (currentDate <= EndDateTime))
				return true;

			if (currentDate < StartDateTime)
			{
				// elapsedTime works as a running minimum: with 10 minutes passed in and a start 4
				// minutes ahead it becomes 4 minutes, while past events leave it untouched.
				var fact = StartDateTime - currentDate;

				if (fact < elapsedTime)
					elapsedTime = fact;
			}

			return false;
		}

		/// <summary>
		/// Проверка вхождения даты в установленный интервал
		/// </summary>
		public bool CheckOccurrence2(ref DateTime currentDate)
		{
			// Unlike CheckOccurrence1, the end is exclusive, so a date equal to EndDateTime is
			// outside.
			if ((currentDate < StartDateTime) || (currentDate >= EndDateTime))
				return false;

			// On a hit the ref argument is moved to the end of this interval.
			currentDate = EndDateTime;
			return true;
		}

		#endregion

		#region Повторение

		/// <summary>
		/// Chooses where a scan starts so that an occurrence that began before rangeStart and may
		/// still be running is reached, without walking from the recurrence start. Within a week of
		/// the start it returns the start. Daily steps back at least 7 days or the interval, weekly
		/// steps back interval weeks, and other frequencies step back one year, all clamped to the
		/// recurrence start.
		/// </summary>
		internal DateTime GetFirstOccurrenceDateForDateRange(DateTime rangeStart)
		{
			DateTime initialDate = Recurrence.RangeStartDate;
			// Whole days, truncated toward zero; a rangeStart before the recurrence start gives a
			// negative value and returns the start.
			var horizont = (int)rangeStart.Subtract(initialDate).TotalDays;

			if (horizont < 7)
				return initialDate;
			else
			{
				var interval = Recurrence.PatternInterval;
				DateTime date;

				switch (Recurrence.PatternFrequency)
				{
					case RecurrencePatternFrequency.Daily:
						// Daily, interval 3, rangeStart 40 days after the start: min(max(3, 7),
						// 40) = 7, so the scan starts 7 days earlier.
						var dayOffset = Math.Min(Math.Max(interval, 7), horizont);
						date = rangeStart.AddDays(dayOffset * -1);
						break;

					case RecurrencePatternFrequency.Weekly:
						// Weekly, interval 2: min(14, horizont) days back, covering the previous
						// kept week.
						var weekOffset = Math.Min(7 * interval, horizont);
						date = rangeStart.AddDays(weekOffset * -1);
						break;

					default:
						date = rangeStart.AddYears(-1);
						break;
				}

				// Keeps the scan from starting before the recurrence exists.
				if (date < initialDate)
					date = initialDate;

				return date;
			}
		}

		/// <summary>
		/// Keeps the calendar date and takes hour and minute from OccurrenceStartTime, with seconds
		/// zeroed. Without a recurrence the date comes back unchanged.
		/// </summary>
		internal DateTime GetExactOccurrenceStartDateTime(DateTime occurrenceDate)
		{
			if (Recurrence == null)
				return occurrenceDate;

			return new DateTime(occurrenceDate.Year, occurrenceDate.Month, occurrenceDate.Day,
				Recurrence.OccurrenceStartTime.Hour,
				Recurrence.OccurrenceStartTime.Minute,
				0);
		}

		internal static RecurrencePatternDaysOfWeek GetRecurrencePatternDaysOfWeekFromDayOfWeek(DayOfWeek dayOfWeek)
		{
			// Shifts 1 left by the DayOfWeek number, so Sunday (0) gives 1, Monday (1) gives 2 and
			// Saturday (6) gives 64.
			return (RecurrencePatternDaysOfWeek)((int)(1 << (int)dayOfWeek));
		}

		/// <summary>
		/// Lists seven single-day flags from start, doubling the value each step and wrapping from
		/// Saturday to Sunday. The weekly loop pairs the nth entry with Monday + n days, so
		/// starting at Monday the order must be Monday through Sunday.
		/// </summary>
		private static List<RecurrencePatternDaysOfWeek> GetRecurrencePatternDaysOfWeek(RecurrencePatternDaysOfWeek start)
		{
			var list = new List<RecurrencePatternDaysOfWeek>(7);
			var current = start;

			for (var i = 0; i < 7; i++)
			{
				list.Add(current);
				current = current == RecurrencePatternDaysOfWeek.Saturday ? RecurrencePatternDaysOfWeek.Sunday : (RecurrencePatternDaysOfWeek)((int)current * 2);
			}

			return list;
		}

		internal bool ShouldSkipOccurrence(DateTime occurrenceDate)
		{
			// Same test when the adjusted start date is not needed.
			return ShouldSkipOccurrence(occurrenceDate, out DateTime var);
		}

		/// <summary>
		/// Only daily and weekly patterns with an interval other than 1 can skip; monthly and
		/// yearly intervals are handled in their own loop. occurrenceStartDate comes back as the
		/// date, with the occurrence time of day added for daily.
		/// </summary>
		internal bool ShouldSkipOccurrence(DateTime occurrenceDate, out DateTime occurrenceStartDate)
		{
			occurrenceDate = occurrenceDate.Date;
			occurrenceStartDate = occurrenceDate;
			var freq = Recurrence.PatternFrequency;

			if ((freq == RecurrencePatternFrequency.Monthly) || (freq == RecurrencePatternFrequency.Yearly))
				return false;

			var interval = Recurrence.PatternInterval;

			if (interval == 1)
				return false;

			DateTime recurrenceStart = Recurrence.RangeStartDate;
			var firstOccurrence = recurrenceStart.Date;
			bool result = false;

			switch (Recurrence.PatternFrequency)
			{
				case RecurrencePatternFrequency.Daily:
					{
						occurrenceStartDate = occurrenceDate;
						occurrenceStartDate = occurrenceStartDate.Date.Add(Recurrence.OccurrenceStartTime.TimeOfDay);
						// Skips unless the whole-day distance from the recurrence start divides by
						// the interval. Start on the 1st, interval 3: the 4th gives 3 % 3 = 0 and
						// is kept, the 5th gives 1 and is skipped. The added time of day is under
						// a day, so the truncated day count is unchanged.
						result = ((int)occurrenceStartDate.Subtract(firstOccurrence).TotalDays % interval) != 0;
						break;
					}

				case RecurrencePatternFrequency.Weekly:
					{
						// Weeks are counted from the Monday on or before the recurrence start.
						while (firstOccurrence.DayOfWeek != DayOfWeek.Monday)
							firstOccurrence = firstOccurrence.AddDays(-1);

						// Start Wednesday the 10th counts from Monday the 8th. With interval 2,
						// Monday the 15th is week 1 and skipped, and Monday the 22nd is week 2 and
						// kept.
						result = ((occurrenceStartDate.Subtract(firstOccurrence).Days / 7) % interval) != 0;

						break;
					}
			}

			return result;
		}

		private EventDetail GetVariance(List<EventDetail> variances, DateTime dateTime)
		{
			// The match is on the exact start, time of day included, and the first match wins.
			return variances.FirstOrDefault(detail => detail.OriginalStartDateTime == dateTime);
		}


		private EventDetail GetOccurrence(List<EventDetail> variances, DateTime occurrenceStartDate, DateTime relDate)
		{
			EventDetail result;

			// Puts the recurrence's time of day on the candidate date, so the returned slot and
			// the variance lookup use the real start.
			occurrenceStartDate = occurrenceStartDate.Date.Add(Recurrence.OccurrenceStartTime.TimeOfDay);

			EventDetail eventDetail = GetVariance(variances, occurrenceStartDate);

			// A variance for this slot hides the generated occurrence; the calling loop then goes
			// on to the next date rather than returning the variance.
			if (eventDetail != null)
				result = null;
			else
			{
				DateTime occurrenceEndDate = occurrenceStartDate.Add(Recurrence.OccurrenceDuration);

				// A slot that started at or before relDate is returned only while still running,
				// inclusive of its end: 09:00–10:00 with relDate 09:30 is returned, with relDate
				// 10:01 it is not.
				if (occurrenceStartDate <= relDate)
				{
					if (relDate <= occurrenceEndDate)
						result = new EventDetail(occurrenceStartDate, occurrenceEndDate);
					else
						result = null;
				}
				else
					result = new EventDetail(occurrenceStartDate, occurrenceEndDate);
			}

			return result;
		}


		/// <summary>
		/// Возвращает ближайшее время появления события
		/// </summary>
		/// <param name="variances"></param>
		/// <param name="relDate"></param>
		/// <returns></returns>
		public EventDetail GetNearestEvent(List<EventDetail> variances, DateTime relDate)
		{
			if (Recurrence.RangeLimit == RecurrenceRangeLimit.LimitByDate)
			{
				// With a date limit, a reference day after the end date gives no event at once.
				if (relDate.Date > Recurrence.RangeEndDate.Date)
					return null;
			}

			// With an occurrence-count limit the scan must begin at the recurrence start, because
			// occurrences are counted from there. Otherwise it begins a bounded distance before
			// relDate's day at the occurrence time.
			DateTime rangeStart = (Recurrence.RangeLimit == RecurrenceRangeLimit.LimitByNumberOfOccurrences) ?
				Recurrence.RangeStartDate.Date : GetFirstOccurrenceDateForDateRange(GetExactOccurrenceStartDateTime(relDate.Date));

			switch (Recurrence.PatternFrequency)
			{
				case RecurrencePatternFrequency.Daily:
					return GetNearestDailyEvent(variances, rangeStart, relDate);

				case RecurrencePatternFrequency.Weekly:
					return GetNearestWeeklyEvent(variances, rangeStart, relDate);

				case RecurrencePatternFrequency.Monthly:
				case RecurrencePatternFrequency.Yearly:
					return GetNearestMonthlyYearlyEvent(variances, rangeStart, relDate);
			}

			// Any other frequency value yields no event.
			return null;
		}

		/// <summary>
		/// Возвращает Первую дату события
		/// </summary>
		/// <param name="variances"></param>
		/// <param name="rangeStart"></param>
		/// <param name="relDate"></param>
		/// <returns></returns>
		private EventDetail GetNearestDailyEvent(List<EventDetail> variances, DateTime rangeStart, DateTime relDate)
		{
			// Walks days from rangeStart to the range end. It skips weekends for AllWeekdays and
			// days ShouldSkipOccurrence rejects, and returns the first slot GetOccurrence accepts,
			// or null when the range or the occurrence count runs out.
			EventDetail result = null;
			int dayOffset = 1;
			var daySpan = new TimeSpan(dayOffset, 0, 0, 0);
			if (rangeStart < Recurrence.RangeStartDate)
				rangeStart = Recurrence.RangeStartDate;

			int numberOfOccurrences = 0;
			// With NoLimit there is no end date, so the loop ends when a slot is found.
			DateTime finalDate = (Recurrence.RangeLimit == RecurrenceRangeLimit.NoLimit) ? DateTime.MaxValue : Recurrence.RangeEndDate;

			for (DateTime i = rangeStart; i <= finalDate; i = i.Add(daySpan))
			{
				if ((Recurrence.PatternDaysOfWeek == RecurrencePatternDaysOfWeek.AllWeekdays) &&
					((i.DayOfWeek == DayOfWeek.Saturday) || (i.DayOfWeek == DayOfWeek.Sunday)))
					continue;

				if (ShouldSkipOccurrence(i, out DateTime var))
					continue;

				// Counted before GetOccurrence, so replaced or already ended slots still use up
				// the allowed number of occurrences.
				numberOfOccurrences++;
				result = GetOccurrence(variances, i, relDate);

				if (result != null)
					break;

				if ((Recurrence.RangeLimit == RecurrenceRangeLimit.LimitByNumberOfOccurrences) &&
					(numberOfOccurrences >= Recurrence.RangeMaxOccurrences))
					break;

				// After the first kept day the step widens to the interval when every weekday is
				// allowed: with interval 3 from the 1st it then visits the 4th, the 7th and so on.
				// Other day masks keep stepping by one and rely on ShouldSkipOccurrence.
				if ((dayOffset == 1) && (Recurrence.PatternInterval > 1) &&
					(Recurrence.PatternDaysOfWeek == RecurrencePatternDaysOfWeek.All))
				{
					dayOffset = Recurrence.PatternInterval;
					daySpan = new TimeSpan(dayOffset, 0, 0, 0);
				}
			}

			return result;
		}

		/// <summary>
		/// Возвращает первую дату события
		/// </summary>
		/// <param name="variances"></param>
		/// <param name="rangeStart"></param>
		/// <param name="relDate"></param>
		/// <returns></returns>
		private EventDetail GetNearestWeeklyEvent(List<EventDetail> variances, DateTime rangeStart, DateTime relDate)
		{
			// Steps week by week from the Monday on or before rangeStart, tests each of the seven
			// days against the pattern's day flags and returns the first slot GetOccurrence
			// accepts.
			EventDetail result = null;

			int dayOffset = 1;
			var weekSpan = new TimeSpan(dayOffset * 7, 0, 0, 0);
			var firstDayOfWeek = DayOfWeek.Monday;
			RecurrencePatternDaysOfWeek firstPatternDayOfWeek = GetRecurrencePatternDaysOfWeekFromDayOfWeek(firstDayOfWeek);

			DateTime rangeStart2 = rangeStart;

			// Aligning to Monday makes dayNumber offsets line up with the day order from
			// GetRecurrencePatternDaysOfWeek.
			while (rangeStart2.DayOfWeek != firstDayOfWeek)
				rangeStart2 = rangeStart2.AddDays(-1);

			int numberOfOccurrences = 0;
			DateTime finalDate = (Recurrence.RangeLimit == RecurrenceRangeLimit.NoLimit) ? DateTime.MaxValue : Recurrence.RangeEndDate;


			for (DateTime i = rangeStart2; i <= finalDate; i = i.Add(weekSpan))
			{
				// A rejected week is passed over whole, and the step stays one week until the
				// first kept week.
				if (!ShouldSkipOccurrence(i))
				{
					int dayNumber = 0;
					bool stopCycle = false;

					foreach (RecurrencePatternDaysOfWeek patternDay in GetRecurrencePatternDaysOfWeek(firstPatternDayOfWeek))
					{
						DateTime currentLoopDate = (dayNumber == 0) ? i : i.AddDays(dayNumber);

						// No day past the range end is considered, and the whole scan stops there.
						if (currentLoopDate > finalDate)
						{
							stopCycle = true;
							break;
						}

						dayNumber++;

						// Days of the first week before the recurrence start are no occurrences.
						if (((Recurrence.PatternDaysOfWeek & patternDay) == patternDay) && (currentLoopDate.Date >= Recurrence.RangeStartDate.Date))
						{
							// As in the daily loop, replaced or ended slots still count toward
							// RangeMaxOccurrences.
							numberOfOccurrences++;
							result = GetOccurrence(variances, currentLoopDate, relDate);

							if (result != null)
							{
								stopCycle = true;
								break;
							}

							if ((Recurrence.RangeLimit == RecurrenceRangeLimit.LimitByNumberOfOccurrences) && (numberOfOccurrences >= Recurrence.RangeMaxOccurrences))
							{
								stopCycle = true;
								break;
							}
						}
					}

					// Leaves the week loop when the inner loop found a slot or the count ran out.
					if (stopCycle || ((Recurrence.RangeLimit == RecurrenceRangeLimit.LimitByNumberOfOccurrences) && (numberOfOccurrences >= Recurrence.RangeMaxOccurrences)))
						break;

					// After the first kept week the step becomes interval weeks, so interval 2
					// then visits every other week.
					if (dayOffset == 1 && (Recurrence.PatternInterval > 1))
					{
						dayOffset = Recurrence.PatternInterval;
						weekSpan = new TimeSpan(dayOffset * 7, 0, 0, 0);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Возвращает первую дату события
		/// </summary>
		/// <param name="variances"></param>
		/// <param name="rangeStart"></param>
		/// <param name="relDate"></param>
		/// <returns></returns>
		private EventDetail GetNearestMonthlyYearlyEvent(List<EventDetail> variances, DateTime rangeStart, DateTime relDate)
		{
			// Steps one month at a time from rangeStart and keeps months matching the yearly month
			// or the monthly interval. It builds the target day in each kept month and returns the
			// first slot GetOccurrence accepts.
			EventDetail result = null;
			bool isYearLoop = Recurrence.PatternFrequency == RecurrencePatternFrequency.Yearly;
			// Absolute month number: March 2024 gives 2024 × 12 + 3 = 24291, so month gaps become
			// plain subtraction.
			int monthStart = (Recurrence.RangeStartDate.Year * 12) + Recurrence.RangeStartDate.Month;


			int numberOfOccurrences = 0;
			DateTime finalDate = (Recurrence.RangeLimit == RecurrenceRangeLimit.NoLimit) ? DateTime.MaxValue : Recurrence.RangeEndDate;

			// A month of 0 or below is treated as January.
			int patternMonthOfYear = Math.Max(Recurrence.PatternMonthOfYear, 1);
			for (DateTime i = rangeStart; i <= finalDate; i = i.AddMonths(1))
			{
				if (isYearLoop)
				{
					if (patternMonthOfYear != i.Month)
						continue;
				}
				else
				{
					// The interval counts from the recurrence start's month: starting in January
					// with interval 3 keeps January, April, July and October.
					var monthOffset = ((i.Year * 12) + i.Month) - monthStart;

					if ((Recurrence.PatternInterval != 1) && ((monthOffset % Recurrence.PatternInterval) != 0))
						continue;
				}

				// Clamped to the month's length and to at least 1, so day 31 becomes 28 or 29 in
				// February.
				var patternDayOfMonth = Math.Max(Math.Min(Recurrence.PatternDayOfMonth, GetTotalNumberOfDaysInMonth(i)), 1);
				// Calculated patterns take the nth or last matching weekday. Otherwise a fixed day
				// number is used, keeping i's hour and minute.
				var date = (Recurrence.PatternType == RecurrencePatternType.Calculated) ?
					GetDateByDayOfWeekAndOccurrenceOfDayInMonth(i, Recurrence.PatternDaysOfWeek, Recurrence.PatternOccurrenceOfDayInMonth) :
					(isYearLoop ? new DateTime(i.Year, patternMonthOfYear, patternDayOfMonth, i.Hour, i.Minute, 0) :
						new DateTime(i.Year, i.Month, patternDayOfMonth, i.Hour, i.Minute, 0));

				// The day in the month can lie past the range end or before the recurrence start.
				if (date.Date > finalDate.Date)
					break;

				if (date.Date < Recurrence.RangeStartDate.Date)
					continue;

				// Counted before GetOccurrence, like the other loops.
				numberOfOccurrences++;
				result = GetOccurrence(variances, date, relDate);

				if ((result != null) || ((Recurrence.RangeLimit == RecurrenceRangeLimit.LimitByNumberOfOccurrences) && (numberOfOccurrences >= Recurrence.RangeMaxOccurrences)))
					break;
			}

			return result;
		}

		#endregion

		#region Методы

		internal static int GetTotalNumberOfDaysInMonth(DateTime date)
		{
			// Gregorian day count for the date's year and month, leap years included.
			return new System.Globalization.GregorianCalendar().GetDaysInMonth(date.Year, date.Month);
		}

		/// <summary>
		/// Finds a date in initialDate's month from a day mask and an occurrence. A single day flag
		/// matches that weekday's nth appearance. All or None gives the day numbered by the
		/// occurrence's integer value, or day 1 outside First–Fourth. AllWeekdays and
		/// AllWeekendDays count matching days, and Last searches back from month end. Returns
		/// initialDate when nothing matches.
		/// </summary>
		internal static DateTime GetDateByDayOfWeekAndOccurrenceOfDayInMonth
			(DateTime initialDate, RecurrencePatternDaysOfWeek daysOfWeek, RecurrencePatternOccurrenceOfDayInMonth occurrence)
		{
			int days = GetTotalNumberOfDaysInMonth(initialDate);
			var date = new DateTime(initialDate.Year, initialDate.Month, 1);

			if (occurrence != RecurrencePatternOccurrenceOfDayInMonth.Last)
			{
				if ((daysOfWeek != RecurrencePatternDaysOfWeek.All) && (daysOfWeek != RecurrencePatternDaysOfWeek.None) &&
					(daysOfWeek != RecurrencePatternDaysOfWeek.AllWeekdays) && (daysOfWeek != RecurrencePatternDaysOfWeek.AllWeekendDays))
				{
					DayOfWeek dayOfWeek = GetDayOfWeekFromRecurrencePatternDaysOfWeek(daysOfWeek);

					// Every day of the month, the last included, is checked here.
					for (int i = 1; i <= days; i++)
					{
						// GetOccurrenceOfDayInMonth labels a final appearance as Last, so Fourth
						// matches only a fourth appearance that is not the month's final one.
						if ((dayOfWeek == date.DayOfWeek) && (GetOccurrenceOfDayInMonth(date) == occurrence))
							return date;

						date = date.AddDays(1);
					}
				}
				else
				{
					if ((daysOfWeek == RecurrencePatternDaysOfWeek.All) || (daysOfWeek == RecurrencePatternDaysOfWeek.None))
					{
						int day = 1;

						if ((occurrence >= RecurrencePatternOccurrenceOfDayInMonth.First) &&
							(occurrence <= RecurrencePatternOccurrenceOfDayInMonth.Fourth))
							day = (int)occurrence;

						return new DateTime(initialDate.Year, initialDate.Month, day);
					}
					else if ((daysOfWeek == RecurrencePatternDaysOfWeek.AllWeekdays) || (daysOfWeek == RecurrencePatternDaysOfWeek.AllWeekendDays))
					{
						int count = 0;

						for (int i = 1; i <= days; i++)
						{
							if (((daysOfWeek == RecurrencePatternDaysOfWeek.AllWeekdays) && (date.DayOfWeek != DayOfWeek.Saturday) && (date.DayOfWeek != DayOfWeek.Sunday)) ||
								((daysOfWeek == RecurrencePatternDaysOfWeek.AllWeekendDays) && ((date.DayOfWeek == DayOfWeek.Saturday) || (date.DayOfWeek == DayOfWeek.Sunday))))
							{
								count++;
							}

							// Returns the day on which the running count of matching days reaches
							// the occurrence's integer value.
							if (count == (int)occurrence)
								return date;

							date = date.AddDays(1);
						}
					}
				}
			}
			else
			{
				// Last with All gives the last calendar day; None falls to the branch below, which
				// looks for a single weekday.
				if (daysOfWeek == RecurrencePatternDaysOfWeek.All)
					return new DateTime(initialDate.Year, initialDate.Month, days);
				else if ((daysOfWeek == RecurrencePatternDaysOfWeek.AllWeekendDays) || (daysOfWeek == RecurrencePatternDaysOfWeek.AllWeekdays))
				{
					// Walks back from the month's last day to the latest weekend day or weekday.
					for (int i = days; i >= 1; i--)
					{
						date = new DateTime(initialDate.Year, initialDate.Month, i);

						if (daysOfWeek == RecurrencePatternDaysOfWeek.AllWeekendDays)
						{
							if ((date.DayOfWeek == DayOfWeek.Saturday) || (date.DayOfWeek == DayOfWeek.Sunday))
								return date;
						}
						else if ((date.DayOfWeek != DayOfWeek.Saturday) && (date.DayOfWeek != DayOfWeek.Sunday))
							return date;
					}
				}
				else
				{
					for (int i = days; i >= 1; i--)
					{
						date = new DateTime(initialDate.Year, initialDate.Month, i);
						// Masks with no single day map to Sunday here, so they give the month's
						// last Sunday.
						DayOfWeek dayOfWeek = GetDayOfWeekFromRecurrencePatternDaysOfWeek(daysOfWeek);

						if (date.DayOfWeek == dayOfWeek)
							return date;
					}
				}
			}

			// Reached when no day matched, for example a fifth weekday in a month that has only
			// four.
			return initialDate;
		}

		internal static DayOfWeek GetDayOfWeekFromRecurrencePatternDaysOfWeek(RecurrencePatternDaysOfWeek daysOfWeek)
		{
			// Any combined or empty mask falls through to Sunday.
			switch (daysOfWeek)
			{
				case RecurrencePatternDaysOfWeek.Thursday:
					return DayOfWeek.Thursday;

				case RecurrencePatternDaysOfWeek.Friday:
					return DayOfWeek.Friday;

				case RecurrencePatternDaysOfWeek.Saturday:
					return DayOfWeek.Saturday;

				case RecurrencePatternDaysOfWeek.Sunday:
					return DayOfWeek.Sunday;

				case RecurrencePatternDaysOfWeek.Monday:
					return DayOfWeek.Monday;

				case RecurrencePatternDaysOfWeek.Tuesday:
					return DayOfWeek.Tuesday;

				case RecurrencePatternDaysOfWeek.Wednesday:
					return DayOfWeek.Wednesday;
			}

			return DayOfWeek.Sunday;
		}

		/// <summary>
		/// Labels a date as the first, second, third, fourth or last appearance of its weekday in
		/// its month.
		/// </summary>
		internal static RecurrencePatternOccurrenceOfDayInMonth GetOccurrenceOfDayInMonth(DateTime date)
		{
			var startOfMonth = new DateTime(date.Year, date.Month, 1, 0, 0, 0);
			System.Diagnostics.Debug.Assert((startOfMonth <= date) && (date <= startOfMonth.AddDays(30)), "the date must be within the current month");

			// Moves from the 1st to the first day sharing the date's weekday, within the first
			// week.
			for (int i = 1; (i <= 7) && (startOfMonth.DayOfWeek != date.DayOfWeek); startOfMonth = startOfMonth.AddDays(1), i++)
			{ ; }

			if (startOfMonth.Date == date.Date)
				return RecurrencePatternOccurrenceOfDayInMonth.First;

			// Each later appearance is 7 days on, and running past the month means the date was
			// the last. When the 1st is a Tuesday, a Tuesday the 29th is none of the 1st, 8th,
			// 15th or 22nd and gets Last, while in a month whose final Tuesday is the 22nd, the
			// 22nd gets Last from the check at 1158.
			DateTime occurrence2 = startOfMonth.Date.AddDays(7);

			if (occurrence2.Month != date.Month)
				return RecurrencePatternOccurrenceOfDayInMonth.Last;

			if (occurrence2 == date.Date)
				return RecurrencePatternOccurrenceOfDayInMonth.Second;

			DateTime occurrence3 = startOfMonth.Date.AddDays(14);

			if (occurrence3.Month != date.Month)
				return RecurrencePatternOccurrenceOfDayInMonth.Last;

			if (occurrence3 == date.Date)
				return RecurrencePatternOccurrenceOfDayInMonth.Third;

			DateTime occurrence4 = startOfMonth.Date.AddDays(21);

			// A fifth appearance counts as Last.
			if ((occurrence4.Month == date.Month) && (occurrence4 == date.Date))
				return RecurrencePatternOccurrenceOfDayInMonth.Fourth;

			return RecurrencePatternOccurrenceOfDayInMonth.Last;
		}

		#endregion
	}
}
