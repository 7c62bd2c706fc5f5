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
        var relDate = new DateTime(2024, 1, 4, 10, 30, 0);

        Assert.Equal(new DateTime(2024, 1, 5, 9, 0, 0), detail.GetNearestEvent(new List<EventDetail>(), relDate).StartDateTime);
        var moved = new List<EventDetail> { new(new DateTime(2024, 1, 5, 9, 0, 0), new DateTime(2024, 1, 5, 10, 0, 0)) };
        Assert.Equal(new DateTime(2024, 1, 7, 10, 0, 0), detail.GetNearestEvent(moved, relDate).EndDateTime);

        var read = EventDetail.LoadFromJson(detail.SaveToJson());
        Assert.Equal(RecurrencePatternFrequency.Daily, read.Recurrence.PatternFrequency);
        Assert.Equal(detail.Recurrence.OccurrenceStartTime, read.Recurrence.OccurrenceStartTime);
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

        Assert.Equal(new DateTime(2024, 3, 12, 14, 0, 0), detail.GetNearestEvent(new(), new DateTime(2024, 2, 20)).StartDateTime);
        Assert.Null(detail.GetNearestEvent(new(), new DateTime(2024, 3, 20)));
    }
}
