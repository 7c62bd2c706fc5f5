using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Text;
using System.Threading;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Planner
{
    /// <summary>
    /// The model of the reports the schedule asks for that are not yet created: the reports (the
    /// records of its entity, the first table of <see cref="DataSet"/>) with the values of the
    /// attributes of their tasks (its second table), the map of the databases they are kept in,
    /// and their creation (dbo.create_reports_by_schedule, planner_reports.sql).
    /// </summary>
    public class NotCreatedReportsShowModel : BaseDictionaryModel
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public NotCreatedReportsShowModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>All the tables loaded.</summary>
        public DataSet DataSet => LocalDbOutcome?.Data;

        /// <summary>The reports as loaded.</summary>
        public new SchemableRelationalOutcome Outcome => LocalDbOutcome;

        /// <summary>The databases the reports are kept in (set by the caller).</summary>
        public SvodDataSourcesMap DataSourcesMap { get; set; }

        /// <summary>Creates the reports of the records given (all when none are); the protocol of what was created, as HTML.</summary>
        public StringBuilder CreateReportsBySchedule(IBackgroundHandler backgroundHandler, List<int> links)
        {
            var table = m_loadDataProxy.GetDataTableAsync(DictionaryDataSource, new LoadDataIdentifier
            {
                EntityID = "NOT_CREATED_REPORTS",
                StoredProcedure = "dbo.create_reports_by_schedule",
                StoredProcedureStringParams = new SerializableDictionary<string, string>
                {
                    { "links", links == null || links.Count == 0 ? null : string.Join(",", links) }
                }
            }, CancellationToken.None).GetAwaiter().GetResult();
            var html = new StringBuilder();
            foreach (DataRow row in table.Rows)
                html.Append("<p>").Append(WebUtility.HtmlEncode(string.Join(": ", row.ItemArray))).Append("</p>");
            return html;
        }
    }
}
