/*
 * Shows collection statistics for reports and answers to the user's view commands. On update, it
 * copies the model's identifier, fills it with the forms, users and statuses chosen in the model
 * and the view's organization detail flag, and hands it to the model. It then runs a background
 * step that fills the model's chart data with one query chosen by the view's statistics mode. The
 * presenter is tied to a shared report navigation presenter: it animates, reloads, unfreezes and
 * closes that presenter's view along with its own lifecycle. On request it also builds an HTML
 * protocol from the view's chart data and the current filters and shows it.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Report
{
    #region Import Section

    using System;
    using System.Text;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data;

    using Allabex.Svod.Views.UI.Report;
    using Allabex.Svod.Views.UI;
    using Allabex.Svod.DomainModels.Report;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
    using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
    using Allabex.Svod.Utils;
    using Allabex.Svod.Utils.Html;
    using Allabex.Svod.Utils.Utils;
    using Allabex.Svod.Utils.Structures;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
    using Allabex.Svod.Views.UI.Abstract;

    using Allabex.Core;
    using Allabex.Core.Utils;
    using Allabex.Core.Views.Events;
    using Allabex.Core.Multithreading;
    using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
    using Allabex.Core.DomainControllers.Abstract.Multithreading;
    using Allabex.Core.DomainControllers.Abstract.Select;
    using Allabex.Core.Collections;

    #endregion

    public class ReportStatisticsPresenter
        : BaseSvodSimplePresenter<IReportStatisticsView, ReportStatisticsModel>
    {
        #region Public Methods

        #region ViewEvents

        /// <summary>
        /// Calls the base subscription first, then attaches the three statistics handlers.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            this.View.ReloadStatistics += View_ReloadStatistics;
            this.View.UpdateStatistics += View_UpdateStatistics;
            this.View.About += View_About;
        }

        /// <summary>
        /// Detaches handlers in the reverse order of subscription, so the base class tears down
        /// last.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            this.View.ReloadStatistics -= View_ReloadStatistics;
            this.View.UpdateStatistics -= View_UpdateStatistics;
            this.View.About -= View_About;

            base.UnsubscribeFromViewEvents();
        }

        #endregion

        #region GetSelectablePresenterKey

        /// <summary>
        /// Builds the key for a drill-down from a chart, and only for the
        /// "ID_SHOW_STATISTICS_ORGANIZATIONS" relation. Any other relation returns null. So does
        /// that relation when the view is in a mode other than OrganizationsStat or KSStatus,
        /// because the inner switch breaks out to the final return null.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case "ID_SHOW_STATISTICS_ORGANIZATIONS":
                    {
                        // The dictionary presenter gets the same period, mode, budget tree links
                        // and selected forms that produced the statistics, so its list matches the
                        // chart the user clicked.
                        List<FormStatisticsContext> forms = this.SimpleModel.GetForms();

                        BaseDictionaryIdentifier2 baseDic = new BaseDictionaryIdentifier2();

                        SerializableDictionary<string, object> parameters = new SerializableDictionary<string, object>();
                        parameters.Add("PERIOD_TYPE", this.SimpleModel.Identifier.PeriodType);
                        parameters.Add("PERIOD_NUMBER", this.SimpleModel.Identifier.PeriodNumber);
                        parameters.Add("YEAR", this.SimpleModel.Identifier.Year);
                        parameters.Add("TMODE", this.View.StatMode);
                        parameters.Add("BUDGET_LINK", this.SimpleModel.Identifier.GetBudgetTreeLinks());
                        parameters.Add("FORMS", forms);
                        // AdditionalParams and parameters are the same dictionary, so the
                        // mode-specific entries added below land in the object passed to the key.
                        baseDic.AdditionalParams = parameters;

                        switch (this.View.StatMode)
                        {
                            case StatMode.OrganizationsStat:
                                {
                                    // In organization mode, the clicked value is converted to an
                                    // int and passed as a saved form status link.
                                    baseDic.AdditionalParams.Add("LINK_SAVED_FORM_STATUS",
                                        Convert.ToInt32(selectingViewArgs.Current));
                                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2),
                                        selectingViewArgs.RelationID, baseDic);
                                }
                            case StatMode.KSStatus:
                                {
                                    // In KSStatus mode, the clicked value is passed through
                                    // unconverted under CHECK_SUMS.
                                    baseDic.AdditionalParams.Add("CHECK_SUMS",
                                        selectingViewArgs.Current);
                                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2),
                                        selectingViewArgs.RelationID, baseDic);
                                }

                            default:
                                break;
                        }
                        break;
                    }
                default:
                    return null;
            }

            return null;
        }

        #endregion

        #region OnOpened

        /// <summary>
        /// The navigation view is animated before the base open handling runs. With no navigation
        /// presenter, the call is skipped.
        /// </summary>
        public override void OnOpened(Allabex.Core.Views.ViewStates.IViewState viewState)
        {
            if (this.NavigationView != null)
            {
                this.NavigationView.Animate(false, true);
            }

            base.OnOpened(viewState);
        }

        #endregion

        #region OnReloaded

        public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
        {
            if (this.NavigationView != null)
            {
                // The second Animate argument is false only when this view is shown modally and
                // true in every other show mode.
                this.NavigationView.Animate(false, !Equals(this.ViewContext.ViewShowMode,
                    Allabex.Core.Views.Abstract.ViewContext.ViewShowMode.Modal));
            }

            base.OnReloaded(sender, args);
        }

        #endregion

        #region OnClosed

        /// <summary>
        /// The navigation view is closed before base close handling. So closing the statistics view
        /// also closes the shared navigation view.
        /// </summary>
        public override void OnClosed()
        {
            if (this.NavigationView != null)
                this.NavigationView.CloseView();

            base.OnClosed();
        }

        #endregion

        #endregion

        #region Protected Methods

        /// <summary>
        /// If building this view fails, the navigation view is unfrozen first so it does not stay
        /// blocked, and then the base failure handling runs.
        /// </summary>
        protected override void OnBuildFailed(object sender, Exception error)
        {
            TryUnFreezeNavigationPresenter();
            base.OnBuildFailed(sender, error);
        }

        #endregion

        /// <summary>
        /// Each read calls ReportNavigationPresenter.GetInstance again for this data source in
        /// Navigation mode. Nothing is cached in this class, and the result may be null.
        /// </summary>
        private ReportNavigationPresenter NavigationPresenter
        {
            get
            {
                return ReportNavigationPresenter.GetInstance(this.DataSource,
                    Allabex.Svod.Utils.Enums.ReportNavigationMode.Navigation);
            }
        }

        /// <summary>
        /// Null when there is no navigation presenter. Callers check for null before using it.
        /// </summary>
        private Allabex.Svod.Views.UI.Report.TaskList.IReportNavigationView NavigationView
        {
            get
            {
                return this.NavigationPresenter == null ? null : this.NavigationPresenter.View;
            }
        }

        private void TryUnFreezeNavigationPresenter()
        {
            // При фатальных ошибках, возникших в открытии этой вьюхи, нам требуется снять блокировку
            // с представления навигации, если же у нас мобильное приложение, ничего такого делать не нужно
            if (ApplicationContext.Current.ApplicationType == Allabex.Core.ApplicationType.Mobile)
                return;

            // The property is read into a local once, so GetInstance is not called twice for the
            // check and the call.
            var navigationView = this.NavigationView;

            if (navigationView != null)
                navigationView.UnFreeze();
        }

        #region ViewEvents

        /// <summary>
        /// Reload is delegated to the navigation presenter rather than to this presenter. Nothing
        /// happens when no instance exists.
        /// </summary>
        private void View_ReloadStatistics(IReportStatisticsView sender, Allabex.Core.Views.Events.ViewEventArgs args)
        {
            var succ = this.NavigationPresenter;

            if (succ != null)
                succ.BeginReload();
        }

        private void View_UpdateStatistics(IReportStatisticsView sender, ViewEventArgs args)
        {
            // The old chart data is cleared before the new query starts. If the current mode has
            // no branch in the background handler, the data stays null.
            this.SimpleModel.ChartData = null;

            // The identifier is cloned and the clone is changed, so the model's current identifier
            // is left untouched until ModifyOutcomeIdentifier gets the new one.
            ReportStatisticsIdentifier newIdentifier =
                (ReportStatisticsIdentifier)this.SimpleModel.Identifier.Clone();
            newIdentifier.FormLinks = this.SimpleModel.GetForms();
            newIdentifier.UserLinks = this.SimpleModel.GetUserLinks();
            newIdentifier.SavedFormStatusesLinks = this.SimpleModel.GetStatusesLinks();
            newIdentifier.OrganizationDetalize = View.OrganizationDetalize;
            this.SimpleModel.ModifyOutcomeIdentifier(newIdentifier);

            // The statistics query runs through BackgroundUpdateStatisticsHandle. Both the failure
            // and the completion callbacks call AfterUpdateStatistics, so the view is told the
            // update ended whether or not it succeeded. On failure, the error is also shown and
            // logged first.
            this.BeginBackgroundCommand("Обновление статистики...",
                new BackgroundHandlerInViewContextBuilder(BackgroundUpdateStatisticsHandle)
                    .OnFailed(delegate(object s3, Exception e3)
                              {
                                  ErrorHelper.ShowAndLogError(e3.Message, e3);
                                  View.AfterUpdateStatistics();
                              })
                    .OnCompleted(delegate(object s2, CompleteState e2)
                                 {
                                     View.AfterUpdateStatistics();
                                 }));
        }

        /// <summary>
        /// The protocol is built inside the background handler and stored in the captured local.
        /// The completion callback then passes it to the view, which must implement IShowProtocol
        /// or the cast throws. On failure, only the error is shown and logged, and no protocol is
        /// displayed.
        /// </summary>
        private void View_About(IReportStatisticsView sender, Allabex.Core.Views.Events.ViewEventArgs args)
        {
            string protocol = String.Empty;

            this.BeginBackgroundCommand("Формирование протокола...",
                new BackgroundHandlerInViewContextBuilder(
                    delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
                    {
                        protocol = CreateProtocol();
                        result = null;
                        // Returning true with a null result reports success without a value. The
                        // text travels through the captured variable instead.
                        return true;
                    })
                    .OnCompleted(delegate(object s2, CompleteState e2)
                    {
                        ((IShowProtocol)this.View).ShowProtocol(protocol);
                    })
                    .OnFailed(delegate(object s3, Exception e3)
                              {
                                  ErrorHelper.ShowAndLogError(e3.Message, e3);
                              }));
        }

        #endregion

        #region Protocol

        /// <summary>
        /// Builds the protocol as HTML fragments, each ending in &lt;br/&gt;. It covers mode,
        /// period, chart totals, organization detail, organization nodes, forms, and users or
        /// statuses, and finally wraps it all with the protocol title. Chart totals come from the
        /// view's ChartData, not the model's.
        /// </summary>
        private string CreateProtocol()
        {
            StringBuilder strBuilder = new StringBuilder();

            // The mode line shows the enum's description text rather than its name.
            strBuilder.AppendFormat("<b>Режим просмотра: </b>{0}<br/>",
                EnumUtils.GetEnumDescription(this.View.StatMode));

            // Период
            strBuilder.AppendFormat("<b>Период: </b>{0}<br/>",
                    DateUtils.GetPeriodFullName(this.SimpleModel.Identifier.PeriodType ?? 1,
                        this.SimpleModel.Identifier.PeriodNumber ?? 1,
                        this.SimpleModel.Identifier.Year));

            // Итоги
            var chartData = this.View.ChartData;

            // Without chart data the totals section is skipped entirely, and the filter sections
            // below are still written.
            if (chartData != null)
            {
                switch (this.View.StatMode)
                {
                    case StatMode.OrganizationsStat:
                        {
                            // Each mode writes a total from GetRowCount and then one indented line
                            // per chart row. For example, two status rows give a header and two "-
                            // из них в статусе" lines with each status and its count.
                            strBuilder.AppendFormat("<b>Всего отчетов: </b>{0}<br/>", this.SimpleModel.GetRowCount(chartData, this.View.StatMode));

                            // In this mode, each row must have "Статус" and "Количество" columns.
                            foreach (DataRow chartRow in chartData.Rows)
                            {
                                string tmpStatus = string.Format("&nbsp;&nbsp;&nbsp;&nbsp;- из них в статусе <b>{0}</b>: {1}<br/>",
                                    chartRow["Статус"],
                                    chartRow["Количество"]);
                                strBuilder.AppendLine(tmpStatus);
                            }

                            break;
                        }
                    case StatMode.KSStatus:
                        {
                            strBuilder.AppendFormat("<b>Всего отчетов: </b>{0}<br/>", 
                                this.SimpleModel.GetRowCount(chartData, this.View.StatMode));

                            // KSStatus reads the same "Статус" and "Количество" columns as
                            // organization mode.
                            foreach (DataRow chartRow in chartData.Rows)
                            {
                                strBuilder.AppendLine(string.Format("&nbsp;&nbsp;&nbsp;&nbsp;- из них в статусе <b>{0}</b>: {1}<br/>",
                                    chartRow["Статус"],
                                    chartRow["Количество"]));
                            }
                            break;
                        }
                    case StatMode.Operations:
                        {
                            strBuilder.AppendFormat("<b>Всего операций: </b>{0}<br/>", this.SimpleModel.GetRowCount(chartData, this.View.StatMode));

                            // Operations rows are labelled by their "Операция" column.
                            foreach (DataRow chartRow in chartData.Rows)
                            {
                                strBuilder.AppendLine(string.Format("&nbsp;&nbsp;&nbsp;&nbsp;- из них <b>{0}</b>: {1}<br/>",
                                    chartRow["Операция"],
                                    chartRow["Количество"]));
                            }
                            
                            break;
                        }
                    case StatMode.Dates:
                        {
                            strBuilder.AppendFormat("<b>Всего операций: </b>{0}<br/>", this.SimpleModel.GetRowCount(chartData, this.View.StatMode));

                            // Dates rows are labelled by their "date" column.
                            foreach (DataRow chartRow in chartData.Rows)
                            {
                                strBuilder.AppendLine(string.Format("&nbsp;&nbsp;&nbsp;&nbsp;- из них <b>{0}</b>: {1}<br/>",
                                    chartRow["date"],
                                    chartRow["Количество"]));
                            }
                            
                            break;
                        }
                    // DoneStat counts attempts, and each row is labelled by the form's "CODE"
                    // column. A mode with no case here writes no totals.
                    case StatMode.DoneStat:
                        {
                            strBuilder.AppendFormat("<b>Всего попыток: </b>{0}<br/>", 
                                    this.SimpleModel.GetRowCount(chartData, this.View.StatMode));

                            foreach (DataRow chartRow in chartData.Rows)
                            {
                                strBuilder.AppendLine(string.Format("&nbsp;&nbsp;&nbsp;&nbsp;- из них для формы <b>{0}</b>: {1}<br/>",
                                    chartRow["CODE"],
                                    chartRow["Количество"]));
                            }

                            break;
                        }
                }
            }

            // Детализация по организациям
            strBuilder.AppendFormat("<b>Детализация по организациям: </b>{0}<br/>",
                this.View.OrganizationDetalize ? "Включена" : "Отключена");

            // Узлы организаций и бюджетов
            var orgNodes = new List<string>();

            // Without a navigation view, the node list stays empty and the protocol reports all
            // organizations.
            var orgView = this.NavigationView;

            if (orgView != null)
                orgNodes = orgView.GetCheckedNodesText();

            // An empty selection is written as "all organizations", not as an empty list.
            if (orgNodes.Count == 0)
            {
                strBuilder.AppendLine("<b>Выбранные узлы дерева организаций и бюджетов: </b>Все организации<br/>");
            }
            else
            {
                strBuilder.AppendLine("<b>Выбранные узлы дерева организаций и бюджетов: </b><br/>");

                foreach (string nodeText in orgNodes)
                    strBuilder.AppendLine(string.Format("&nbsp;&nbsp;&nbsp;&nbsp;- {0}<br/>", nodeText));
            }

            // Формы
            var forms = this.SimpleModel.GetForms();

            // No selected forms means all forms. Otherwise each form is looked up by name in the
            // model's forms list.
            if (forms.Count == 0)
            {
                strBuilder.AppendLine("<b>Формы: </b>Все формы<br/>");
            }
            else
            {
                strBuilder.AppendLine("<b>Формы: </b><br/>");

                foreach (FormStatisticsContext formContext in forms)
                {
                    if (this.SimpleModel.FormsList != null)
                    {
                        // Rows of the first table in FormsList are filtered on LINK_FORM, using
                        // the form context's string form as the value in the filter expression.
                        DataRow[] forRows = this.SimpleModel.FormsList.Tables[0].Select(string.Format("[{0}] = {1}",
                        "LINK_FORM",
                        formContext));

                        // Only the first matching row's CODE is printed. A form with no match, or
                        // a null FormsList, adds no line under the Forms header.
                        if (forRows.Length > 0)
                        {
                            DataRow formRow = forRows[0];
                            strBuilder.AppendLine(string.Format("&nbsp;&nbsp;&nbsp;&nbsp;- {0}<br/>", formRow["CODE"]));
                        }
                    }
                }
            }

            // Пользователи
            switch (this.View.StatMode)
            {
                // Users are listed only for the Operations and Dates modes. No other mode but
                // DoneStat adds anything in this switch.
                case StatMode.Operations:
                case StatMode.Dates:
                    {
                        var users = this.SimpleModel.GetUserLinks();

                        // An empty user list is reported as all users.
                        if (users.Count == 0)
                        {
                            strBuilder.AppendLine("<b>Пользователи: </b>Все пользователи<br/>");
                        }
                        else
                        {
                            strBuilder.AppendLine("<b>Пользователи: </b><br/>");

                            foreach (int userLink in users)
                            {
                                if (this.SimpleModel.UserList != null)
                                {
                                    // Each user link is matched against UserList on LINK_USER, and
                                    // the first match's LOGIN is printed. Unmatched links add
                                    // nothing.
                                    DataRow[] userRows = this.SimpleModel.UserList.Select(string.Format("[{0}] = {1}",
                                    "LINK_USER", userLink));

                                    if (userRows.Length > 0)
                                    {
                                        DataRow userRow = userRows[0];
                                        strBuilder.AppendLine(string.Format("&nbsp;&nbsp;&nbsp;&nbsp;- {0}<br/>",
                                                userRow["LOGIN"]));
                                    }
                                }
                            }
                        }

                        break;
                    }
                case StatMode.DoneStat:
                    {
                        // For DoneStat, the header is written even when no statuses are selected.
                        // Each status link is then shown by its name from the model's statuses
                        // dictionary.
                        strBuilder.AppendLine("<b>Статусы, когда отчет считается сданным: </b><br/>");
                        var statuses = this.SimpleModel.GetStatusesLinks();
                        foreach (int status in statuses)
                        {
                            strBuilder.AppendLine(
                                string.Format("&nbsp;&nbsp;&nbsp;&nbsp;- {0}<br/>",
                                SavedFormStatusUtils.GetSavedFormStatusName(
                                this.SimpleModel.StatusesDictionary, status)));
                        }
                        break;
                    }
            }

            // The accumulated fragments are wrapped into a full protocol document with the given
            // title and returned as a string.
            return SvodHtmlProtocol.GetHtmlProtocol(strBuilder, "Статистика сбора отчетности").ToString();
        }

        #endregion

        #region Background Methods

        /// <summary>
        /// Background handler for View_UpdateStatistics. It reads the current mode from the view
        /// and stores the matching query result from this data source in the model's ChartData. It
        /// always returns true with a null result. Errors reach the caller's OnFailed only as
        /// exceptions, and a mode without a case leaves ChartData as it was.
        /// </summary>
        private bool BackgroundUpdateStatisticsHandle(IBackgroundHandler bgHandler, out object result, params object[] parameters)
        {
            result = null;

            switch (this.View.StatMode)
            {
                case StatMode.OrganizationsStat:
                    {
                        this.SimpleModel.ChartData = this.SimpleModel.GetStatusesStatistics(this.DataSource);
                        break;
                    }
                case StatMode.KSStatus:
                    {
                        this.SimpleModel.ChartData = this.SimpleModel.GetKSStatistics(this.DataSource);
                        break;
                    }
                case StatMode.Operations:
                    {
                        this.SimpleModel.ChartData = this.SimpleModel.GetOperationsStatistics(this.DataSource);
                        break;
                    }
                case StatMode.Dates:
                    {
                        this.SimpleModel.ChartData = this.SimpleModel.GetDatesStatistics(this.DataSource);
                        break;
                    }
                case StatMode.DoneStat:
                    {
                        this.SimpleModel.ChartData = this.SimpleModel.GetDoneStatistics(this.DataSource);
                        break;
                    }
            }

            return true;
        }

        #endregion
    }
}
