/*
 * Retrieves request details from the SMEV 3 adapter through a proxy, passing command arguments
 * built from the model's DataSource.
 */
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.DbClient.Interfaces;
using Allabex.Core.DomainModels.Abstract;
using Allabex.SMEV.DomainObjects.Adapters.Smev;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Extensions;

namespace Allabex.SMEV.DomainModels.Models
{
    public class Smev3AdapterModel : BaseModel
    {
        private readonly IProxy<Smev3AdapterAdapter> m_smev3AdapterProxy;


        public Smev3AdapterModel(BaseModelDeps baseModelDeps,
            IProxy<Smev3AdapterAdapter> smev3AdapterProxy
            ) : base(baseModelDeps)
        {
            m_smev3AdapterProxy = smev3AdapterProxy;
        }

        /// <summary>
        /// Either link may be null; both are forwarded unchanged, and the adapter's DataSetResult
        /// is handed back as a DataSet.
        /// </summary>
        public async Task<DataSet> GetRequestInfoAsync(int? linkOutReq, int? linkInResp, CancellationToken cancellationToken)
        {

            CommandArguments arguments = DataSource.CreateCommandArguments();

            // The token is given to both the adapter method and the proxy, so cancellation can
            // stop either stage.
            DataSetResult c = await m_smev3AdapterProxy.ExecuteAsync( a => a.GetRequestInfoAsync( arguments, linkOutReq, linkInResp, cancellationToken), cancellationToken).ConfigureAwait(false);
            return c;
        }
    }
}
