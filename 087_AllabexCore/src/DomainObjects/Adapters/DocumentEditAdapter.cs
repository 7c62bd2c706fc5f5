using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.Exceptions;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Opens a record of an object for editing: runs the object's edit procedure for the record's
    /// link (and the filter's object parameters by name); the procedure returns the document's tables
    /// (as cursors), which are named by the table aliases of the identifier, or else of the object's
    /// settings; all their columns can be edited.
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
            // The object's parameters by name (e.g. "@dispense_variant") go to the procedure with the link.
            var parameters = new[] { dbAccess.CreateParameter("link", identifier.Link) }
                .Concat((identifier.FilterData?.ObjectParameters ?? new Collections.SerializableStringDictionary()).Select(p => dbAccess.CreateParameter(p.Key, p.Value)));
            var data = await dbAccess.ExecuteDataSetAsync(DataSource.ConnectionSettings, null, CommandType.StoredProcedure, settings.EditProcedure,
                aliases.Length, cancellationToken, parameters.ToArray()).ConfigureAwait(false);
            for (var i = 0; i < data.Tables.Count && i < aliases.Length; i++)
                data.Tables[i].TableName = aliases[i];
            // The record is opened to be edited: columns the server reports as computed stay editable.
            foreach (DataTable table in data.Tables)
            foreach (DataColumn column in table.Columns)
                column.ReadOnly = false;

            return new DocumentEditOutcome { Data = data, Link = identifier.Link };
        }

        /// <summary>
        /// Opens the record for editing as <see cref="LoadOutcomeAsync(DocumentEditIdentifier, CancellationToken)"/>
        /// does, on the adapter's data source, or on that of the caller's arguments when the adapter has none.
        /// </summary>
        public Task<DocumentEditOutcome> LoadOutcomeAsync(CommandArguments arguments, DocumentEditIdentifier identifier, CancellationToken cancellationToken = default)
        {
            if (DataSource != null || arguments == null)
                return LoadOutcomeAsync(identifier, cancellationToken);
            var context = ContextOf(arguments);
            return new DocumentEditAdapter(context, new DocumentSettingsAdapter(context)).LoadOutcomeAsync(identifier, cancellationToken);
        }

        /// <summary>
        /// The payment and the tax of the sum under the budget classification code (dbo.GET_PAY_AND_TAX).
        /// </summary>
        public async Task<RelationalOutcome> GetPayAndTaxAsync(CommandArguments arguments, string bk, decimal summa, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.GET_PAY_AND_TAX", 0, cancellationToken,
                dbAccess.CreateParameter("cBk", bk), dbAccess.CreateParameter("nSumma", summa)).ConfigureAwait(false);
            return new RelationalOutcome { Data = data };
        }

        /// <summary>
        /// The stamp of the record of the object (dbo.GET_STAMP), as text.
        /// </summary>
        public async Task<StringResult> GetStampAsync(CommandArguments arguments, string link, string objCode, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var table = await dbAccess.ExecuteDataTableAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.GET_STAMP", cancellationToken,
                dbAccess.CreateParameter("cLink", link), dbAccess.CreateParameter("cObjCode", objCode)).ConfigureAwait(false);
            return new StringResult(table.Rows.Count == 0 || table.Rows[0][0] is System.DBNull ? null : System.Convert.ToString(table.Rows[0][0]));
        }
    }
}
