using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Reports.DomainObjects.ReportManager;

namespace Allabex.Reports.DomainObjects.Adapters
{
    /// <summary>
    /// Server side of the print service's operations on the checked rows (column "link") of a summary:
    /// closing their operations and generating documents of them, through the functions
    /// dbo.svod_service_close_operations and dbo.svod_service_generate_documents
    /// (schema: 051_AllabexWebNextReports/sql/svod_print.sql).
    /// </summary>
    public class SvodPrintAdapter : BaseAdapter
    {
        public SvodPrintAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Closes the operations of the rows; the links closed come back.
        /// </summary>
        public async Task<SvodPrintParameters> ServiceCloseOperationsAsync(string objCode, RelationalOutcome outcome, CancellationToken cancellationToken)
        {
            var code = Param("obj_code", objCode ?? string.Empty);
            var links = Param("links", GetLinks(outcome));
            var table = await ExecuteDataTableAsync(CommandType.Text,
                "select link from dbo.svod_service_close_operations(" + DbAccess.GetParameterPlaceholder(code.ParameterName) + ", " +
                DbAccess.GetParameterPlaceholder(links.ParameterName) + ")", 1, cancellationToken, code, links).ConfigureAwait(false);
            return ToParameters(objCode, table);
        }

        /// <summary>
        /// Generates the documents of the rows with the head of the parameters; the links of the documents
        /// made come back.
        /// </summary>
        public async Task<SvodPrintParameters> ServiceGenerateDocumentsAsync(SvodForwardParams forwardParams, RelationalOutcome outcome, CancellationToken cancellationToken)
        {
            var code = Param("obj_code", forwardParams.ObjCode ?? string.Empty);
            var alias = Param("head_alias", (object)forwardParams.HeadAlias ?? DBNull.Value);
            var fields = Param("head_fields", (object)forwardParams.HeadFields ?? DBNull.Value);
            var links = Param("links", GetLinks(outcome));
            var table = await ExecuteDataTableAsync(CommandType.Text,
                "select link from dbo.svod_service_generate_documents(" + DbAccess.GetParameterPlaceholder(code.ParameterName) + ", " +
                DbAccess.GetParameterPlaceholder(alias.ParameterName) + ", " + DbAccess.GetParameterPlaceholder(fields.ParameterName) + ", " +
                DbAccess.GetParameterPlaceholder(links.ParameterName) + ")", 1, cancellationToken, code, alias, fields, links).ConfigureAwait(false);
            return ToParameters(forwardParams.ObjCode, table);
        }

        private static int[] GetLinks(RelationalOutcome outcome)
        {
            var table = outcome.ToDataTable();
            return table.Rows.Cast<DataRow>().Select(row => Convert.ToInt32(row["link"], CultureInfo.InvariantCulture)).ToArray();
        }

        private static SvodPrintParameters ToParameters(string objCode, DataTable table)
        {
            return new SvodPrintParameters
            {
                ObjCode = objCode,
                Links = table.Rows.Cast<DataRow>().Select(row => Convert.ToString(row["link"], CultureInfo.InvariantCulture)).ToList()
            };
        }
    }
}
