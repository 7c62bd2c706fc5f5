/*
 * Computes next run times for one-time, interval-after-last-run and monthly recurring schedules,
 * which derive from Schedule and use DateTime.MaxValue to mean no further run. RecurringSchedule
 * holds the shared period, date range, daily window and Monday-based weekday index.
 * MonthlySchedule.NextAppointTime runs later today if a slot remains on the appointed day of an
 * active month. Otherwise it asks GetIntervalToNextMarkedDay for whole days ahead, and
 * GetAppointDayOfMonth resolves each month's day. Anything past EndDate becomes DateTime.MaxValue.
 */
using System;
using System.Linq;

namespace Allabex.Core.Scheduling
{
    [Serializable]
    public class MonthlySchedule : RecurringSchedule
    {
        /// <summary>
        /// Either a fixed day number or an order and kind of day, as read by GetAppointDayOfMonth.
        /// </summary>
        DayOfMonth m_dayOfMonth;

        protected MonthlySchedule()
        {
        }

        public MonthlySchedule(int period, DayOfMonth dayOfMonth, DateTime startDate)
            : this(period, dayOfMonth, new DailyFrequency(TimeSpan.Zero), startDate, DateTime.MaxValue)
        {
        }

        public MonthlySchedule(int period, DayOfMonth dayOfMonth, DailyFrequency dailyFrequency, DateTime startDate)
            : this(period, dayOfMonth, dailyFrequency, startDate, DateTime.MaxValue)
        {
        }

        public MonthlySchedule(int period, DayOfMonth dayOfMonth, DailyFrequency dailyFrequency, DateTime startDate, DateTime endDate)
            : base(period, FrequencyUnit.Monthly, dailyFrequency, startDate, endDate)
        {
            m_dayOfMonth = dayOfMonth;
        }

        public DayOfMonth DayOfMonth
        {
            get { return m_dayOfMonth; }
            set { m_dayOfMonth = value; }
        }

        /// <summary>
        /// A run later today needs an active month, the appointed day and a slot left; otherwise
        /// the daily StartTime on the next appointed day is used.
        /// </summary>
        public override DateTime NextAppointTime(DateTime now)
        {
            DateTime nat = DateTime.MaxValue;
            if (now <= EndDate)
            {
                TimeSpan startTimeOfDay = this.DailyFrequency.StartTime;
                // Months since StartDate's month modulo Period; 0 marks an active month. Example:
                // StartDate in January and now in June of the same year, Period 3: 5 % 3 = 2.
                // Before StartDate the raw difference, zero or negative, is kept.
                int modulo = ((now.Month - this.StartDate.Month) + 12 * (now.Year - this.StartDate.Year)) % (now < this.StartDate ? int.MaxValue : this.Period);  // int.MaxValue - чтобы не вошла в первое условие
                TimeSpan appTod;

                TimeSpan tod = now.TimeOfDay;
                // Added to now.Date as a time of day; TimeSpan.MaxValue is treated as no slot left
                // today.
                TimeSpan luftDelay = this.DailyFrequency.NextAppointTime(tod); // до следующего момента времени останова

                // Failing any test, including a day whose slots are used up, leads to the next
                // appointed day.
                if (modulo == 0 && now.Day == this.GetAppointDayOfMonth(now.Month, now.Year)
                   && now >= this.StartDate && now <= this.EndDate
                   && luftDelay != TimeSpan.MaxValue)
                {
                    appTod = luftDelay;
                }
                else   // до следующего дня старта
                {
                    TimeSpan timeIntersection = this.GetIntervalToNextMarkedDay(now, modulo);
                    if (timeIntersection == TimeSpan.MaxValue)
                    {
                        return DateTime.MaxValue;
                    }
                    else
                    {
                        appTod = timeIntersection + startTimeOfDay;
                    }
                }
                nat = now.Date.Add(appTod);
            }
            // A slot later today or the jump ahead can still pass EndDate.
            return nat > this.EndDate ? DateTime.MaxValue : nat;
        }

        /// <summary>
        /// Resolves the 1-based appointed day for a month. NumberOfDay returns the stored number
        /// without checking it against the month's length; the other modes start from the first
        /// day's Monday-based index.
        /// </summary>
        int GetAppointDayOfMonth(int month, int year)
        {
            if (m_dayOfMonth.DayMode == DayOfMonth.DayModeEnum.NumberOfDay)
            {
                return m_dayOfMonth.NumberOfDay;
            }
            else
            {
                DateTime now = new DateTime(year, month, 1);
                int numOfDayOfWeek = GetNumberOfDayOfWeek(now.DayOfWeek);
                DateTime lastDayOfMonth = new DateTime(year, month, DateTime.DaysInMonth(year, month));
                switch (m_dayOfMonth.DayKind)
                {
                    case DayOfMonth.DayKindEnum.Day:
                        if (m_dayOfMonth.DayOrder == DayOfMonth.DayOrderEnum.Last)
                        {
                            return DateTime.DaysInMonth(year, month);
                        }
                        return (int)m_dayOfMonth.DayOrder + 1;
                    case DayOfMonth.DayKindEnum.Weekday:
                        if (m_dayOfMonth.DayOrder != DayOfMonth.DayOrderEnum.Last)
                        {
                            // Start from the first day if it is a weekday, else from Monday, and
                            // step DayOrder weekdays within Monday to Friday. Example: month opens
                            // Thursday (3), DayOrder value 2: (3+2)%5=0, a Monday, so 0+7-3+1=5.
                            int numDayOfWeek = numOfDayOfWeek > 4 ? 0 : numOfDayOfWeek;
                            int day = (numDayOfWeek + (int)m_dayOfMonth.DayOrder) % 5;
                            return (numOfDayOfWeek > day ? day + 7 - numOfDayOfWeek : day - numOfDayOfWeek) + 1;
                        }
                        // Last weekday: the month end itself, or back to Friday from a Sunday (-2)
                        // or a Saturday (-1).
                        return lastDayOfMonth.DayOfWeek != DayOfWeek.Sunday && lastDayOfMonth.DayOfWeek != DayOfWeek.Saturday ?
                            lastDayOfMonth.Day : lastDayOfMonth.DayOfWeek == DayOfWeek.Sunday ? lastDayOfMonth.Day - 2 : lastDayOfMonth.Day - 1;
                    case DayOfMonth.DayKindEnum.WeekendDay:
                        if (m_dayOfMonth.DayOrder != DayOfMonth.DayOrderEnum.Last)
                        {
                            // The first weekend day is Saturday (5) unless the month opens on
                            // Sunday (6). Even order values add whole weeks; odd ones add 1
                            // (Saturday to Sunday) or 6 (Sunday to Saturday). Example: month opens
                            // Wednesday (2), DayOrder value 1: (5-2)+1+1=5.
                            int numDayOfWeek = numOfDayOfWeek < 5 ? 5 : numOfDayOfWeek;
                            return (numDayOfWeek - numOfDayOfWeek) + 1 + ((int)m_dayOfMonth.DayOrder / 2) * 7 + ((int)m_dayOfMonth.DayOrder % 2 == 0 ? 0 : numDayOfWeek == 5 ? 1 : 6);
                        }
                        // A weekday month end steps back to the previous Sunday; for example, a
                        // Wednesday end (index 2) moves back 3 days.
                        return lastDayOfMonth.DayOfWeek != DayOfWeek.Sunday && lastDayOfMonth.DayOfWeek != DayOfWeek.Saturday ?
                            lastDayOfMonth.Day - (GetNumberOfDayOfWeek(lastDayOfMonth.DayOfWeek) + 1) : lastDayOfMonth.Day;
                    default:
                        // DayKind's value acts as a Monday-based weekday index: its first day in
                        // the month plus DayOrder weeks, moved one week back if that passes the
                        // month end. Example: 31-day month opening Monday, DayKind 2, DayOrder 5:
                        // 3+35=38, so 31.
                        int result = (numOfDayOfWeek > (int)m_dayOfMonth.DayKind ? (int)m_dayOfMonth.DayKind + 7 - numOfDayOfWeek : (int)m_dayOfMonth.DayKind - numOfDayOfWeek) + 1 + 7 * (int)m_dayOfMonth.DayOrder;
                        return result <= DateTime.DaysInMonth(year, month) ? result : result - 7;
                }
            }
        }

        /// <summary>
        /// Stays in this month only if the month is active and the appointed day is still ahead;
        /// otherwise it jumps to a later month. Returns TimeSpan.MaxValue when that day lies past
        /// EndDate.
        /// </summary>
        private TimeSpan GetIntervalToNextMarkedDay(DateTime now, int periodModulo)
        {
            DateTime startDay;
            if (periodModulo == 0 && now.Day < this.GetAppointDayOfMonth(now.Month, now.Year))
            {
                startDay = now.AddDays(-(now.Day - 1)); // первый день текущего месяца
                startDay = startDay.Date;
            }
            else
            {
                startDay = now.AddDays(-(now.Day - 1)); // первый день текущего месяца
                // Moves ahead to the first day of the next active month. Example: Period 3 and
                // modulo 1 moves 2 months. Before StartDate the negative modulo moves to the start
                // month.
                startDay = startDay.AddMonths(periodModulo < 0 ? -periodModulo : this.Period - periodModulo).Date; // старт с первого дня
            }

            DateTime dt = startDay;
            // The appointed day is 1-based, so (day - 1) is added to the 1st of the month and the
            // whole days are counted from the date of now.
            TimeSpan result = TimeSpan.FromDays((dt.AddDays(GetAppointDayOfMonth(dt.Month, dt.Year) - 1) - now.Date).Days);
            return (now.Add(result) <= this.EndDate) ? result : TimeSpan.MaxValue;
        }
    }

    [Serializable]
    public class OneTimeSchedule : Schedule
    {
        private DateTime m_oneTime;

        public DateTime OneTime
        {
            get { return m_oneTime; }
            set { m_oneTime = value; }
        }

        protected OneTimeSchedule()
        {

        }

        protected OneTimeSchedule(ScheduleType scheduleType)
            : base(scheduleType)
        {
        }

        public OneTimeSchedule(DateTime oneTime)
            : this(ScheduleType.OneTime)
        {
            m_oneTime = oneTime;
        }

        /// <summary>
        /// Only a strictly earlier now returns OneTime; at OneTime itself the result is already
        /// DateTime.MaxValue.
        /// </summary>
        public override DateTime NextAppointTime(DateTime now)
        {
            return now < m_oneTime ? m_oneTime : DateTime.MaxValue;
        }
    }

    [Serializable]
    public class OutdatedSchedule : Schedule
    {
        TimeSpan m_interval;

        [System.Xml.Serialization.XmlIgnore]
        public TimeSpan Interval
        {
            get { return m_interval; }
        }

        /// <summary>
        /// XML form of Interval, written with TimeSpan.ToString and read back with TimeSpan.Parse.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Interval", DataType = "duration")] 
        public string XmlInterval
        {
            get { return m_interval.ToString(); }
            set { m_interval = TimeSpan.Parse(value); }
        } 

        protected OutdatedSchedule()
        {
        }

        protected OutdatedSchedule(ScheduleType scheduleType)
            : base(scheduleType)
        {
        }

        public OutdatedSchedule(TimeSpan interval)
            : this(ScheduleType.Outdated)
        {
            m_interval = interval;
        }

        /// <summary>
        /// This is a separate overload, so the one-argument NextAppointTime on this type is still
        /// Schedule's. Example: last run 10:00, Interval 1 hour, now 10:20 gives 11:00; now 11:30
        /// gives 11:30.
        /// </summary>
        public virtual DateTime NextAppointTime(DateTime now, DateTime lastAppointTime)
        {
            return lastAppointTime + m_interval > now ? lastAppointTime + m_interval : now;
        }
    }

    /// <summary>
    /// Period counts months or weeks in the subclasses and is used there as a modulus, so 0 throws
    /// DivideByZeroException once now reaches the start.
    /// </summary>
    [Serializable]
    public abstract class RecurringSchedule : Schedule
    {
        public enum FrequencyUnit
        {
            Daily,
            Weekly,
            Monthly
        }

        FrequencyUnit m_occurs;
        DateTime m_startDate;
        DateTime m_endDate;
        DailyFrequency m_dailyFrequency;
        int m_period;

        public int Period
        { 
            get { return m_period; }
            set { m_period = value; }
        }

        public FrequencyUnit  Occurs
        { 
            get { return m_occurs; }
            set { m_occurs = value; }
        }
        
        public DailyFrequency DailyFrequency
        { 
            get { return m_dailyFrequency; }
            set { m_dailyFrequency = value; }
        }
        
        public DateTime StartDate
        { 
            get { return m_startDate; }
            set { m_startDate = value; }
        }

        public DateTime EndDate
        { 
            get { return m_endDate; }
            set { m_endDate = value; }
        }

        protected RecurringSchedule()
        {
        }

        protected RecurringSchedule(ScheduleType scheduleType)
            : base(scheduleType)
        {
        }

        protected RecurringSchedule(int period, FrequencyUnit occurs)
            : this(period, occurs, DateTime.Now)
        {
        }

        /// <summary>
        /// Defaults: a DailyFrequency built from TimeSpan.Zero and no end date (DateTime.MaxValue).
        /// </summary>
        protected RecurringSchedule(int period, FrequencyUnit occurs, DateTime startDate)
            : this(period, occurs, new DailyFrequency(TimeSpan.Zero), startDate, DateTime.MaxValue)
        {
        }

        protected RecurringSchedule(int period, FrequencyUnit occurs, DailyFrequency dailyFrequency, DateTime startDate, DateTime endDate)
            : this(ScheduleType.Recurring)
        {
            this.m_occurs = occurs;
            this.m_period = period;
            this.m_dailyFrequency = dailyFrequency;
            this.m_startDate = startDate;
            this.m_endDate = endDate;
        }

        /// <summary>
        /// Monday is 0 and Sunday is 6; Sunday comes from the default branch.
        /// </summary>
        protected static int GetNumberOfDayOfWeek(DayOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday:
                    return 0;
                case DayOfWeek.Tuesday:
                    return 1;
                case DayOfWeek.Wednesday:
                    return 2;
                case DayOfWeek.Thursday:
                    return 3;
                case DayOfWeek.Friday:
                    return 4;
                case DayOfWeek.Saturday:
                    return 5;
                default:
                    return 6;
            }
        }
    }

    /// <summary>
    /// XmlInclude lets XmlSerializer handle the listed derived types through a Schedule reference.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(OneTimeSchedule))]
    [System.Xml.Serialization.XmlInclude(typeof(RecurringSchedule))]
    [System.Xml.Serialization.XmlInclude(typeof(DailySchedule))]
    [System.Xml.Serialization.XmlInclude(typeof(WeeklySchedule))]
    [System.Xml.Serialization.XmlInclude(typeof(MonthlySchedule))]
    [System.Xml.Serialization.XmlInclude(typeof(OutdatedSchedule))]
    public class Schedule
    {
        protected Schedule()
        {
        }

        public Schedule(ScheduleType scheduleType)
        {
            ScheduleType = scheduleType;
        }

        public ScheduleType ScheduleType
        {
            get;
            set;
        }

        /// <summary>
        /// DateTime.MaxValue means there is no next run; the subclasses return it the same way.
        /// </summary>
        public virtual DateTime NextAppointTime(DateTime now)
        {
            return DateTime.MaxValue;
        }
    }
}
