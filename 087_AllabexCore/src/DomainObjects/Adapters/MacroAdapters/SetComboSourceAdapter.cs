using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.MacroIdentifiers;

namespace Allabex.Core.DomainObjects.Adapters.MacroAdapters
{
    /// <summary>
    /// Runs the action of setting the source of a combo box (dbo.set_combo_source): the answer is the
    /// combo's items (value and text) as the document's data.
    /// </summary>
    public class SetComboSourceAdapter : BaseAdapter
    {
        public SetComboSourceAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Runs the action on the connection of the arguments.
        /// </summary>
        public async Task<DocumentEditOutcome> LoadOutcomeAsync(CommandArguments arguments, SetComboSourceIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.set_combo_source", 0, cancellationToken,
                dbAccess.CreateParameter("cDocCode", identifier.DocCode), dbAccess.CreateParameter("cFieldName", identifier.FieldName),
                dbAccess.CreateParameter("cMode", identifier.Mode), dbAccess.CreateParameter("cValue", identifier.Value)).ConfigureAwait(false);
            return new DocumentEditOutcome { Data = data };
        }
    }
}
