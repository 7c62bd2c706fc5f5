/*
 * Checks the next run times of the older schedule types under Core.Scheduling against exact 2024
 * dates built with the D helper.
 */
using Xunit;

namespace Allabex.WorkScheduler.Tests;

/// <summary>
/// The older schedule set in Allabex.Core.Scheduling.
/// </summary>
public class CoreSchedulingTests
{
    static DateTime D(int month, int day, int hour = 0) => new(2024, month, day, hour, 0, 0);

    [Fact]
    public void OlderSchedules_NextRunTimes()
    {
        // Every third day from 1 January runs on the 1st, 4th, 7th and 10th, so from noon on the
        // 8th the next run is the 10th at 10:00.
        Assert.Equal(D(1, 10, 10), new Core.Scheduling.DailySchedule(3, new Core.Scheduling.DailyFrequency(TimeSpan.FromHours(10)), D(1, 1)).NextAppointTime(D(1, 8, 12)));
        Assert.Equal(D(1, 8), new Core.Scheduling.WeeklySchedule(1, Core.Scheduling.WeeklySchedule.DaysOfWeekEnum.Monday, D(1, 1)).NextAppointTime(D(1, 3, 9)));
        Assert.Equal(DateTime.MaxValue, new Core.Scheduling.OneTimeSchedule(D(1, 1)).NextAppointTime(D(1, 2)));
        Assert.Equal(D(1, 2), new Core.Scheduling.OutdatedSchedule(TimeSpan.FromDays(1)).NextAppointTime(D(1, 1, 12), D(1, 1)));
    }

    [Fact]
    public void OlderMonthly_ByNumberAndByKind()
    {
        Assert.Equal(D(2, 15), new Core.Scheduling.MonthlySchedule(1, new Core.Scheduling.DayOfMonth(15), D(1, 1)).NextAppointTime(D(1, 15)));
        Assert.Equal(D(3, 15), new Core.Scheduling.MonthlySchedule(1, new Core.Scheduling.DayOfMonth(15), D(3, 1)).NextAppointTime(D(1, 20)));
        var lastFriday = new Core.Scheduling.DayOfMonth(Core.Scheduling.DayOfMonth.DayOrderEnum.Last, Core.Scheduling.DayOfMonth.DayKindEnum.Friday);
        // January's last Friday is the 26th, already past on the 27th, so the next is 23 February,
        // February's last Friday.
        Assert.Equal(D(2, 23), new Core.Scheduling.MonthlySchedule(1, lastFriday, D(1, 1)).NextAppointTime(D(1, 27)));
    }
}
