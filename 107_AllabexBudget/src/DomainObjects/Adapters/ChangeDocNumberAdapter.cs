using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// Changes the numbers of documents (budget.documents).
    /// </summary>
    public class ChangeDocNumberAdapter : BaseAdapter
    {
        public ChangeDocNumberAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Gives each document of the object its new number; values are pairs of link and number. The
        /// result is -1 with the links not found when some documents do not exist (the others are
        /// renumbered), else 0.
        /// </summary>
        public async Task<QueryResult> SaveDocNumberAsync(string objectCode, List<string[]> values, CancellationToken cancellationToken = default)
        {
            var missing = new List<string>();
            foreach (var pair in values ?? new List<string[]>())
            {
                var count = Convert.ToInt32(await this.ScalarAsync("budget.doc_number_save", cancellationToken, ("obj_code", objectCode), ("link", pair[0]),
                    ("doc_number", pair[1])).ConfigureAwait(false));
                if (count == 0)
                    missing.Add(pair[0]);
            }
            return missing.Count == 0 ? new QueryResult(0) : new QueryResult(-1, "Документы не найдены: " + string.Join(", ", missing));
        }
    }
}
