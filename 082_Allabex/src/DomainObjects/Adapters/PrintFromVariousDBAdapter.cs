using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Reports.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Reports.DomainObjects.Adapters
{
    /// <summary>
    /// Server side of printing a report from other databases: the databases a report can take data
    /// from (table various_dbs) and the variants of a report in a database (report_variants).
    /// Schema: 051_AllabexWebNextReports/sql/various_db.sql.
    /// </summary>
    public class PrintFromVariousDBAdapter : BaseAdapter
    {
        public PrintFromVariousDBAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The databases (link, server, db, fin_year) open to the report of the identifier: those
        /// given for it and those given for all reports.
        /// </summary>
        public async Task<RelationalOutcome> LoadOutcomeAsync(ReportVariantIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var code = Param("obj_code", identifier.ObjectCode);
            var data = await ExecuteDataSetAsync(CommandType.Text,
                "select link, server, db, fin_year from various_dbs where obj_code is null or obj_code = " + DbAccess.GetParameterPlaceholder(code.ParameterName) + " order by link",
                0, cancellationToken, code).ConfigureAwait(false);
            return new RelationalOutcome { Data = data };
        }

        /// <summary>
        /// The variants (link, code, name) of the report or layout of the query code in this database.
        /// </summary>
        public async Task<RelationalOutcome> GetVariantsAsync(string squeryCode, bool isMaket, CancellationToken cancellationToken = default)
        {
            var code = Param("obj_code", squeryCode);
            var maket = Param("is_maket", isMaket);
            var data = await ExecuteDataSetAsync(CommandType.Text,
                "select link, code, name from report_variants where obj_code = " + DbAccess.GetParameterPlaceholder(code.ParameterName) +
                " and is_maket = " + DbAccess.GetParameterPlaceholder(maket.ParameterName) + " order by name",
                0, cancellationToken, code, maket).ConfigureAwait(false);
            return new RelationalOutcome { Data = data };
        }
    }
}
