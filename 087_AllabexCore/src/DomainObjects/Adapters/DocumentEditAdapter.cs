using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Exceptions;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Opens a record of an object for editing: runs the object's edit procedure for the record's
    /// link; the procedure returns the document's tables (as cursors), which are named by the table
    /// aliases of the identifier, or else of the object's settings; all their columns can be edited.
    /// </summary>
    public class DocumentEditAdapter : BaseAdapter
    {
        private readonly DocumentSettingsAdapter m_documentSettingsAdapter;

        public DocumentEditAdapter(IAdapterContext context, DocumentSettingsAdapter documentSettingsAdapter) : base(context)
        {
            m_documentSettingsAdapter = documentSettingsAdapter;
        }

        public virtual async Task<DocumentEditOutcome> LoadOutcomeAsync(DocumentEditIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var settings = await m_documentSettingsAdapter.LoadOutcomeAsync(new DocumentSchemaIdentifier(identifier.ObjectCode), cancellationToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(settings.EditProcedure))
                throw new SoftException($"Объект {identifier.ObjectCode} не открывается на редактирование");

            var aliases = identifier.TableAliases ?? settings.ObjectAliases?.GetTableAliases() ?? new string[0];
            var dbAccess = DbAccess;
            var data = await dbAccess.ExecuteDataSetAsync(DataSource.ConnectionSettings, null, CommandType.StoredProcedure, settings.EditProcedure,
                aliases.Length, cancellationToken, dbAccess.CreateParameter("link", identifier.Link)).ConfigureAwait(false);
            for (var i = 0; i < data.Tables.Count && i < aliases.Length; i++)
                data.Tables[i].TableName = aliases[i];
            // The record is opened to be edited: columns the server reports as computed stay editable.
            foreach (DataTable table in data.Tables)
            foreach (DataColumn column in table.Columns)
                column.ReadOnly = false;

            return new DocumentEditOutcome { Data = data, Link = identifier.Link };
        }
    }
}
