using System;
using System.ComponentModel;
using System.Drawing;

using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinSchedule;
using Year = Allabex.Core.DomainObjects.Year;

namespace Allabex.Core.MonoViews.Controls
{
    /// <summary>
    /// Настраиваемый календарь
    /// </summary>
    public class KSCalendar2 : MonoCalendarCombo
    {
        /// <summary>
        /// Holds the source of years for lookups. OnValueChanged and both lookup methods skip their
        /// work while it or m_currentYear is null.
        /// </summary>
        private CalendarOutcome m_calendarOutcome;
        private readonly Color m_defaultColor;
        private Year m_currentYear;
        private MonoCalendarLook ultraCalendarLook;
        private IContainer components = null;

        /// <summary>
        /// Отображает выбранный нерабочий день красным цветом
        /// </summary>
        [DefaultValue(false),
        Description("Отображает выбранный нерабочий день красным цветом")]
        public bool RedInput { get; set; }

        /// <summary>
        /// Calendar
        /// </summary>
        public KSCalendar2()
        {
            // Вызов обязательно для дизайнера компонентов
            InitializeComponent();

            // At design time the calendar look is not read, so m_defaultColor keeps its default
            // value there.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) 
                return;

            // Takes the normal day text colour from one sample cell of the calendar look, indexed
            // [2, 30].
            m_defaultColor = ultraCalendarLook.DaysOfYearLook[2, 30].Appearance.ForeColor;
        }

        /// <summary>
        /// Value changed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);

            if (m_calendarOutcome == null) return;

            ChangeDate();
        }

        /// <summary>
        /// Initialize value
        /// </summary>
        /// <param name="date"></param>
        public void Initialize(DateTime date)
        {
            Value = date;
            Initialize();
            m_calendarOutcome = Allabex.Core.DomainModels.CalendarModel.CalendarOutcome;
            if (m_calendarOutcome != null)
                m_currentYear = m_calendarOutcome.GetYear(date.Year);
        }

        /// <summary>
        /// Для нерабочих дней
        /// </summary>
        public void Initialize()
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return;
        }

        /// <summary>
        /// Paint text
        /// </summary>
        private void PaintText()
        {
        }

        /// <summary>
        /// Возвращает тип выбранной даты
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public Year.DayType GetDayType(DateTime date)
        {
            // Returns None until a year has been loaded, so callers must handle None as "unknown".
            if (m_currentYear == null) return Year.DayType.None;

            // The loaded year is cached and replaced only when a date in another year is asked
            // for, so repeated lookups within one year reuse it.
            if (m_currentYear.Number != date.Year)
            {
                // Needs m_calendarOutcome to be set whenever m_currentYear is, or this throws
                // NullReferenceException.
                m_currentYear = m_calendarOutcome.GetYear(date.Year);
            }

            return m_currentYear[date.Month,date.Day];
        }
        
        /// <summary>
        /// Определить выходной ли день выбран
        /// </summary>
        public void ChangeDate()
        {
        }

        /// <summary>
        /// Изменить год
        /// </summary>
        public void ChangeDate(int newYear, int newMonth)
        {
            // Changing year does nothing until a first year has been loaded. The month argument
            // does not affect which year is fetched.
            if (m_currentYear == null) return;
            if (newYear != m_currentYear.Number)
            {
                m_currentYear = m_calendarOutcome.GetYear(newYear);
            }

            ChangeDate();
        }

        /// <summary>
        /// Метод вызывает событие TextChanged
        /// </summary>
        /// <param name="e">Объект EventArgs , содержащий данные о событии</param>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            // Text is repainted only when RedInput is on. With the default of false, text changes
            // go no further than the base handler.
            if (RedInput)
            {
                PaintText();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            MonoAppearance appearance1 = new MonoAppearance();
            this.ultraCalendarLook = new MonoCalendarLook(this.components);
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.CalendarLook = this.ultraCalendarLook;
            appearance1.ForeColor = System.Drawing.Color.DarkBlue;
            this.Size = new System.Drawing.Size(123, 21);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
