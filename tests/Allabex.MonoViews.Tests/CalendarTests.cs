using System;
using System.Linq;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Controls;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    public class CalendarTests
    {
        // The holiday calendar opens on this year; a reset gives the year back its default days:
        // weekends off, other dates working days, and no type for a date that does not exist.
        [Fact]
        public void HolidayCalendarResetGivesTheYearItsDefaultDays()
        {
            Application.Init();
            var number = DateTime.Today.Year;
            var january = Enumerable.Range(1, 7).Select(day => new DateTime(number, 1, day)).ToList();
            var saturday = january.First(d => d.DayOfWeek == DayOfWeek.Saturday).Day;
            var tuesday = january.First(d => d.DayOfWeek == DayOfWeek.Tuesday).Day;
            var outcome = new CalendarOutcome();
            var year = outcome.GetYear(number);
            year[1, tuesday] = Year.DayType.Holiday;
            year[1, saturday] = Year.DayType.Workday;
            var calendar = new KSCalendarEdit2();
            calendar.Initialize(outcome, true);

            Assert.Same(year, calendar.CurrentYear);
            calendar.Reset();

            Assert.Equal(Year.DayType.Normal, year[1, tuesday]);
            Assert.Equal(Year.DayType.Holiday, year[1, saturday]);
            Assert.Equal(Year.DayType.None, year[2, 30]);
            calendar.Dispose();
        }
    }
}
