/*
 * Loads an outgoing SMEV 3 request together with its incoming responses, starting from either the
 * request's link or one response's link. Each call takes a fresh database client from the factory
 * and binds the link as a parameter. It then runs a two-statement batch and returns the resulting
 * data set, or null when no link was given.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.SMEV.DomainObjects.Adapters.Commands;
using Allabex.SMEV.DomainObjects.Constants;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.DomainObjects.Tools;
using Allabex.SMEV.DomainObjects.Data;
using System.Security.Cryptography.X509Certificates;
using Allabex.SMEV.Utils.Exceptions;

namespace Allabex.SMEV.DomainObjects.Adapters.Smev
{
    public class Smev3AdapterAdapter : DbCommandAdapter
    {
        private readonly KsDbClientFactory m_ksDbClientFactory;
        public Smev3AdapterAdapter(
            IAdapterContext context, HtmlReportAdapter htmlReportAdapter, SettingsAdapter settingsAdapter, ObjSettingsAdapter objSettingsAdapter, BaseDataAdapter baseDataAdapter, KsDbClientFactory ksDbClientFactory) :
            base(context, htmlReportAdapter, settingsAdapter, objSettingsAdapter, baseDataAdapter, ksDbClientFactory)
        {
            m_ksDbClientFactory = ksDbClientFactory;
        }

        /// <summary>
        /// Builds one of two batches. linkOutReq wins when both are set, so (10, 20) queries
        /// request 10 and ignores response 20. With both null, a client is still opened but no
        /// query runs and the result is null. The first table holds the outgoing request row. The
        /// second holds responses filtered to last_state 4 or 5, oldest received first.
        /// </summary>
        public async Task<DataSetResult?> GetRequestInfoAsync(CommandArguments arguments, int? linkOutReq, int? linkInResp, CancellationToken cancellationToken)
        {
            using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken).ConfigureAwait(false);
            var query = default(string);
            if (linkOutReq != null)
            {
                client.AddParameter("LinkOutReq", linkOutReq, out var pLinkOutReq);
                query = $@"
select
    out_req.*
from dbo.smev_3_out_request as out_req
where (link = {pLinkOutReq});

select
    in_resp.*
from dbo.smev_3_in_response as in_resp
where (in_resp.link_out_request = {pLinkOutReq})
  and (in_resp.last_state in (4,5))
order by in_resp.received_response_date;";
            }
            else if (linkInResp != null)
            {
                // In this branch the request is found through the response's link_out_request. The
                // second table holds only that one response, so it is empty when the response's
                // state is not 4 or 5, even though the first table has a row.
                client.AddParameter("LinkInResp", linkInResp.Value, out var pLinkInResp);
                query = $@"
select
    out_req.*
from dbo.smev_3_out_request as out_req
inner join dbo.smev_3_in_response as in_resp on (in_resp.link_out_request = out_req.link)
where (in_resp.link = {pLinkInResp});

select
    in_resp.*
from dbo.smev_3_in_response as in_resp
where (in_resp.link = {pLinkInResp})
  and (in_resp.last_state in (4,5))
order by in_resp.received_response_date;";
            }
            if (string.IsNullOrEmpty(query)) return null;

            var data = await client.ExecuteDataSetTextAsync(query, 2).ConfigureAwait(false);
            return data;
        }
    }
}
