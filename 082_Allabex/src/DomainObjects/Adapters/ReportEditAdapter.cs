using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Reports.DomainObjects.Adapters
{
    /// <summary>
    /// Server side of the report editing: a document's multi-edit settings and the filled feedback reports
    /// saved for it (schema: 051_AllabexWebNextReports/sql/report_edit.sql).
    /// </summary>
    public class ReportEditAdapter : BaseAdapter
    {
        public ReportEditAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The document's common settings as NAME/VAL rows (SHABLON_FILE among them).
        /// </summary>
        public async Task<RelationalOutcome> GetMultiEditModeAsync(string docCode, CancellationToken cancellationToken)
        {
            var code = Param("doc_code", docCode ?? string.Empty);
            var data = await ExecuteDataSetAsync(CommandType.Text,
                "select prop_code as \"NAME\", value as \"VAL\" from dbo.sys_obj_settings where obj_code = " +
                DbAccess.GetParameterPlaceholder(code.ParameterName) + " and user_id = -1", 1, cancellationToken, code).ConfigureAwait(false);
            return new RelationalOutcome { Data = data };
        }

        /// <summary>
        /// Saves a report's cells for the document; its link comes back.
        /// </summary>
        public async Task<int> SaveReportAsync(string documentCode, string reportName, string data, CancellationToken cancellationToken)
        {
            var code = Param("document_code", documentCode ?? string.Empty);
            var name = Param("report_name", reportName);
            var cells = Param("data", data);
            var table = await ExecuteDataTableAsync(CommandType.Text,
                "insert into dbo.report_edit_data (document_code, report_name, data) values (" + DbAccess.GetParameterPlaceholder(code.ParameterName) + ", " +
                DbAccess.GetParameterPlaceholder(name.ParameterName) + ", " + DbAccess.GetParameterPlaceholder(cells.ParameterName) + ") returning link",
                1, cancellationToken, code, name, cells).ConfigureAwait(false);
            return System.Convert.ToInt32(table.Rows[0]["link"]);
        }

        /// <summary>
        /// The saved report of the link (document_code, report_name, data); no row when there is none.
        /// </summary>
        public Task<DataTable> GetReportByLinkAsync(int link, CancellationToken cancellationToken)
        {
            var parameter = Param("link", link);
            return ExecuteDataTableAsync(CommandType.Text,
                "select document_code, report_name, data from dbo.report_edit_data where link = " + DbAccess.GetParameterPlaceholder(parameter.ParameterName),
                1, cancellationToken, parameter);
        }
    }
}
