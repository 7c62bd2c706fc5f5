using System;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Reflection;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid.Renderers;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.Tasks;
using Allabex.Core.Tasks;
using Allabex.Core.Utils.PropertyBag;
using Allabex.Meta.MonoViews;
using Allabex.Meta.MonoViews.KSControls;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    public class CalendarTasksTests
    {
        // A property grid's date editor opens 065's calendar at the value; a picked day is set on the property.
        [Fact]
        public void PropertyDateEditorSetsThePickedDay()
        {
            Application.Init();
            TaskProvider.RegisterTasks(typeof(CalendarTasks).Assembly);
            DateTime? saved = null;
            var bag = new PropertyBag();
            bag.Properties.Add(new PropertySpec("Date", typeof(DateTime), null, null, null));
            bag.SetValue += (s, e) => saved = (DateTime)e.Value;
            var descriptor = TypeDescriptor.GetProperties(bag)[0];
            var context = new PropertyEditorsTests.Context(descriptor);
            var form = Opened(() => new Allabex.Core.MonoViews.UIEditors.DateTimeEditor().EditValue(context, context, new DateTime(2024, 3, 5)));
            Assert.Equal(new DateTime(2024, 3, 5), form.Calendar.Date);
            Assert.Null(saved);
            form.Calendar.SelectDay(20);
            Assert.Equal(new DateTime(2024, 3, 20), saved);
            form.PopDown();
        }

        // A Meta form's date box's calendar button (tasks registered by the Meta add-in's start) sets the picked day in the box.
        [Fact]
        public void DateBoxCalendarButtonSetsThePickedDay()
        {
            Application.Init();
            new MetaMonoStartupExtension().InitModule();
            var box = new KSDateTextBox();
            box.Initialize();
            box.SetValue(new DateTime(2024, 3, 5));
            var click = typeof(MonoEditorButtonBase).GetMethod("PerformClick", BindingFlags.Instance | BindingFlags.NonPublic);
            var form = Opened(() => click.Invoke(box.ButtonsRight["calendar"], null));
            form.Calendar.SelectDay(20);
            Assert.Equal(new DateTime(2024, 3, 20).ToShortDateString(), box.Text);
            form.PopDown();
        }

        // The calendar window the action opens (it is shown without waiting for a pick).
        private static FormCalendar Opened(Action action)
        {
            var before = Gtk.Window.ListToplevels();
            action();
            return (FormCalendar)Gtk.Window.ListToplevels().Single(w => w is FormCalendar && Array.IndexOf(before, w) < 0);
        }
    }
}
