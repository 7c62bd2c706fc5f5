using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Exceptions;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Lists a dictionary: runs the list procedure of the dictionary object (from its settings) with the
    /// identifier's parameters by name.
    /// </summary>
    public class DictionaryAdapter : DocumentListAdapter<DictionaryIdentifier, DocumentListOutcome>
    {
        private readonly IAdapterContext m_context;
        private readonly DocumentSettingsAdapter m_documentSettingsAdapter;

        public DictionaryAdapter(IAdapterContext context, DocumentSettingsAdapter documentSettingsAdapter)
        {
            m_context = context;
            m_documentSettingsAdapter = documentSettingsAdapter;
        }

        public override Task<DocumentListOutcome> LoadOutcomeAsync(DictionaryIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return LoadOutcomeAsync(new CommandArguments(m_context.DataSource), identifier, cancellationToken);
        }

        /// <summary>
        /// The records of the dictionary on the connection of the arguments.
        /// </summary>
        public async Task<DocumentListOutcome> LoadOutcomeAsync(CommandArguments arguments, DictionaryIdentifier identifier, CancellationToken cancellationToken = default)
        {
            // A procedure named by the identifier gives the list with its input parameters.
            if (!string.IsNullOrEmpty(identifier.FilterData?.SPName))
            {
                var access = m_context.DbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
                var parameters = (identifier.FilterData.SPInputParams ?? new Allabex.Core.Collections.SerializableStringDictionary())
                    .Select(p => access.CreateParameter(p.Key, p.Value)).ToArray();
                var spData = await access.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, identifier.FilterData.SPName, 0,
                    cancellationToken, parameters).ConfigureAwait(false);
                return new DocumentListOutcome { Data = spData, AllRowsCount = spData.Tables.Count > 0 ? spData.Tables[0].Rows.Count : 0 };
            }

            var settings = await m_documentSettingsAdapter.LoadOutcomeAsync(new DocumentSchemaIdentifier(identifier.ObjectCode), cancellationToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(settings.ListProcedure))
                throw new SoftException($"Справочник {identifier.ObjectCode} не найден");

            var dbAccess = m_context.DbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, settings.ListProcedure, 0, cancellationToken,
                    (identifier.ObjectParameters ?? new Allabex.Core.Collections.SerializableStringDictionary()).Select(p => dbAccess.CreateParameter(p.Key, p.Value)).ToArray())
                .ConfigureAwait(false);
            return new DocumentListOutcome { Data = data, AllRowsCount = data.Tables.Count > 0 ? data.Tables[0].Rows.Count : 0 };
        }
    }
}
