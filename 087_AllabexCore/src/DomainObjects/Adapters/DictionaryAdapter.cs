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

        /// <summary>
        /// The procedure the identifier's filter names, as the database has it (schema and name); a name the database
        /// has no procedure of is refused, so a dictionary never runs what is not a procedure of it.
        /// </summary>
        public static string AssertSpName(CommandArguments arguments, DictionaryIdentifier identifier)
        {
            var dbAccess = new Allabex.DbClient.DbAccessProvider().ResolveDbAccess(arguments.DataSourceType);
            var name = dbAccess.CreateParameter("name", identifier.FilterData?.SPName);
            var found = dbAccess.ExecuteScalarAsync(arguments.ConnectionSettings, null, null, CommandType.Text,
                $"select to_regproc({dbAccess.GetParameterPlaceholder(name.ParameterName)})::text", default, name).GetAwaiter().GetResult();
            if (found == null || found is System.DBNull)
                throw new SoftException($"Процедура {identifier.FilterData?.SPName} не найдена");
            var text = (string)found;
            return text.Contains(".") ? text : "dbo." + text;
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
                // Its output parameters go with their starting values; it gives as many result sets as it names.
                var parameters = (identifier.FilterData.SPInputParams ?? new Allabex.Core.Collections.SerializableStringDictionary())
                    .Select(p => access.CreateParameter(p.Key, p.Value))
                    .Concat((identifier.FilterData.SPOutputParams ?? new Allabex.Core.Collections.SerializableStringDictionary())
                        .Select(p => access.CreateParameter(p.Key, ParameterDirection.InputOutput, p.Value))).ToArray();
                var spData = await access.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, identifier.FilterData.SPName,
                    identifier.FilterData.RefCursors, cancellationToken, parameters).ConfigureAwait(false);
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
