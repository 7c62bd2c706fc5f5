/*
 * Loads the user's business period dates in the background, shows them in the period view and
 * writes them back when the view asks to save. Load reads three settings of the BUSINESS_PERIOD
 * object for the connection's user, and each missing one falls back to the bounds of the current
 * year or to today. Opened then sets the session's working date, wires the view's save and
 * calendar events and loads the view. A save writes all three dates as invariant yyyy-MM-dd text
 * and updates the session's working date again.
 */
using System;
using System.Drawing;
using System.Globalization;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Multithreading;
using Allabex.Core.Tasks;
using Allabex.Core.Views;
using Allabex.Core.Views.Objects;
using Allabex.Meta.DomainModels.BusinessPeriodModel;
using Allabex.Meta.Views;

namespace Allabex.Meta.DomainControllers.Presenters
{
    /// <summary>
    /// Shows the working business period (opened with the main menu): the settings BEGIN_DATE, END_DATE
    /// and CURRENT_DATE of the object BUSINESS_PERIOD for the user (dbo.get_val; unset: the current year
    /// and today), saved (dbo.set_val) when the user changes them. The working date is the session's
    /// (<see cref="BusinessPeriod.CurrentDate"/>).
    /// </summary>
    public class BusinessPeriodPresenter : SimplePresenter
    {
        private const string OBJ_CODE = "BUSINESS_PERIOD";

        private IBusinessPeriodView m_view;

        public BusinessPeriodPresenter()
        {
            SimpleModel.Title = "Период обработки документов";
            SimpleModel.BackgroundCommand = Load;
        }

        private DataSource SourceOf()
        {
            // The parent is the data source only when it is a DataSource; any other parent, or
            // none, falls back to the application's main source.
            return Parent as DataSource ?? ApplicationContext.Current.MainDataSource;
        }

        private bool Load(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            var today = DateTime.Today;
            // Each date falls back on its own: with only END_DATE stored, for example, the begin
            // date is January 1 of this year and the current date is today.
            result = new BusinessPeriodOutcome
            {
                BeginDate = GetDate("BEGIN_DATE") ?? new DateTime(today.Year, 1, 1),
                EndDate = GetDate("END_DATE") ?? new DateTime(today.Year, 12, 31),
                CurrentDate = GetDate("CURRENT_DATE") ?? today
            };
            return true;
        }

        private DateTime? GetDate(string propCode)
        {
            var source = SourceOf();
            DateTime date;
            // A value that is unset or cannot be parsed gives null instead of an exception, so the
            // caller's fallback applies; invariant parsing reads the yyyy-MM-dd text that the save
            // writes.
            return DateTime.TryParse(SettingsAdapter.GetValue(new CommandArguments(source), null, OBJ_CODE, propCode, source.ConnectionSettings.UserId),
                CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : null;
        }

        public override void Opened(object result)
        {
            base.Opened(result);
            // Set before the view is built, so the session's working date already matches what the
            // view shows.
            BusinessPeriod.CurrentDate = ((BusinessPeriodOutcome)result).CurrentDate;
            m_view = ViewProvider.ResolveView<IBusinessPeriodView>();
            m_view.OutcomeInfo = new BaseViewableOutcomeInfo { Outcome = result, OutcomeIdentifier = Identifier, DataSource = SourceOf() };
            m_view.BusinessPeriodSave += OnBusinessPeriodSave;
            m_view.ShowCalendar += OnShowCalendar;
            m_view.LoadView(null);
        }

        // The desktop's calendar opens at the box's date; the picked day goes into the box.
        private void OnShowCalendar(object sender, ShowCalendarEventArgs e)
        {
            Action<DateTime> picked = date => m_view.SetDate(e.Source, date);
            TaskProvider.Execute("Core.Calendar.ShowCalendar", e.Date, new Point(e.X, e.Y), picked);
        }

        private void OnBusinessPeriodSave(object sender, EventArgs e)
        {
            // This is the outcome object that Load built and the view edits, so its dates are the
            // ones the user changed.
            var outcome = (BusinessPeriodOutcome)m_view.OutcomeInfo.Outcome;
            var source = SourceOf();
            foreach (var value in new[] { Tuple.Create("BEGIN_DATE", outcome.BeginDate), Tuple.Create("END_DATE", outcome.EndDate), Tuple.Create("CURRENT_DATE", outcome.CurrentDate) })
                SettingsAdapter.SetValue(new CommandArguments(source), null, OBJ_CODE, value.Item1, value.Item2.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), source.ConnectionSettings.UserId);
            // Keeps the session's working date in step with the saved current date.
            BusinessPeriod.CurrentDate = outcome.CurrentDate;
        }
    }
}
