using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.DbClient.Interfaces;

namespace Allabex.Budget.DomainModels
{
    /// <summary>
    /// The fund the user works with.
    /// </summary>
    public class FondsModel : BaseModel
    {
        private readonly IProxy<FondsAdapter> m_fondsProxy;

        public FondsModel(BaseModelDeps baseModelDeps, IProxy<FondsAdapter> fondsProxy) : base(baseModelDeps)
        {
            m_fondsProxy = fondsProxy;
        }

        /// <summary>
        /// Whether there are funds to choose from, and the user's fund; progress tells when it is loaded.
        /// </summary>
        public async Task<FondsOutcome> GetDataAsync(IProgress<ProgressInfo> progress, CancellationToken cancellationToken = default)
        {
            progress?.Report(new ProgressInfo("Загрузка фондов"));
            var outcome = await m_fondsProxy.ExecuteAsync(a => a.LoadOutcomeAsync(cancellationToken), cancellationToken).ConfigureAwait(false);
            Outcome = outcome;
            return outcome;
        }

        /// <summary>
        /// The user works with no fund.
        /// </summary>
        public Task<QueryResult> ResetFondsAsync(CancellationToken cancellationToken = default)
        {
            return m_fondsProxy.ExecuteAsync(a => a.SaveAsync(null, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// The user works with the fund of the first link.
        /// </summary>
        public Task<QueryResult> SaveFondsAsync(List<string> links, CancellationToken cancellationToken = default)
        {
            return m_fondsProxy.ExecuteAsync(a => a.SaveAsync(links, cancellationToken), cancellationToken);
        }
    }
}
