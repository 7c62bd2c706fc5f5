using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.DbClient.Interfaces;

namespace Allabex.Budget.DomainModels
{
    /// <summary>
    /// Level isolation of the documents of the object of the model's identifier.
    /// </summary>
    public class LevelIsolationSettingsModel : BaseModel
    {
        private readonly IProxy<LevelIsolationSettingsAdapter> m_proxy;

        public LevelIsolationSettingsModel(BaseModelDeps baseModelDeps, IProxy<LevelIsolationSettingsAdapter> proxy) : base(baseModelDeps)
        {
            m_proxy = proxy;
        }

        /// <summary>
        /// The isolated days of the object of the model's identifier.
        /// </summary>
        public async Task<RelationalOutcome> GetDataAsync(IProgress<ProgressInfo> progress, CancellationToken cancellationToken = default)
        {
            progress?.Report(new ProgressInfo("Загрузка настроек изоляции уровней"));
            var outcome = await m_proxy.ExecuteAsync(a => a.LoadOutcomeAsync((LevelIsolationSettingsIdentifier)Identifier, cancellationToken), cancellationToken)
                .ConfigureAwait(false);
            Outcome = outcome;
            return outcome;
        }

        /// <summary>
        /// Isolates the days of the changes at the level and gives the isolated days of the object after it.
        /// </summary>
        public Task<DataSet> SaveChangesAsync(IProgress<ProgressInfo> progress, List<LockedDayChange> changes, string objCode, int level,
            CancellationToken cancellationToken = default)
        {
            progress?.Report(new ProgressInfo($"Сохранение изоляции уровней: {changes?.Count ?? 0} дн."));
            return m_proxy.ExecuteAsync(a => a.SaveChangesAsync(changes, objCode, level, cancellationToken), cancellationToken);
        }
    }
}
