using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.Tree;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// The state of budget accounts: documents formed from the postings of an account, the variant of
    /// an account's state, and the variables of the state forms.
    /// </summary>
    public class AccStateAdapter : BaseAdapter
    {
        public AccStateAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The variables of a state form (rows link, link_up, code, name) as a tree: each under the
        /// variable of its link_up.
        /// </summary>
        public static ITree<INavigationItem> BuildVariablesTree(DataTable variables)
        {
            return BudgetTrees.Build(variables);
        }

        /// <summary>
        /// Forms a document of the object objCodeForm for each row of the identifier's first table (a
        /// posting: corr, account, baccount, with its amount in table 2 at the same place): the payer
        /// is the account, the payee the correspondent. Gives the formed documents (table
        /// "documents": link, obj_code, doc_number, amount, payer, payee).
        /// </summary>
        public async Task<DocumentEditOutcome> FormDocument2Async(DocumentSaveIdentifier identifier, string objCodeForm, CancellationToken cancellationToken = default)
        {
            var data = identifier.DocumentEditOutcome.Data;
            var links = new System.Collections.Generic.List<string>();
            for (var i = 0; i < data.Tables[0].Rows.Count; i++)
            {
                var row = data.Tables[0].Rows[i];
                var posting = i < data.Tables[2].Rows.Count ? data.Tables[2].Rows[i] : null;
                var amount = posting != null && posting.Table.Columns.Contains("amount") && posting["amount"] != DBNull.Value ? posting["amount"] : null;
                links.Add(Convert.ToString(await this.ScalarAsync("budget.acc_state_form_document", cancellationToken, ("obj_code", objCodeForm),
                    ("account", Convert.ToInt32(row["account"])), ("corr", row["corr"] == DBNull.Value ? null : Convert.ToInt32(row["corr"])),
                    ("baccount", Convert.ToString(row["baccount"])), ("amount", amount == null ? null : Convert.ToDecimal(amount))).ConfigureAwait(false)));
            }

            var documents = await this.SelectAsync("budget.documents_select", 0, cancellationToken, ("links", BudgetCommands.Links(links))).ConfigureAwait(false);
            documents.Tables[0].TableName = "documents";
            return new DocumentEditOutcome { Data = documents, Link = links.FirstOrDefault() };
        }

        /// <summary>
        /// Name of the variant of the account's state (the mode of the account); null for an account
        /// that does not exist.
        /// </summary>
        public async Task<StringResult> GetAccStateVariantAsync(int account, CancellationToken cancellationToken = default)
        {
            return new StringResult(await this.ScalarAsync("budget.acc_state_variant", cancellationToken, ("account", account)).ConfigureAwait(false) as string);
        }
    }
}
