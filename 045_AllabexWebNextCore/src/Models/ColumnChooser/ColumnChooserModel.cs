using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Multithreading;
using Allabex.DbClient;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// The columns of an object's list that the user may show (dbo.column_chooser_get): key, name and
    /// order, in their order. Kept in the web core, whose column chooser alone uses it.
    /// </summary>
    public class ColumnChooserModel : BaseModel
    {
        private readonly DbAccessProvider m_dbAccessProvider;

        public ColumnChooserModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// The columns of the object of the model's identifier; the model's outcome.
        /// </summary>
        public async Task<RelationalOutcome> GetDataAsync(IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default)
        {
            var identifier = (ColumnChooserIdentifier)Identifier;
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
            var data = await dbAccess.ExecuteDataSetAsync(DataSource.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.column_chooser_get", 0, cancellationToken,
                dbAccess.CreateParameter("cObjCode", identifier.ObjectCode)).ConfigureAwait(false);
            var outcome = new RelationalOutcome { Data = data };
            Outcome = outcome;
            return outcome;
        }
    }
}
