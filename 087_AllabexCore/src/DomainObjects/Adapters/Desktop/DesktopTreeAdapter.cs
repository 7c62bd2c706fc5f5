using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters.Desktop
{
    /// <summary>
    /// The widgets of the desktop.
    /// </summary>
    public class DesktopTreeAdapter : BaseAdapter
    {
        public DesktopTreeAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The settings of the widget (dbo.WI_SHOW: its header, its variant and its data as result sets).
        /// </summary>
        public async Task<SchemableRelationalOutcome> WiShowAsync(WidgetSquery widgetSquery, CancellationToken cancellationToken = default)
        {
            var data = await ExecuteDataSetAsync(CommandType.StoredProcedure, "dbo.WI_SHOW", 4, cancellationToken,
                Param("nLink", widgetSquery.Link)).ConfigureAwait(false);
            return new SchemableRelationalOutcome { Data = data };
        }

        /// <summary>
        /// The settings of the widget (dbo.WI_SHOW) on the connection of the caller's arguments.
        /// </summary>
        public async Task<SchemableRelationalOutcome> WiShowAsync(CommandArguments arguments, WidgetSquery widgetSquery, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.WI_SHOW", 4, cancellationToken,
                dbAccess.CreateParameter("nLink", widgetSquery.Link)).ConfigureAwait(false);
            // The caller completes the widget's header (its title), so columns the server reports as
            // computed stay editable.
            foreach (DataTable table in data.Tables)
            foreach (DataColumn column in table.Columns)
                column.ReadOnly = false;
            return new SchemableRelationalOutcome { Data = data };
        }

        /// <summary>
        /// The information of the BPMN document whose link is the first of the arguments (dbo.WI_BPMN_INFO_DOC).
        /// </summary>
        public async Task<Result<DataSet>> GetBPMNInfoDocAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.WI_BPMN_INFO_DOC", 1, cancellationToken,
                dbAccess.CreateParameter("nLink", arguments[0])).ConfigureAwait(false);
            return new Result<DataSet>(data);
        }
    }
}
