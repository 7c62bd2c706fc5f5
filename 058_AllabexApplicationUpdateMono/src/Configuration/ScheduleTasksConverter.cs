/*
 * Converts a schedule's tasks to and from a single string of times separated by ';'. ConvertFrom
 * parses each part as a TimeSpan in the invariant culture and wraps it in a ScheduleTask.
 * ConvertTo writes each task's Time in the constant "c" format. Sources and targets other than
 * string go to the base TypeConverter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Allabex.ApplicationUpdate.Mono.Scheduler;

namespace Allabex.ApplicationUpdate.Mono.Configuration
{
    /// <summary>
    /// Writes the tasks of a schedule element as their times ("08:00:00;17:30:00") and reads them
    /// back; an empty value is no list.
    /// </summary>
    public class ScheduleTasksConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text == null)
                return base.ConvertFrom(context, culture, value);
            // An empty string gives null, not an empty list.
            if (text.Length == 0)
                return null;
            // "08:00:00;17:30:00" gives two tasks at 8:00 and 17:30. An empty part, such as the
            // one after a trailing ';', makes TimeSpan.Parse throw.
            return text.Split(';').Select(time => new ScheduleTask(TimeSpan.Parse(time, CultureInfo.InvariantCulture))).ToList();
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType != typeof(string))
                return base.ConvertTo(context, culture, value, destinationType);
            var tasks = value as List<ScheduleTask>;
            // Any value that is not a List<ScheduleTask>, null included, becomes an empty string,
            // which ConvertFrom reads back as null.
            return tasks == null ? string.Empty : string.Join(";", tasks.Select(task => task.Time.ToString("c")).ToArray());
        }
    }
}
