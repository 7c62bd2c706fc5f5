/*
 * Checks NextAppointTime of each schedule type against exact 2024 dates, the static day-of-month
 * lookup, and an XML round trip through the base Schedule type. DateTime.MaxValue is the expected
 * answer when no further run exists.
 */
using Allabex.WorkScheduler;
using Allabex.WorkScheduler.Enums;
using Xunit;

namespace Allabex.WorkScheduler.Tests;

/// <summary>
/// Next run time of the schedules. 1 January 2024 is a Monday.
/// </summary>
public class ScheduleTests
{
    static DateTime D(int month, int day, int hour = 0, int minute = 0) => new(2024, month, day, hour, minute, 0);

    [Fact]
    public void OneTime_RunsOnlyBeforeItsTime()
    {
        var schedule = new OneTimeSchedule(D(3, 1, 10));
        Assert.Equal(D(3, 1, 10), schedule.NextAppointTime(D(3, 1, 9)));
        Assert.Equal(DateTime.MaxValue, schedule.NextAppointTime(D(3, 1, 10)));
    }

    [Fact]
    public void Outdated_IsDueAtOnceWhenLate()
    {
        var schedule = new OutdatedSchedule(TimeSpan.FromHours(1));
        // The last run at 10:00 with a one-hour period is due at 11:00, but by 11:30 that is
        // already past, so the current time itself comes back.
        Assert.Equal(D(1, 1, 11), schedule.NextAppointTime(D(1, 1, 10, 20), D(1, 1, 10)));
        Assert.Equal(D(1, 1, 11, 30), schedule.NextAppointTime(D(1, 1, 11, 30), D(1, 1, 10)));
    }

    [Fact]
    public void Daily_EveryThirdDay()
    {
        var schedule = new DailySchedule(3, new DailyFrequency(TimeSpan.FromHours(10)), D(1, 1), D(1, 31));
        Assert.Equal(D(1, 1, 10), schedule.NextAppointTime(new DateTime(2023, 12, 30)));
        Assert.Equal(D(1, 10, 10), schedule.NextAppointTime(D(1, 8, 12)));
        // Runs fall on the 1st, 4th and so on up to the 31st at 10:00, but 31 January 10:00 is
        // later than the end moment, 31 January 00:00, so nothing is left.
        Assert.Equal(DateTime.MaxValue, schedule.NextAppointTime(D(1, 30, 12)));
    }

    [Fact]
    public void Daily_EveryQuarterHourWithinTheDay()
    {
        var frequency = new DailyFrequency(15, DailyFrequency.TimeUnit.Minute, TimeSpan.FromHours(9), TimeSpan.FromHours(18));
        var schedule = new DailySchedule(1, frequency, D(1, 1));
        Assert.Equal(D(1, 2, 9, 15), schedule.NextAppointTime(D(1, 2, 9, 7)));
        Assert.Equal(D(1, 3, 9), schedule.NextAppointTime(D(1, 2, 19)));
    }

    [Fact]
    public void Daily_EveryQuarterHourFromItsStartAndNotPastItsEnd()
    {
        var fromStart = new DailyFrequency(15, DailyFrequency.TimeUnit.Minute, new TimeSpan(9, 5, 0), TimeSpan.FromHours(18));
        // Slots count from the window start of 9:05, giving 9:05 and 9:20, not quarter hours of
        // the clock.
        Assert.Equal(D(1, 2, 9, 20), new DailySchedule(1, fromStart, D(1, 1)).NextAppointTime(D(1, 2, 9, 7)));
        var toEnd = new DailyFrequency(15, DailyFrequency.TimeUnit.Minute, TimeSpan.FromHours(9), new TimeSpan(16, 50, 0));
        // After 16:45 the next slot would be 17:00, past the 16:50 window end, so the run moves to
        // 9:00 the next day.
        Assert.Equal(D(1, 3, 9), new DailySchedule(1, toEnd, D(1, 1)).NextAppointTime(D(1, 2, 16, 47)));
    }

    [Fact]
    public void Weekly_BeforeTheStartWeekRunsInIt()
    {
        var schedule = new WeeklySchedule(2, DaysOfWeekEnum.Monday, D(1, 8));
        // Both queries fall before the start week, even on the Monday a week earlier, and both go
        // to the start day itself.
        Assert.Equal(D(1, 8), schedule.NextAppointTime(D(1, 1, 12)));
        Assert.Equal(D(1, 8), schedule.NextAppointTime(D(1, 5, 12)));
    }

    [Fact]
    public void Weekly_MondaysAndWednesdays()
    {
        var schedule = new WeeklySchedule(1, DaysOfWeekEnum.Monday | DaysOfWeekEnum.Wednesday, new DailyFrequency(TimeSpan.FromHours(8)), D(1, 1));
        Assert.Equal(D(1, 3, 8), schedule.NextAppointTime(D(1, 2, 12)));
        Assert.Equal(D(1, 8, 8), schedule.NextAppointTime(D(1, 3, 9)));

        // Period can be changed on a built schedule and applies to the next call. With every
        // second week from 1 January, the week of the 8th is skipped, so Wednesday the 10th gives
        // way to Monday the 15th.
        schedule.Period = 2;
        Assert.Equal(D(1, 15, 8), schedule.NextAppointTime(D(1, 9, 9)));
    }

    [Fact]
    public void Monthly_FifteenthOfEachMonth()
    {
        var schedule = new MonthlySchedule(1, new DayOfMonth(15), D(1, 1));
        Assert.Equal(D(2, 15), schedule.NextAppointTime(D(1, 20, 12)));
        // Right at a midnight run the next one is a month on, not a day more.
        Assert.Equal(D(2, 15), schedule.NextAppointTime(D(1, 15)));
        // Months before the start the first run is in the start month.
        Assert.Equal(D(3, 15), new MonthlySchedule(1, new DayOfMonth(15), D(3, 1)).NextAppointTime(D(1, 20)));
    }

    /// <summary>
    /// January 2024 has only four Sundays, so Fifth falls back to the last, the 28th. The last
    /// weekday of March is Friday the 29th because the 30th and 31st are a weekend. September's
    /// weekend days begin with Sunday the 1st, then Saturday the 7th. February 2024 ends on the
    /// 29th.
    /// </summary>
    [Theory]
    [InlineData(DayOrderEnum.Last, DayKindEnum.Sunday, 1, 28)]
    [InlineData(DayOrderEnum.Fifth, DayKindEnum.Sunday, 1, 28)]
    [InlineData(DayOrderEnum.Second, DayKindEnum.Tuesday, 1, 9)]
    [InlineData(DayOrderEnum.Last, DayKindEnum.Weekday, 3, 29)]
    [InlineData(DayOrderEnum.Fourth, DayKindEnum.Weekday, 6, 6)]
    [InlineData(DayOrderEnum.Second, DayKindEnum.WeekendDay, 9, 7)]
    [InlineData(DayOrderEnum.Last, DayKindEnum.WeekendDay, 7, 28)]
    [InlineData(DayOrderEnum.Last, DayKindEnum.Day, 2, 29)]
    public void Monthly_DayByKindAndOrder(DayOrderEnum order, DayKindEnum kind, int month, int expectedDay)
    {
        Assert.Equal(expectedDay, MonthlySchedule.GetAppointDayOfMonth(new DayOfMonth(order, kind), month, 2024));
    }

    [Fact]
    public void Yearly_ListedDaysOfListedMonths()
    {
        var schedule = new YearlySchedule(
            new List<DayOfMonth> { new(5), new(20) },
            new List<MonthsEnum> { MonthsEnum.March, MonthsEnum.September },
            D(1, 1));
        Assert.Equal(D(3, 20), schedule.NextAppointTime(D(3, 10)));
        Assert.Equal(D(9, 5), schedule.NextAppointTime(D(4, 10)));
        // From 1 October both September days are past, so the first listed day of the first listed
        // month in the next year comes.
        Assert.Equal(new DateTime(2025, 3, 5), schedule.NextAppointTime(D(10, 1)));
    }

    [Fact]
    public void Yearly_MonthTooShortForTheDayGoesOnToTheFirstListedDay()
    {
        var schedule = new YearlySchedule(
            new List<DayOfMonth> { new(5), new(31) },
            new List<MonthsEnum> { MonthsEnum.April, MonthsEnum.July },
            D(1, 1));
        // April has no 31st, so after 10 April the schedule goes to 5 July rather than to 30
        // April.
        Assert.Equal(D(7, 5), schedule.NextAppointTime(D(4, 10)));
    }

    [Fact]
    public void Schedules_RoundTripThroughXml()
    {
        Schedule schedule = new WeeklySchedule(2, DaysOfWeekEnum.Friday, new DailyFrequency(TimeSpan.FromHours(7)), D(1, 1));
        var serializer = new System.Xml.Serialization.XmlSerializer(typeof(Schedule));
        var writer = new StringWriter();
        serializer.Serialize(writer, schedule);

        // Serializing through the base type and casting the result shows the concrete type and its
        // settings survive: the read schedule reports Recurring and gives the same next run.
        var read = (WeeklySchedule)serializer.Deserialize(new StringReader(writer.ToString()))!;
        Assert.Equal(ScheduleType.Recurring, read.ScheduleType);
        Assert.Equal(schedule.NextAppointTime(D(1, 3)), read.NextAppointTime(D(1, 3)));
    }
}
