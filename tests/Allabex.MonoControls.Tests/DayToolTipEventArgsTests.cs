using System;
using Allabex.Core.MonoControls.MonoWinSchedule;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class DayToolTipEventArgsTests
	{
		static DayToolTipEventArgsTests()
		{
			MonoApplication.Init();
		}

		// A tooltip handler reads the day of the date the args were raised for.
		[Fact]
		public void Day_IsTheDayOfTheDateFromTheControlsCalendarInfo()
		{
			var view = new SyreTrathViewMulti();
			var date = new DateTime(2024, 3, 15);

			Day day = new DayToolTipEventArgs(date, "tip", view).Day;

			Assert.Equal(date, day.Date);
			Assert.Same(view.CalendarInfo.GetDay(date, false), day);
		}
	}
}
