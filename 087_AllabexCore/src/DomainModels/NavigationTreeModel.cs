using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.DbClient;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// The navigator's tree of the model's data source for the model's identifier (the complexes' mask and the
    /// user), as the navigator adapter reads it.
    /// </summary>
    public class NavigationTreeModel : BaseModel
    {
        private readonly DbAccessProvider m_dbAccessProvider;

        public NavigationTreeModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        public async Task<NavigationTreeOutcome> GetDataAsync(NavigatorIdentifier identifier = null, CancellationToken cancellationToken = default)
        {
            identifier ??= (NavigatorIdentifier)Identifier;
            var adapter = new NavigatorAdapter(new AdapterContext(DataSource, m_dbAccessProvider));
            var outcome = await adapter.LoadOutcomeAsync(new CommandArguments(DataSource), identifier, cancellationToken).ConfigureAwait(false);
            Outcome = outcome;
            return outcome;
        }
    }
}
