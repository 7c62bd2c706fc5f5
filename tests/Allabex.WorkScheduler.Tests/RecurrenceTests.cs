/*
 * Checks GetNearestEvent on recurring events: given a list of other events and a reference time,
 * it is expected to return the next occurrence after that time, or null when the range allows no
 * more. The first two tests use the unqualified recurrence types and the last two those under
 * Recurrences. The first test also checks that SaveToJson and LoadFromJson keep the pattern.
 */
using Xunit;

namespace Allabex.WorkScheduler.Tests;

/// <summary>
/// Nearest occurrence of a recurring calendar event.
/// </summary>
public class RecurrenceTests
{
    [Fact]
    public void EveryOtherDay_SkipsAMovedOccurrence()
    {
        var detail = new EventDetail
        {
            Recurrence = new EventRecurrence
            {
                PatternFrequency = RecurrencePatternFrequency.Daily,
                PatternInterval = 2,
                PatternDaysOfWeek = RecurrencePatternDaysOfWeek.All,
                OccurrenceStartTime = new DateTime(2024, 1, 1, 9, 0, 0),
                OccurrenceDuration = TimeSpan.FromHours(1),
                RangeStartDate = new DateTime(2024, 1, 1),
                RangeLimit = RecurrenceRangeLimit.NoLimit
            }
        };
        // Every second day from 1 January gives the 1st, 3rd, 5th and 7th at 9:00, so from 10:30
        // on the 4th the nearest is the 5th.
        var relDate = new DateTime(2024, 1, 4, 10, 30, 0);

        Assert.Equal(new DateTime(2024, 1, 5, 9, 0, 0), detail.GetNearestEvent(new List<EventDetail>(), relDate).StartDateTime);
        // A listed event with the same start and end as the 5 January occurrence makes that
        // occurrence skipped, so the next one, 7 January 9:00 to 10:00, is returned.
        var moved = new List<EventDetail> { new(new DateTime(2024, 1, 5, 9, 0, 0), new DateTime(2024, 1, 5, 10, 0, 0)) };
        Assert.Equal(new DateTime(2024, 1, 7, 10, 0, 0), detail.GetNearestEvent(moved, relDate).EndDateTime);

        var read = EventDetail.LoadFromJson(detail.SaveToJson());
        Assert.Equal(RecurrencePatternFrequency.Daily, read.Recurrence.PatternFrequency);
        Assert.Equal(detail.Recurrence.OccurrenceStartTime, read.Recurrence.OccurrenceStartTime);
    }

    [Fact]
    public void Weekly_NoDayBeforeTheStartAndNoneBeyondTheCount()
    {
        EventDetail Weekly(DateTime start, RecurrenceRangeLimit limit) => new()
        {
            Recurrence = new EventRecurrence
            {
                PatternFrequency = RecurrencePatternFrequency.Weekly,
                PatternInterval = 1,
                PatternDaysOfWeek = RecurrencePatternDaysOfWeek.Monday | RecurrencePatternDaysOfWeek.Wednesday | RecurrencePatternDaysOfWeek.Friday,
                OccurrenceStartTime = new DateTime(2024, 1, 1, 9, 0, 0),
                OccurrenceDuration = TimeSpan.FromHours(1),
                RangeStartDate = start,
                RangeLimit = limit,
                RangeMaxOccurrences = 2,
                RangeEndDate = new DateTime(2024, 12, 31)
            }
        };

        // The range starts on Wednesday 3 January, so Monday 1 January is not offered even though
        // the query is before both.
        Assert.Equal(new DateTime(2024, 1, 3, 9, 0, 0), Weekly(new DateTime(2024, 1, 3), RecurrenceRangeLimit.NoLimit).GetNearestEvent(new(), new DateTime(2023, 12, 30)).StartDateTime);
        // With at most two occurrences from 1 January, Monday the 1st and Wednesday the 3rd use up
        // the count, so nothing is left from the 4th.
        Assert.Null(Weekly(new DateTime(2024, 1, 1), RecurrenceRangeLimit.LimitByNumberOfOccurrences).GetNearestEvent(new(), new DateTime(2024, 1, 4)));
    }

    [Fact]
    public void Monthly_FourthTuesdayOnTheLastDayAndNotPastTheEnd()
    {
        Recurrences.EventDetail Monthly(Recurrences.RecurrencePatternType type, Recurrences.RecurrenceRangeLimit limit) => new()
        {
            Recurrence = new Recurrences.EventRecurrence
            {
                PatternFrequency = Recurrences.RecurrencePatternFrequency.Monthly,
                PatternType = type,
                PatternInterval = 1,
                PatternDayOfMonth = 20,
                PatternDaysOfWeek = Recurrences.RecurrencePatternDaysOfWeek.Tuesday,
                PatternOccurrenceOfDayInMonth = Recurrences.RecurrencePatternOccurrenceOfDayInMonth.Fourth,
                OccurrenceStartTime = new DateTime(2023, 1, 1, 14, 0, 0),
                OccurrenceDuration = TimeSpan.FromHours(2),
                RangeStartDate = new DateTime(2023, 1, 1),
                RangeLimit = limit,
                RangeEndDate = new DateTime(2023, 2, 10)
            }
        };

        // Tuesdays of February 2023 fall on the 7th, 14th, 21st and 28th, so the fourth Tuesday is
        // also the month's last day.
        Assert.Equal(new DateTime(2023, 2, 28, 14, 0, 0), Monthly(Recurrences.RecurrencePatternType.Calculated, Recurrences.RecurrenceRangeLimit.NoLimit).GetNearestEvent(new(), new DateTime(2023, 2, 15)).StartDateTime);
        // With the explicit type and PatternDayOfMonth 20, the next date after 25 January would be
        // 20 February, past the 10 February range end, so null is expected.
        Assert.Null(Monthly(Recurrences.RecurrencePatternType.Explicit, Recurrences.RecurrenceRangeLimit.LimitByDate).GetNearestEvent(new(), new DateTime(2023, 1, 25)));
    }

    [Fact]
    public void SecondTuesdayOfTheMonth_UpToThreeTimes()
    {
        var detail = new Recurrences.EventDetail
        {
            Recurrence = new Recurrences.EventRecurrence
            {
                PatternFrequency = Recurrences.RecurrencePatternFrequency.Monthly,
                PatternType = Recurrences.RecurrencePatternType.Calculated,
                PatternInterval = 1,
                PatternDaysOfWeek = Recurrences.RecurrencePatternDaysOfWeek.Tuesday,
                PatternOccurrenceOfDayInMonth = Recurrences.RecurrencePatternOccurrenceOfDayInMonth.Second,
                OccurrenceStartTime = new DateTime(2024, 1, 1, 14, 0, 0),
                OccurrenceDuration = TimeSpan.FromHours(2),
                RangeStartDate = new DateTime(2024, 1, 1),
                RangeLimit = Recurrences.RecurrenceRangeLimit.LimitByNumberOfOccurrences,
                RangeMaxOccurrences = 3,
                RangeEndDate = new DateTime(2024, 12, 31)
            }
        };

        // Second Tuesdays of 2024 are 9 January, 13 February and 12 March. The third and last
        // allowed one is still ahead on 20 February, but from 20 March a fourth would exceed the
        // count.
        Assert.Equal(new DateTime(2024, 3, 12, 14, 0, 0), detail.GetNearestEvent(new(), new DateTime(2024, 2, 20)).StartDateTime);
        Assert.Null(detail.GetNearestEvent(new(), new DateTime(2024, 3, 20)));
    }
}
