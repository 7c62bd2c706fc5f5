using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.DbClient;

namespace Allabex.Core.WorkingMachine
{
    /// <summary>
    /// Applications of the agreement registry of the model's data source: the stored file path of an
    /// application (dbo.agreement_registry_apps_update_path).
    /// </summary>
    public class AgreementRegistryAppsModel : BaseModel
    {
        private readonly DbAccessProvider m_dbAccessProvider;

        public AgreementRegistryAppsModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// Sets the file path of the identifier's application: Result 0 when it was set, 1 when no
        /// application has that link.
        /// </summary>
        public async Task<QueryResult> UpdatePathAsync(AgreementRegistryAppsIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
            var changed = await dbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.agreement_registry_apps_update_path", cancellationToken,
                dbAccess.CreateParameter("nLink", identifier.Link), dbAccess.CreateParameter("cFilePath", identifier.FilePath)).ConfigureAwait(false);
            return new QueryResult(Convert.ToInt32(changed.Rows[0]["changed"]) > 0 ? 0 : 1);
        }
    }
}
