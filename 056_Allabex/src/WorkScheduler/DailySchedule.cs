using System;
using System.Xml.Serialization;
using Allabex.WorkScheduler.Enums;

namespace Allabex.WorkScheduler
{
/// <summary>
/// Schedule for a periodically repeating event.
/// </summary>
[Serializable]
public class DailySchedule: RecurringSchedule
{
    /// <summary>
    /// Creates an uninitialized instance for serialization/deserialization purposes.
    /// </summary>
    protected DailySchedule()
    {}
    
    /// <summary>
    /// Creates a DailySchedule with the specified Period and StartDate and the default DailyFrequency (once at 00:00:00) and MaxValue for EndDate.
    /// </summary>
    /// <param name="period">Period of a job's restart in days.</param>
    /// <param name="startDate">Date to start performing of a job.</param>
    public DailySchedule(int period, DateTime startDate) : this(period, new DailyFrequency(TimeSpan.Zero), startDate, DateTime.MaxValue)
    {}

    /// <summary>
    /// Creates a DailySchedule with the specified Period and StartDate, DailyFrequency and MaxValue for EndDate.
    /// </summary>
    /// <param name="period">Period of a job's restart in days.</param>
    /// <param name="dailyFrequency">DailyFrequency for a daily recurring event.</param>
    /// <param name="startDate">Date to start performing of a job.</param>
    public DailySchedule(int period, DailyFrequency dailyFrequency, DateTime startDate) : this(period, dailyFrequency, startDate, DateTime.MaxValue)
    {}

    /// <summary>
    /// Creates a DailySchedule with the specified Period, DailyFrequency, StartDate and EndDate.
    /// </summary>
    /// <param name="period">Period of a job's restart in days.</param>
    /// <param name="dailyFrequency">DailyFrequency for a daily recurring event.</param>
    /// <param name="startDate">Date to start performing of a job.</param>
    /// <param name="endDate">Date to end performing of a job.</param>
    public DailySchedule(int period, DailyFrequency dailyFrequency, DateTime startDate, DateTime endDate) : base(period, FrequencyUnit.Daily, dailyFrequency, startDate, endDate)
    {
    }

    ///<summary>
    /// Returns the closest appoint time.
    /// </summary>
    /// <param name="now">The current date and time.</param>
	public override DateTime NextAppointTime(DateTime now)
	{
        #region Вычисляем DateTime для задачи
        // DateTime.MaxValue is the "no further run" result; callers compare against it, and every
        // branch that cannot find a run falls through to it.
        DateTime appointTime = DateTime.MaxValue;    
        if (now <= EndDate) 
        {
            TimeSpan dailyTime = DailyFrequency.StartTime;
            TimeSpan intervalToFirstDay;

            #region Вычисляем intervalToFirstDay
            if (now < StartDate) 
            {
                // Before StartDate the first run is on StartDate itself at the daily start time,
                // however far ahead that is; the day count uses dates only, so the time of day in
                // now is ignored.
                intervalToFirstDay = TimeSpan.FromDays((StartDate.Date - now.Date).Days) + dailyTime;
            }
            else
            {
                // Days since StartDate modulo Period; zero means today is a run day. Example:
                // Period 3, StartDate the 1st, now the 8th gives 7 % 3 = 1, so the next run day is
                // 3 - 1 = 2 days later, on the 10th. A Period of zero throws DivideByZeroException
                // here.
                int period = Math.Abs(((now.Date - StartDate.Date).Days % Period));
                if (period == 0) // сегодняшний день
                {
                    TimeSpan todayTime = now.TimeOfDay;
                    TimeSpan todayDailyTime = DailyFrequency.NextAppointTime(todayTime);
                    // When no time is left today, the next run day is a whole Period later at the
                    // daily start time.
                    intervalToFirstDay = todayDailyTime != TimeSpan.MaxValue ? todayDailyTime : TimeSpan.FromDays(Period) + dailyTime;
                }
                else // ближайиший день
                {
                    intervalToFirstDay = TimeSpan.FromDays(Period - period) + dailyTime;
                }
            }
            #endregion
            
            // All intervals are measured from midnight of now, not from now itself.
            appointTime = now.Date.Add(intervalToFirstDay);
        }
        // A computed time past EndDate counts as no run, just as a now past EndDate does.
        if (appointTime <= EndDate) 
        {
            return appointTime;
        }
        #endregion

        //все. точка не соответсвует расписанию
        return DateTime.MaxValue;
	}
}
}
