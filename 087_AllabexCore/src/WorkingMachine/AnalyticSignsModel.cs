using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.DbClient;

namespace Allabex.Core.WorkingMachine
{
    /// <summary>
    /// Analytic signs of documents of the model's data source: the signs of an object, with which of
    /// them its documents have (dbo.analytic_signs_get), and setting them (dbo.analytic_signs_set).
    /// </summary>
    public class AnalyticSignsModel : BaseModel
    {
        /// <summary>The documents get exactly the signs given.</summary>
        public const int MODE_SET = 0;
        /// <summary>The signs given are added to the documents'.</summary>
        public const int MODE_ADD = 1;
        /// <summary>The signs given are taken from the documents.</summary>
        public const int MODE_REMOVE = 2;

        private readonly DbAccessProvider m_dbAccessProvider;

        public AnalyticSignsModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// The signs of the identifier's object (null: of the model's own identifier): code, name, how
        /// many of the documents have the sign and the note of the last set; the model's outcome.
        /// </summary>
        public async Task<RelationalOutcome> GetDataAsync(AnalyticSignsIdentifier identifier = null, CancellationToken cancellationToken = default)
        {
            identifier ??= (AnalyticSignsIdentifier)Identifier;
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
            var data = await dbAccess.ExecuteDataSetAsync(DataSource.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.analytic_signs_get", 0, cancellationToken,
                dbAccess.CreateParameter("cObjCode", identifier.ObjectCode),
                dbAccess.CreateParameter("cLinks", identifier.Links == null ? null : string.Join(",", identifier.Links))).ConfigureAwait(false);
            var outcome = new RelationalOutcome { Data = data };
            Outcome = outcome;
            return outcome;
        }

        /// <summary>
        /// Sets the signs of the object's documents as the mode says (<see cref="MODE_SET"/>,
        /// <see cref="MODE_ADD"/>, <see cref="MODE_REMOVE"/>), with the note.
        /// </summary>
        public async Task<AnalyticSignsResult> SetAnalyticAsync(string objCode, List<string> links, int mode, string[] signs, string note, CancellationToken cancellationToken = default)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
            var count = 0;
            foreach (var link in links ?? new List<string>())
            {
                var changed = await dbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.analytic_signs_set", cancellationToken,
                    dbAccess.CreateParameter("cObjCode", objCode), dbAccess.CreateParameter("cLink", link), dbAccess.CreateParameter("nMode", mode),
                    dbAccess.CreateParameter("cSigns", string.Join(",", signs ?? new string[0])), dbAccess.CreateParameter("cNote", note)).ConfigureAwait(false);
                if (System.Convert.ToInt32(changed.Rows[0]["changed"]) > 0)
                    count++;
            }
            return new AnalyticSignsResult { Count = count, Message = $"Изменены признаки документов: {count}" };
        }
    }
}
