/*
 * Extends a calendar combo so that days are painted by type, one year at a time, from the shared
 * CalendarModel.CalendarOutcome. Initialize(DateTime) sets the value, loads the outcome through
 * Initialize(), and paints the year that contains the date. Until then, GetDayType answers Workday
 * and ChangeDate does nothing. ChangeDate repaints only when the year changes, and key presses are
 * filtered so letters and whitespace are not typed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoControls.MonoWinSchedule;
using Year = Allabex.Core.DomainObjects.Year;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainModels;
using Allabex.Core;

namespace Allabex.Meta.MonoViews.KSControls
{
    public class KSCalendar2 : MonoCalendarCombo
    {
        private CalendarOutcome m_calendarOutcome;
        private readonly Color m_defaultColor;
        private Year m_currentYear;
        private MonoCalendarLook ultraCalendarLook;
        private IContainer components = null;

        /// <summary>
        /// Включает отображение выбранного нерабочего дня красным цветом 
        /// </summary>
        [Description("Отображает выбранный нерабочий день красным цветом")]
        [DefaultValue(false)]
        public bool RedInput { get; set; }

        public KSCalendar2()
        {
            InitializeComponent();
        }

        public void Initialize(DateTime date)
        {
            Value = date;
            Initialize();
            if (m_calendarOutcome == null)
                return;

            // Caches the year so GetDayType and ChangeDate can compare against it and fetch again
            // only when the year differs.
            m_currentYear = m_calendarOutcome.GetYear(date.Year);
            CalendarUtils2.PaintYear(m_calendarOutcome, m_currentYear, ultraCalendarLook, date.Month, m_defaultColor);
        }

        public void Initialize()
        {
            // Nothing is loaded in the designer, so the outcome stays null and later painting is
            // skipped.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;
            
            m_calendarOutcome = CalendarModel.CalendarOutcome;
            if (m_calendarOutcome == null)
                return;

            if (RedInput)
                PaintText();
        }

        private void PaintText()
        {
        }

        /// <summary> Возвращает тип дня </summary>
        public Year.DayType GetDayType(DateTime date)
        {
            if (m_currentYear == null)
                return Year.DayType.Workday;

            // For example, with 2023 cached and a date in 2024, the 2024 year is fetched and
            // replaces the cache without any repaint.
            if (m_currentYear.Number != date.Year)
                m_currentYear = m_calendarOutcome.GetYear(date.Year);

            return m_currentYear[date.Month, date.Day];
        }

        /// <summary> Смена даты </summary>
        public void ChangeDate()
        {
        }

        public void ChangeDate(int newYear, int newMonth)
        {
            if (m_currentYear == null)
                return;

            // A month change within the cached year repaints nothing; only a new year is fetched
            // and painted, with newMonth passed along.
            if (newYear != m_currentYear.Number)
            {
                m_currentYear = m_calendarOutcome.GetYear(newYear);
                CalendarUtils2.PaintYear(m_calendarOutcome, m_currentYear, ultraCalendarLook, newMonth, m_defaultColor);
            }
        }

        protected override void OnKeyPress(MonoKeyPressEventArgs e)
        {
            // The base handler runs first, so the code below can override its Handled value. A
            // character that is not a digit, the separator, a letter or whitespace keeps whatever
            // the base set.
            base.OnKeyPress(e);
            // Digits and the current culture's date separator are let through here and go no
            // further in this method.
            if (char.IsDigit(e.KeyChar) 
              || string.Compare(e.KeyChar.ToString(), CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator, true) == 0)
            {
                e.Handled = false;
                return;
            }

            // Letters and whitespace are marked handled, so they are not typed.
            if (char.IsLetter(e.KeyChar) || char.IsWhiteSpace(e.KeyChar))
                e.Handled = true;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (RedInput)
                PaintText();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The look created here is kept in a field and assigned as CalendarLook, so PaintYear
        /// colours the same look this combo displays.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ultraCalendarLook = new MonoCalendarLook(components);
            CalendarLook = ultraCalendarLook;
            ForeColor = Color.DarkBlue;
            Size = new Size(123, 21);
        }
    }
}
