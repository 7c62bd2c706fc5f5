using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// Level isolation of the documents of an object (budget.level_isolation): days on which the
    /// documents are isolated at a level of the budget hierarchy.
    /// </summary>
    public class LevelIsolationSettingsAdapter : BaseAdapter
    {
        public LevelIsolationSettingsAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The isolated days of the identifier's object (day, level).
        /// </summary>
        public async Task<RelationalOutcome> LoadOutcomeAsync(LevelIsolationSettingsIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return new RelationalOutcome { Data = await LoadAsync(identifier.ObjectCode, cancellationToken).ConfigureAwait(false) };
        }

        /// <summary>
        /// Isolates the days of the changes at the level (a change that is not locked takes the day's
        /// isolation off) and gives the isolated days after it.
        /// </summary>
        public async Task<DataSet> SaveChangesAsync(List<LockedDayChange> changes, string objCode, int level, CancellationToken cancellationToken = default)
        {
            foreach (var change in changes ?? new List<LockedDayChange>())
                await this.ScalarAsync("budget.level_isolation_save", cancellationToken, ("obj_code", objCode), ("day", change.Date.Date),
                    ("locked", change.Locked), ("level", level)).ConfigureAwait(false);
            return await LoadAsync(objCode, cancellationToken).ConfigureAwait(false);
        }

        private Task<DataSet> LoadAsync(string objCode, CancellationToken cancellationToken)
        {
            return this.SelectAsync("budget.level_isolation_select", 0, cancellationToken, ("obj_code", objCode));
        }
    }
}
