/*
 * Loads a plain document list: with a settings adapter it reads the settings of the list's object,
 * runs their list procedure as a stored procedure on the context's data source, and wraps the
 * DataSet with the row count of its first table. Made with the parameterless constructor, it
 * defers to the generic base, whose Context is then null, so the load throws
 * NotSupportedException.
 */
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Exceptions;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Adapter of the plain document lists: runs the list procedure of the list's object (from its settings).
    /// </summary>
    public class DocumentListAdapter : DocumentListAdapter<DocumentListIdentifier, DocumentListOutcome>
    {
        private readonly IAdapterContext m_context;
        private readonly DocumentSettingsAdapter m_documentSettingsAdapter;

        public DocumentListAdapter(IAdapterContext context, DocumentSettingsAdapter documentSettingsAdapter)
        {
            m_context = context;
            m_documentSettingsAdapter = documentSettingsAdapter;
        }

        /// <summary>
        /// For the lists that bring their own query; made so, this one has none and says so.
        /// </summary>
        public DocumentListAdapter()
        {
        }

        public override async Task<DocumentListOutcome> LoadOutcomeAsync(DocumentListIdentifier identifier, CancellationToken cancellationToken = default)
        {
            // Both constructors call the base's parameterless one, so this branch always ends in
            // the base's NotSupportedException.
            if (m_documentSettingsAdapter == null)
                return await base.LoadOutcomeAsync(identifier, cancellationToken).ConfigureAwait(false);
            var settings = await m_documentSettingsAdapter.LoadOutcomeAsync(new DocumentSchemaIdentifier(identifier.ObjectCode), cancellationToken).ConfigureAwait(false);
            // An object code missing from the registry yields settings with no list procedure, so
            // such a code fails here as a SoftException naming it.
            if (string.IsNullOrEmpty(settings.ListProcedure))
                throw new SoftException($"Список {identifier.ObjectCode} не найден");

            var connectionSettings = m_context.DataSource.ConnectionSettings;
            var dbAccess = m_context.DbAccessProvider.ResolveDbAccess(connectionSettings.DataSourceType);
            var data = await dbAccess.ExecuteDataSetAsync(connectionSettings, null, CommandType.StoredProcedure, settings.ListProcedure, 0, cancellationToken)
                .ConfigureAwait(false);
            // Only the first table is counted: tables of 5 and 3 rows give 5, and no tables give
            // 0.
            return new DocumentListOutcome { Data = data, AllRowsCount = data.Tables.Count > 0 ? data.Tables[0].Rows.Count : 0 };
        }
    }
}
