using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// Locked (closed) days of the budget accounts in the documents of an object (budget.locked_days):
    /// on a locked day the account's documents cannot be changed. A lock is common (user 0) or, as an
    /// exception, opens or locks the day for one user.
    /// </summary>
    public class LockedDayAdapter : BaseAdapter
    {
        public LockedDayAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The accounts with the common lock of the identifier's day.
        /// </summary>
        public async Task<LockedDayOutcome> LoadOutcomeAsync(LockedDayIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return new LockedDayOutcome
            {
                Data = await this.SelectAsync("budget.locked_day_accounts", 0, cancellationToken, ("obj_code", identifier.ObjectCode ?? string.Empty),
                    ("day", identifier.Date.Date)).ConfigureAwait(false)
            };
        }

        /// <summary>
        /// The common locks of the account in a month (day, locked, mode). month is yyyyMM, or a month
        /// (1 to 12) of the current year.
        /// </summary>
        public async Task<RelationalOutcome> GetLockedDaysAsync(string link, int month, string objCode, CancellationToken cancellationToken = default)
        {
            var first = month > 12 ? new DateTime(month / 100, month % 100, 1) : new DateTime(DateTime.Today.Year, month, 1);
            return new RelationalOutcome
            {
                Data = await this.SelectAsync("budget.locked_days_select", 0, cancellationToken, ("link", link), ("obj_code", objCode ?? string.Empty),
                    ("date_begin", first), ("date_end", first.AddMonths(1).AddDays(-1))).ConfigureAwait(false)
            };
        }

        /// <summary>
        /// Applies the changes of the calendar: each day of an account is locked or unlocked, with the
        /// mode and levels of the lock, in common or for each of the users given. With checkOnly
        /// nothing is saved and the result tells how many days would change.
        /// </summary>
        public async Task<HtmlResult> SaveLockedDaysAsync(bool checkOnly, List<LockedDayChange> changes, List<string> userIds, int? levels, string mode,
            string objCode, CancellationToken cancellationToken = default)
        {
            var count = 0;
            foreach (var change in changes ?? new List<LockedDayChange>())
            foreach (var user in userIds ?? new List<string> { "0" })
                count += await SaveDayAsync(checkOnly, true, change.Link, change.Date, change.Locked, Convert.ToInt32(user), mode, levels, objCode, cancellationToken)
                    .ConfigureAwait(false);
            return Result(checkOnly, count);
        }

        /// <summary>
        /// Applies each change to every day from dateBegin to dateEnd. Without overwrite, days that
        /// already have a lock keep it.
        /// </summary>
        public async Task<HtmlResult> BatchSaveLockedDaysAsync(bool checkOnly, bool overwrite, List<LockedDayChange> changes, DateTime dateBegin, DateTime dateEnd,
            string mode, int levels, string objCode, CancellationToken cancellationToken = default)
        {
            var count = 0;
            foreach (var change in changes ?? new List<LockedDayChange>())
            for (var day = dateBegin.Date; day <= dateEnd.Date; day = day.AddDays(1))
                count += await SaveDayAsync(checkOnly, overwrite, change.Link, day, change.Locked, 0, mode, levels, objCode, cancellationToken).ConfigureAwait(false);
            return Result(checkOnly, count);
        }

        /// <summary>
        /// The users, each with whether the account's day is opened for them (user_id, name, opened).
        /// </summary>
        public async Task<RelationalOutcome> GetOpenedUsersAsync(string link, DateTime date, string objCode, CancellationToken cancellationToken = default)
        {
            return new RelationalOutcome
            {
                Data = await this.SelectAsync("budget.locked_day_users", 0, cancellationToken, ("link", link), ("obj_code", objCode ?? string.Empty),
                    ("day", date.Date)).ConfigureAwait(false)
            };
        }

        /// <summary>
        /// The account's day becomes opened for exactly the users of uids (with the mode given).
        /// </summary>
        public async Task<HtmlResult> BatchSaveLockedDaysForUserAsync(bool checkOnly, string link, DateTime date, string mode, List<string> uids, string objCode,
            CancellationToken cancellationToken = default)
        {
            var count = Convert.ToInt32(await this.ScalarAsync("budget.locked_day_users_save", cancellationToken, ("check_only", checkOnly), ("link", link),
                ("obj_code", objCode ?? string.Empty), ("day", date.Date), ("mode", mode), ("users", BudgetCommands.Links(uids))).ConfigureAwait(false));
            return Result(checkOnly, count);
        }

        private async Task<int> SaveDayAsync(bool checkOnly, bool overwrite, string link, DateTime day, bool locked, int userId, string mode, int? levels,
            string objCode, CancellationToken cancellationToken)
        {
            return Convert.ToInt32(await this.ScalarAsync("budget.locked_day_save", cancellationToken, ("check_only", checkOnly), ("overwrite", overwrite),
                ("link", link), ("obj_code", objCode ?? string.Empty), ("day", day.Date), ("user_id", userId), ("locked", locked), ("mode", mode),
                ("levels", levels)).ConfigureAwait(false));
        }

        private static HtmlResult Result(bool checkOnly, int count)
        {
            return new HtmlResult((checkOnly ? "Будет изменено дней: " : "Изменено дней: ") + count) { Result = count };
        }
    }
}
