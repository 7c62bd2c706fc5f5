using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// The funds (budget.fonds) and the one the user works with (budget.user_fonds).
    /// </summary>
    public class FondsAdapter : BaseAdapter
    {
        public FondsAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Whether there are funds to choose from, and the one the user has chosen.
        /// </summary>
        public async Task<FondsOutcome> LoadOutcomeAsync(CancellationToken cancellationToken = default)
        {
            var row = (await this.SelectTableAsync("budget.fonds_state", cancellationToken, ("user_id", this.UserId())).ConfigureAwait(false)).Rows
                .Cast<DataRow>().Single();
            return new FondsOutcome
            {
                IsEmpty = Convert.ToInt32(row["fonds_count"]) == 0,
                Link = row["link"] == DBNull.Value ? null : Convert.ToInt32(row["link"])
            };
        }

        /// <summary>
        /// The user works with the fund of the first link; with none, with no fund.
        /// </summary>
        public async Task<QueryResult> SaveAsync(List<string> links, CancellationToken cancellationToken = default)
        {
            var link = links?.FirstOrDefault();
            await this.ScalarAsync("budget.user_fond_save", cancellationToken, ("user_id", this.UserId()),
                ("link", string.IsNullOrEmpty(link) ? null : Convert.ToInt32(link))).ConfigureAwait(false);
            return new QueryResult(0);
        }
    }
}
