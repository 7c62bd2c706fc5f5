/*
 * Gives an abstract data adapter a way to build HTML report output: it takes the arguments,
 * connection and cancellation token from a client, adds a data set, and passes them all to an
 * injected report adapter.
 */
using System.Data;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.SMU.DomainObjects.Data;

namespace Allabex.SMU.DomainObjects.Adapters
{
    public abstract class CommandAdapter : BaseDataAdapter
    {
        private readonly HtmlReportAdapter m_htmlReportAdapter;

        protected CommandAdapter(IAdapterContext context, HtmlReportAdapter htmlReportAdapter)
            : base(context)
        {
            m_htmlReportAdapter = htmlReportAdapter;
        }

        /// <summary>
        /// The continuation skips the caller's synchronization context because of
        /// ConfigureAwait(false), and the report adapter's result comes back unchanged.
        /// </summary>
        public async Task<HtmlResult> GetHtmlCodeAsync(KsDbClientAsync client, DataSet data)
        {
            return await m_htmlReportAdapter.GetHtmlCodeAsync(
                client.Arguments, 
                client.Connection, 
                data, 
                client.CancellationToken)
                .ConfigureAwait(false);
        }
    }
}
