using System;
using System.Drawing;
using Allabex.Core.MonoControls.Grid.Renderers;
using Allabex.Core.Tasks;
using Allabex.Core.Utils.PropertyBag;

namespace Allabex.Core.MonoViews.Tasks
{
    /// <summary>
    /// The calendar pop-up the date editors open (064's grid-cell calendar): it shows the date at the location
    /// and hands each picked day on; a click outside closes it.
    /// </summary>
    public class CalendarTasks
    {
        /// <summary>
        /// Calendar of a property grid's date property: the picked day is set on the property.
        /// </summary>
        [Task("Core.Settings.CalendarEditor")]
        public static FormCalendar CalendarEditor(PropertySpecDescriptor propDesc, DateTime date, Point location)
        {
            return ShowCalendar(date, location, picked => propDesc.SetValue(null, picked));
        }

        /// <summary>
        /// Calendar of a view's date box (072's business period toolbar): each picked day is handed on.
        /// </summary>
        [Task("Core.Calendar.ShowCalendar")]
        public static FormCalendar ShowCalendar(DateTime date, Point location, Action<DateTime> picked)
        {
            var form = new FormCalendar();
            form.Calendar.Date = date;
            form.Calendar.DaySelected += (s, e) => picked(form.Calendar.Date);
            form.Move(location.X, location.Y);
            form.ShowAll();
            return form;
        }
    }
}
