using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;
using System.Data;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Views.UI.Report;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Report
{
    /// <summary>
    /// The model of the report statistics: the identifier (period, organizations, forms, users, statuses) the statistics are counted for and the chart data last counted.
    /// </summary>
    public class ReportStatisticsModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        /// <summary>The entity of the statistics (REPORT_SBOR_STAT), by which the navigation finds the statistics open.</summary>
        public EntityIdentifier EntityID { get; set; } = new EntityIdentifier("REPORT_SBOR_STAT");

        /// <summary>The identifier the statistics are counted for.</summary>
        public ReportStatisticsIdentifier OutcomeIdentifier { get; private set; }

        /// <summary>The same identifier, as the presenter names it.</summary>
        public ReportStatisticsIdentifier Identifier => OutcomeIdentifier;

        /// <summary>What the statistics loaded for the identifier; null until they are opened.</summary>
        public object Outcome { get; set; }

        /// <summary>The data of the chart last counted; null until counted.</summary>
        public DataTable ChartData { get; set; }

        /// <summary>Replaces the identifier (the next count works with the new filter).</summary>
        public void ModifyOutcomeIdentifier(IOutcomeIdentifier identifier)
        {
            OutcomeIdentifier = (ReportStatisticsIdentifier)identifier;
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        private readonly LoadDataProxy m_loadDataProxy;

        public ReportStatisticsModel(LoadDataProxy loadDataProxy)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>The forms the statistics can be counted for (table 0: LINK_FORM, CODE); null: the protocol names no forms.</summary>
        public DataSet FormsList { get; set; }

        /// <summary>The users the statistics can be counted for (LINK_USER, LOGIN); null: the protocol names no users.</summary>
        public DataTable UserList { get; set; }

        /// <summary>The forms the statistics are counted for (none: all forms).</summary>
        public List<FormStatisticsContext> GetForms()
        {
            return Identifier?.FormLinks as List<FormStatisticsContext> ?? new List<FormStatisticsContext>();
        }

        /// <summary>The users the statistics are counted for (none: all users).</summary>
        public List<int> GetUserLinks()
        {
            return Identifier?.UserLinks as List<int> ?? new List<int>();
        }

        /// <summary>The report statuses counted as done.</summary>
        public List<int> GetStatusesLinks()
        {
            return Identifier?.SavedFormStatusesLinks as List<int> ?? new List<int>();
        }

        private DataTable m_statusesDictionary;

        /// <summary>The dictionary of the statuses of reports (dbo.get_dict_saved_form_statuses), read once.</summary>
        public DataTable StatusesDictionary => m_statusesDictionary ??= m_loadDataProxy.GetDataSetAsync(DataSource, new LoadDataIdentifier
        {
            StoredProcedure = "dbo.get_dict_saved_form_statuses"
        }).GetAwaiter().GetResult().Tables[0];

        /// <summary>The total of the chart: the sum of its "Количество" column.</summary>
        public int GetRowCount(DataTable chartData, StatMode statMode)
        {
            return chartData.Rows.Cast<DataRow>().Sum(row => Convert.ToInt32(row["Количество"]));
        }

        /// <summary>The active reports of the period and forms by status (Статус, Количество): dbo.report_statistics_statuses.</summary>
        public DataTable GetStatusesStatistics(DataSource dataSource)
        {
            return ReadStatistics(dataSource, "dbo.report_statistics_statuses");
        }

        /// <summary>The versions of the reports of the period and forms in the done statuses, by form (CODE, Количество): dbo.report_statistics_done.</summary>
        public DataTable GetDoneStatistics(DataSource dataSource)
        {
            return ReadStatistics(dataSource, "dbo.report_statistics_done");
        }

        public DataTable GetKSStatistics(DataSource dataSource)
        {
            throw new NotSupportedException("Где хранится результат проверки контрольных соотношений отчета, не показано ни одним файлом");
        }

        public DataTable GetOperationsStatistics(DataSource dataSource)
        {
            throw new NotSupportedException("Журнал операций пользователей с отчетами не показан ни одним файлом");
        }

        public DataTable GetDatesStatistics(DataSource dataSource)
        {
            throw new NotSupportedException("Журнал операций пользователей с отчетами не показан ни одним файлом");
        }

        private DataTable ReadStatistics(DataSource dataSource, string procedure)
        {
            return m_loadDataProxy.GetDataTableAsync(dataSource, new LoadDataIdentifier
            {
                StoredProcedure = procedure,
                StoredProcedureIntParams = new SerializableDictionary<string, int?>
                {
                    { "v_year", Identifier.Year },
                    { "v_period_type", Identifier.PeriodType },
                    { "v_period_number", Identifier.PeriodNumber }
                },
                StoredProcedureStringParams = new SerializableDictionary<string, string>
                {
                    { "v_form_links", GetForms().Count == 0 ? null : string.Join(",", GetForms()) },
                    { "v_status_links", GetStatusesLinks().Count == 0 ? null : string.Join(",", GetStatusesLinks()) }
                }
            }, default, true).GetAwaiter().GetResult();
        }
    }
}
