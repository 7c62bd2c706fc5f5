using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Budget.DomainObjects.AdministratorD;
using Allabex.Core.DomainModels.Abstract;
using Allabex.DbClient.Interfaces;

namespace Allabex.Budget.DomainModels.AdministratorD
{
    /// <summary>
    /// Settings of the job "daily check of the terms of bankruptcy procedures".
    /// </summary>
    public class BankruptcyJobSettingsModel : BaseModel
    {
        private readonly IProxy<BankruptcyAdapter> m_proxy;

        public BankruptcyJobSettingsModel(BaseModelDeps baseModelDeps, IProxy<BankruptcyAdapter> proxy) : base(baseModelDeps)
        {
            m_proxy = proxy;
        }

        /// <summary>
        /// Tries the job's command (see <see cref="BankruptcyAdapter.CheckCommandAsync"/>): throws the
        /// database's exception when it cannot run.
        /// </summary>
        public Task CheckCommand(BankruptcyJobSettings settings, CancellationToken cancellationToken = default)
        {
            return m_proxy.ExecuteAsync(a => a.CheckCommandAsync(settings, cancellationToken), cancellationToken);
        }
    }
}
