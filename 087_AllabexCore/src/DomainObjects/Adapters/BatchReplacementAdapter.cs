using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Group substitutions (batch replacement): the record of the identifier's object as its edit procedure
    /// returns it, read on the connection given (in its transaction) or, with none, on one opened on the
    /// connection settings of the arguments.
    /// </summary>
    public class BatchReplacementAdapter : DocumentEditAdapter<DocumentEditIdentifier, DocumentEditOutcome>
    {
        public BatchReplacementAdapter(IAdapterContext context, SettingsAdapter settingsAdapter, HtmlReportAdapter htmlReportAdapter,
            RegistrationAdapter registrationAdapter, DocumentSettingsAdapter documentSettingsAdapter, ObjectsAdapter objectsAdapter)
            : base(context, settingsAdapter, htmlReportAdapter, registrationAdapter, documentSettingsAdapter, objectsAdapter)
        {
        }

        public async Task<DocumentEditOutcome> GetDocumentAsync(CommandArguments arguments, DocumentEditIdentifier identifier, DbConnection connection,
            DbTransaction transaction, CancellationToken cancellationToken = default)
        {
            if (connection != null)
                return await GetDocumentAsync(identifier, connection, transaction, cancellationToken).ConfigureAwait(false);

            using (var ownConnection = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments.ConnectionSettings, cancellationToken).ConfigureAwait(false))
                return await GetDocumentAsync(identifier, ownConnection, null, cancellationToken).ConfigureAwait(false);
        }
    }
}
