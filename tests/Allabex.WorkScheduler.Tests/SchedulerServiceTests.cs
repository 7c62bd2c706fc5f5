/*
 * Checks the delays returned by three scheduler services: the newest one in the Scheduler
 * namespace, configured by ScheduleSettings; the one in Allabex.WorkScheduler, used through
 * ISchedulerService; and the one in Core.Scheduling, which takes its times and interval on each
 * call.
 */
using Allabex.WorkScheduler.Scheduler;
using Xunit;

namespace Allabex.WorkScheduler.Tests;

/// <summary>
/// Delays of the scheduler services.
/// </summary>
public class SchedulerServiceTests
{
    /// <summary>
    /// The newest service with its clock fixed.
    /// </summary>
    class FixedClockService : Scheduler.DailySchedulerService
    {
        public DateTime Now;
        /// <summary>
        /// Wraps the fixed Now with the local offset for that moment, so GetDelay works from a set
        /// clock instead of the real one.
        /// </summary>
        protected override DateTimeOffset GetCurrentTime() => new(Now, TimeZoneInfo.Local.GetUtcOffset(Now));
    }

    /// <summary>
    /// From 9:00 the five-field expression runs at 9:30, and the six-field one, read with seconds
    /// first, runs at 12:00.
    /// </summary>
    [Theory]
    [InlineData("30 9 * * *", 30)]
    [InlineData("0 0 12 * * *", 180)]
    public void Cron_FiveOrSixFields(string cron, int minutes)
    {
        var service = new FixedClockService { Now = new DateTime(2024, 1, 10, 9, 0, 0) };
        Assert.True(service.Initialize(new ScheduleSettings { Cron = cron }));
        Assert.Equal(TimeSpan.FromMinutes(minutes), service.GetDelay());
    }

    [Fact]
    public void DailyTimes_StepThroughTheDayAndWrap()
    {
        var service = new FixedClockService { Now = new DateTime(2024, 1, 10, 20, 0, 0) };
        Assert.True(service.Initialize(new ScheduleSettings { UseDailyScheduler = true, DailyAtHourAndMinute = { "18:00", "8:00", "8:00", "x" } }));
        // From 20:00 the delays step to 8:00, then 18:00, then 8:00. The repeated 8:00 adds no
        // zero step and "x" adds none, so each call moves on from the previous run, not from the
        // fixed clock.
        Assert.Equal(TimeSpan.FromHours(12), service.GetDelay());
        Assert.Equal(TimeSpan.FromHours(10), service.GetDelay());
        Assert.Equal(TimeSpan.FromHours(14), service.GetDelay());
    }

    [Fact]
    public void IntervalOrNothing()
    {
        var service = new Scheduler.DailySchedulerService();
        Assert.True(service.Initialize(new ScheduleSettings { Interval = 90, DailyAtHourAndMinute = { "8:00" } }));
        Assert.Equal(TimeSpan.FromSeconds(90), service.GetDelay());

        Assert.False(new Scheduler.DailySchedulerService().Initialize(new ScheduleSettings()));
        Assert.False(new Scheduler.DailySchedulerService().Initialize(new ScheduleSettings { Cron = "bad" }));
    }

    [Fact]
    public void OlderService_TimesOfDay()
    {
        ISchedulerService service = new WorkScheduler.DailySchedulerService();
        service.Initialize(new List<string> { "12:30", "8:00", "bad" }, 0);
        // The first delay depends on the real clock and is discarded. The next two are the 8:00 to
        // 12:30 and 12:30 to 8:00 gaps, in either order.
        service.GetDelay();
        var steps = new[] { service.GetDelay(), service.GetDelay() };
        Assert.Contains(new TimeSpan(4, 30, 0), steps);
        Assert.Contains(new TimeSpan(19, 30, 0), steps);

        var byInterval = new WorkScheduler.DailySchedulerService();
        byInterval.Initialize(new List<string>(), 0);
        Assert.Equal(TimeSpan.MaxValue, byInterval.GetDelay());
    }

    [Fact]
    public void CoreService_TimesOfDayOrInterval()
    {
        var service = new Core.Scheduling.DailySchedulerService();
        Assert.Equal(TimeSpan.FromSeconds(45), service.GetDelay(new List<string>(), 45));

        var times = new List<string> { "12:30", "8:00" };
        var first = service.GetDelay(times, 0);
        Assert.InRange(first, TimeSpan.Zero, TimeSpan.FromDays(1));
        var steps = new[] { service.GetDelay(times, 0), service.GetDelay(times, 0) };
        Assert.Contains(new TimeSpan(4, 30, 0), steps);
        Assert.Contains(new TimeSpan(19, 30, 0), steps);
    }
}
