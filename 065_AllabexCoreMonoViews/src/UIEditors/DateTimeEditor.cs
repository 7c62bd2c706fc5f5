using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Allabex.Core.MonoControls;
using Allabex.Core.Tasks;
using Allabex.Core.Utils.PropertyBag;
using System.Collections.Generic;

namespace Allabex.Core.MonoViews.UIEditors
{
    /// <summary>
    /// Визуальный редактор для DateTime2
    /// </summary>
    public class DateTimeEditor : UITypeEditor
    {
        public DateTimeEditor()
        {
        }

        /// <summary>
        /// переопределение метода UITypeEditor для запуска окошка мини-календаря
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null)
            {
                // The cast throws if the grid supplies any other descriptor type, so this editor
                // only suits PropertySpecDescriptor properties.
                var propDesc = (PropertySpecDescriptor)context.PropertyDescriptor;
                var editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (editorService != null)
                {
                    // если значения для даты нету - заполняем сегодняшней датой
                    DateTime date = value != null ? ((DateTime)value) : DateTime.Today;
                    // позиция курсора
                    Point point = MonoCursor.Position;
                    // запускаем задачу с календарем
                    var task = TaskProvider.Tasks["Core.Settings.CalendarEditor"];

                    var parameters = new Dictionary<string, object>();
                    parameters.Add("propDesc", propDesc);
                    parameters.Add("date", date);
                    // Opens the calendar 140 px left of and 8 px below the cursor; a cursor at
                    // (500, 300) gives (360, 308).
                    parameters.Add("location", new Point(point.X - 140 /* ширина календаря как минимум */, point.Y + 8));

                    task.Execute(parameters);
                }
            }
            // The base call hands back the incoming value unchanged, so the grid gets no date from
            // this method.
            return base.EditValue(context, provider, value);
        }

        /// <summary>
        /// Отключаем использование события UITypeEditorEditStyle.DropDown и переключаемся на вызов модального окна
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the grid show a button; with no context the base style applies.
            return context != null ? UITypeEditorEditStyle.Modal : base.GetEditStyle(context);
        }

    }   
}
