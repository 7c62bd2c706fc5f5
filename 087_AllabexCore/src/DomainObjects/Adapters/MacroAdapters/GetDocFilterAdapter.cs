using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.MacroIdentifiers;

namespace Allabex.Core.DomainObjects.Adapters.MacroAdapters
{
    /// <summary>
    /// The search of documents (find document): the rows of the search form of an object (its fields
    /// to search by, dbo.get_doc_filter) and the text of the conditions filled in.
    /// </summary>
    public class GetDocFilterAdapter : BaseAdapter
    {
        public GetDocFilterAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The rows of the search form of the identifier's object: record, obj_code, name, type (C text,
        /// N number, D date, T time), oper, text, value_c, value_n and func (the dictionary of the
        /// field, when it has one).
        /// </summary>
        public async Task<RelationalOutcome> LoadOutcomeAsync(CommandArguments arguments, GetDocFilterIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.get_doc_filter", 0, cancellationToken,
                dbAccess.CreateParameter("cObjCode", identifier.ObjectCode)).ConfigureAwait(false);
            return new RelationalOutcome { Data = data };
        }

        /// <summary>
        /// The conditions filled in (a row with a text), a line each: the field's name, the operation
        /// (= when none) and the text.
        /// </summary>
        public Task<FilterConditionResult> GetFilterConditionAsync(CommandArguments arguments, GetDocFilterIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var result = new FilterConditionResult();
            if (identifier.Conditions != null)
            {
                foreach (DataRow row in identifier.Conditions.Rows)
                {
                    var text = identifier.Conditions.Columns.Contains("text") ? row["text"] as string : null;
                    if (string.IsNullOrEmpty(text))
                        continue;
                    var oper = identifier.Conditions.Columns.Contains("oper") ? row["oper"] as string : null;
                    result.StrList.Add($"{row["name"]} {(string.IsNullOrEmpty(oper) ? "=" : oper)} {text}");
                }
            }
            return Task.FromResult(result);
        }
    }
}
