using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Meta.MonoViews.Forms;
using Allabex.Meta.MonoViews.KSControls;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.MonoViews.Tests
{
    // 072's controls in edge cases: autocomplete, a field placed by percent width, the calendar's days off and
    // a new schedule's name over a proxy.
    public class MetaControlsEdgeCasesTests
    {
        private class TestContext : ApplicationContext
        {
        }

        // Autocomplete filters its list by the text typed before the cursor, a bracket too (it threw and showed every row).
        [Fact]
        public void AutoCompleteFiltersByTheTextBeforeTheCursor()
        {
            Application.Init();
            var table = new DataTable();
            table.Columns.Add("CODE");
            table.Rows.Add("a[1]");
            table.Rows.Add("b2");
            var list = new KSAutoCompleteData { DataSource = table.DefaultView };
            list.Initialize(new MonoTextEditor { Text = "a[1x" }, "CODE");
            list.CursorPosition = 4;

            list.FilterData(false);

            Assert.Equal(1, table.DefaultView.Count);
        }

        // A field half the container wide, placed far right, ends at the container's edge (its width went negative).
        [Fact]
        public void PercentWidthFieldEndsAtTheContainersEdge()
        {
            Application.Init();
            var field = new KSTextBox2 { Schema = new ControlSchema2 { Attributes = new SerializableDictionary<string, string> { { "width", "50%" } } }, Left = 250 };

            field.AdjustRateSize(new Size(400, 300));

            Assert.Equal(146, field.Width);
        }

        // A calendar set to a date shows it and tells the year's days off (every day was a workday).
        [Fact]
        public void CalendarSetToADateTellsTheDaysOff()
        {
            Application.Init();
            var previous = CalendarModel.CalendarOutcome;
            CalendarModel.CalendarOutcome = new CalendarOutcome();
            try
            {
                var calendar = new KSCalendar2();
                calendar.Initialize(new DateTime(2025, 3, 3));

                Assert.Equal(new DateTime(2025, 3, 3), calendar.Value);
                Assert.Equal(Year.DayType.Holiday, calendar.GetDayType(new DateTime(2025, 3, 8)));
            }
            finally
            {
                CalendarModel.CalendarOutcome = previous;
            }
        }

        // Over a proxy a new schedule's name can still be typed (the placeholder locked it).
        [Fact]
        public void NewScheduleNameStaysEditableOverAProxy()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var previous = ApplicationContext.Current.ConnectionSettings.DataSourceType;
            ApplicationContext.Current.ConnectionSettings.DataSourceType = Allabex.DbClient.DataSourceTypes.Proxy;
            var form = new ServerJobSchedulerForm(ServerJobSchedulerForm.GetScheduler(null, 7));
            try
            {
                typeof(MonoForm).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
            }
            finally
            {
                ApplicationContext.Current.ConnectionSettings.DataSourceType = previous;
            }

            Assert.False(((MonoTextEditor)typeof(ServerJobSchedulerForm).GetField("uteName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).ReadOnly);
        }
    }
}
