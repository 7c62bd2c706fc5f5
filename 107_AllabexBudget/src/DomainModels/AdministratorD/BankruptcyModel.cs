/*
 * Loads the bankruptcy information of an organization as HTML. The identifier goes to the
 * adapter's call through the injected proxy, so the model itself holds no connection.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Budget.DomainObjects.AdministratorD;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.DbClient.Interfaces;

namespace Allabex.Budget.DomainModels.AdministratorD
{
    /// <summary>
    /// Bankruptcy cases of organizations.
    /// </summary>
    public class BankruptcyModel : BaseModel
    {
        private readonly IProxy<BankruptcyAdapter> m_proxy;

        public BankruptcyModel(BaseModelDeps baseModelDeps, IProxy<BankruptcyAdapter> proxy) : base(baseModelDeps)
        {
            m_proxy = proxy;
        }

        public Task<HtmlResult> LoadBankruptcyInfoAsync(BankruptcyIdentifier identifier, CancellationToken cancellationToken = default)
        {
            // The same cancellation token is given both to the proxy and to the adapter call
            // inside the lambda.
            return m_proxy.ExecuteAsync(a => a.LoadBankruptcyInfoAsync(identifier, cancellationToken), cancellationToken);
        }
    }
}
