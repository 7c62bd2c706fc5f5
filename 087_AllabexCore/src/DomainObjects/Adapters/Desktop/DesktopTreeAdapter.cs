using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data.DataSchema;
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
    }
}
