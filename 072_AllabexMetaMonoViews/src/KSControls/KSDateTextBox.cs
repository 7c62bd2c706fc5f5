/*
 * Adds a calendar button to a date text box when the box is initialized. Clicking the button reads
 * the current text as a date and runs a named calendar task, passing this control, that date and a
 * screen position near the mouse cursor. SetValue writes a date back into the text.
 */
#region Using
using System;
using System.Collections.Generic;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using Allabex.Core.MonoViews.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Core.Tasks;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.ResourceProvider;
#endregion

namespace Allabex.Meta.MonoViews.KSControls
{
    /// <summary>
    /// Элемент управления на метасхеме.
    /// Отображает текстовую информацию типа "Дата".
    /// </summary>
    public class KSDateTextBox : KSTextBox2, IDateControl
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        public KSDateTextBox() :
            base()
        {
        }

        /// <summary>
        /// Дополнительная инициализация.
        /// </summary>
        public override void Initialize()
        {
            AddButtonCalendar();
        }

        /// <summary>
        /// Добавление кнопки с календарем.
        /// </summary>
        public void AddButtonCalendar()
		{
			var buttonCalendar = new MonoEditorButton("calendar")
			{
				Appearance =
				{
					Image = ResourceProvider.LoadImage("calendar"),
					ImageHAlign = MonoHAlign.Center,
				}
			};
			buttonCalendar.Click += OnButtonCalendarClick;
			// The button is added on each call to Initialize, so it appears only after Initialize
			// has run.
			ButtonsRight.Add(buttonCalendar);
        }

		private void OnButtonCalendarClick(object sender, MonoEditorButtonEventArgs e)
		{
			// Text is parsed with the current culture; if it does not parse, date keeps its
			// default value, DateTime.MinValue, and that value is still passed on.
			DateTime.TryParse(Text, out DateTime date);

			var loc = MonoCursor.Position;
			// The position is the cursor shifted 140 left and 8 down, so a cursor at (500, 300)
			// gives (360, 308).
			TaskProvider.Tasks["Meta.Calendar.TextBoxCalendarEditor"].Execute(new Dictionary<string, object>
			{
				{ "control", this }
				,{ "date", date }
				,{ "location", new System.Drawing.Point(loc.X - 140, loc.Y + 8) }
			});
		}

        /// <summary>
        /// Установка значения в формате даты
        /// </summary>
        /// <param name="value">Новое значение</param>
		public void SetValue(DateTime value)
        {
            // Uses the current culture's short date pattern, so any time of day is dropped from
            // the text.
            Text = value.ToShortDateString();
        }
    }
}
