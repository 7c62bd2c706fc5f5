using System;
using System.Drawing;
using Allabex.Core.MonoControls.Grid.Renderers;
using Allabex.Core.Tasks;
using Allabex.Meta.MonoViews.KSControls;

namespace Allabex.Meta.MonoViews.Tasks
{
    /// <summary>
    /// The calendar of a form's date box (<see cref="KSDateTextBox"/>'s calendar button): the picked day is set in the box.
    /// </summary>
    public class CalendarTasks
    {
        [Task("Meta.Calendar.TextBoxCalendarEditor")]
        public static FormCalendar TextBoxCalendarEditor(KSDateTextBox control, DateTime date, Point location)
        {
            return Allabex.Core.MonoViews.Tasks.CalendarTasks.ShowCalendar(date, location, control.SetValue);
        }
    }
}
