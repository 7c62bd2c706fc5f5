using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// Opens the state of a budget account: table 0 "base" (the template row of a document formed from
    /// a posting: link, corr, account, baccount), 1 "account", 2 "postings" (link, day, corr, account,
    /// baccount, amount), 3 "corrs", 4 "baccounts" (the synthetic accounts of the postings), 5
    /// "variables" (the variables of the state form: link, link_up, code, name).
    /// </summary>
    public class AccStateEditAdapter : BaseAdapter
    {
        private static readonly string[] s_tables = { "base", "account", "postings", "corrs", "baccounts", "variables" };

        public AccStateEditAdapter(IAdapterContext context) : base(context)
        {
        }

        public async Task<DocumentEditOutcome> LoadOutcomeAsync(AccStateEditIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var data = await this.SelectAsync("budget.acc_state_edit", s_tables.Length, cancellationToken, ("link", identifier.Link),
                ("obj_code", identifier.ObjectCode ?? "DOCUMENTS_ACCSTATE")).ConfigureAwait(false);
            for (var i = 0; i < s_tables.Length; i++)
                data.Tables[i].TableName = s_tables[i];
            return new DocumentEditOutcome { Data = data, Link = identifier.Link };
        }
    }
}
