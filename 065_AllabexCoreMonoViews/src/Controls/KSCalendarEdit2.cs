/*
 * A year calendar that colours holidays and, when editing is allowed, lets the user switch a day
 * between holiday and normal by double-clicking it. Initialize must run first: it stores the
 * CalendarOutcome and the edit flag, then paints the current year. Scrolling repaints when the
 * shown year changes or January or December comes first. A double-click toggles the day, records
 * the date, recolours the cell and raises CalendarSelectDate. ModifiedYears and Reset work from
 * the list of recorded dates.
 */
using System.Drawing;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinSchedule;
using Year = Allabex.Core.DomainObjects.Year;
using Allabex.Core.MonoViews.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Allabex.Core.Views.Events;

namespace Allabex.Core.MonoViews.Controls
{
    public class KSCalendarEdit2 : SyreTrathViewMulti
    {
        private bool m_allowEdit;
        /// <summary>
        /// Set only by Initialize. OnMouseDoubleClick uses it without a null check, so Initialize
        /// must run before the user can double-click.
        /// </summary>
        private CalendarOutcome m_calendarOutcome;
        /// Default color of day's number
        private readonly Color m_defaultColor;
        /// <summary>
        /// The year whose day types are currently painted. It is null before Initialize, and the
        /// scroll handler checks for that.
        /// </summary>
        private Year m_currentYear;
        /// Event which will fire on double click
        public event EventHandler<SelectDateCalendarEventArgs> CalendarSelectDate;

        public Year CurrentYear
        {
            get { return m_currentYear; }
        }

        /// <summary>
        /// Distinct years of the recorded dates, in first-seen order. For example, two changes in
        /// one year and one in the next give two entries.
        /// </summary>
        public List<int> ModifiedYears
        {
            get
            {
                return m_changedDates.Select(dateTime => dateTime.Year).Distinct().ToList();
            }
        }

        /// Keeps track of dates, which were editted
        private readonly List<DateTime> m_changedDates = new List<DateTime>();

        #region Required Designer variable
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MonoCalendarInfo ultraCalendarInfo;
        private MonoCalendarLook ultraCalendarLook;
        #endregion
        #region Constructor
        public KSCalendarEdit2()
        {
            // This call is required by the Visual Designer.
            InitializeComponent();
            // Taken right after InitializeComponent, before any day is painted. It is used to
            // restore the colour of days switched back to normal.
            m_defaultColor = ultraCalendarLook.DaysOfYearLook[2, 30].Appearance.ForeColor;
        }
        #endregion //Constructor

        #region Methods
        /// <summary>
        /// Forgets the recorded dates without restoring any day types or colours.
        /// </summary>
        public void ResetChangedDates()
        {
            m_changedDates.Clear();
        }

        public void Initialize(CalendarOutcome outcome, bool allowEdit)
        {
            m_allowEdit = allowEdit;
            m_calendarOutcome = outcome;
            DateTime dateTime = DateTime.Today;
            m_currentYear = m_calendarOutcome.GetYear(DateTime.Now.Year);
            m_currentYear = m_calendarOutcome.GetYear(dateTime.Year);
            // Paints the whole year through CalendarUtils2, passing the current month and the
            // captured default colour.
            CalendarUtils2.PaintYear(m_calendarOutcome, m_currentYear, ultraCalendarLook, dateTime.Month, m_defaultColor);
        }

        protected override void OnBeforeMonthScroll(BeforeMonthScrollEventArgs e)
        {
            base.OnBeforeMonthScroll(e);
            if (m_currentYear == null) return;
            int newYear = e.NewFirstMonth.Year.YearNumber;
            int newMonth = e.NewFirstMonth.MonthNumber;
            // Repaints when the first shown month falls in another year, or is January or
            // December. For example, scrolling from February to January of the same year repaints,
            // while scrolling from March to April does not.
            if (newYear != m_currentYear.Number || newMonth == 1 || newMonth == 12)
            {
                m_currentYear = m_calendarOutcome.GetYear(newYear);
                CalendarUtils2.PaintYear(m_calendarOutcome, m_currentYear, ultraCalendarLook, newMonth,
                                         m_defaultColor);
            }
        }

        protected override void OnMouseDoubleClick(MonoMouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Only the left button is handled, and only a double-click over a day does anything.
            if (e.Button != MonoMouseButtons.Left) return;
            Day day = GetDayFromPoint(e.Location);
            if (day == null) return;
            Year currentYear = m_calendarOutcome.GetYear(day.Date.Year);
            // The day type is toggled only in edit mode. The event below is still raised when
            // editing is off.
            if (m_allowEdit)
                ChangeDayType(day.Date);
            // Subscribers receive the clicked date whether or not the day was toggled.
            if (CalendarSelectDate != null)
            {
                CalendarSelectDate(this, new SelectDateCalendarEventArgs { SelectDate = day.Date });
            }
        }

        private void ChangeDayType(DateTime date)
        {
            // Uses the Year held in the cell's Tag, or the current year when the Tag is null.
            Year year = (Year)(ultraCalendarLook.DaysOfYearLook[date.Month, date.Day]).Tag ?? m_currentYear;
            // Holiday becomes Normal, and any other type becomes Holiday.
            year[date.Month, date.Day] = year[date.Month, date.Day] == Year.DayType.Holiday ? Year.DayType.Normal : Year.DayType.Holiday;
            
            KeepChanges(date);
            // Holidays are drawn red, and other days get the captured default colour.
            ultraCalendarLook.DaysOfYearLook[date.Month, date.Day].Appearance.ForeColor = year[date.Month, date.Day] ==
                                                                                          Year.DayType.Holiday
                                                                                              ? Color.Red
                                                                                              : m_defaultColor;
        }

        /// <summary>
        /// Toggles membership: a date already in the list is removed, otherwise it is added.
        /// Double-clicking the same day twice therefore leaves it unrecorded, since it is back to
        /// its earlier type.
        /// </summary>
        private void KeepChanges(DateTime date)
        {
            if (m_changedDates.Contains(date))
            {
                m_changedDates.Remove(date);
                return;
            }
            m_changedDates.Add(date);
        }

        /// <summary>
        /// Restores the current year's default day types and drops only that year's recorded dates.
        /// Changes to other years stay listed, and m_currentYear must be set by Initialize first.
        /// </summary>
        public void Reset()
        {
            m_currentYear.SetDefaultDays();
            // Iterates over a copy, because removing from m_changedDates while enumerating it
            // directly would throw.
            foreach (var dateTime in m_changedDates.ToList())
            {
                if (dateTime.Year == m_currentYear.Number)
                    m_changedDates.Remove(dateTime);
            }
        }

        #endregion //Methods

        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion //Dispose

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ultraCalendarLook = new MonoCalendarLook(components);
            ultraCalendarInfo = new MonoCalendarInfo(components);
            ((ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            // 
            // CalendarEdit2
            // 
            BackColor = SystemColors.Control;
            CalendarInfo = ultraCalendarInfo;
            CalendarLook = ultraCalendarLook;
            Size = new Size(146, 130);
            ((ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
        }
        #endregion //Component Designer generated code

    }
}
