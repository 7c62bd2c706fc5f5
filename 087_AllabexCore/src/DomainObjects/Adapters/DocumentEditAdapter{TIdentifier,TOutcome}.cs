using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Exceptions;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Opens a record of an object for editing into TOutcome, as <see cref="DocumentEditAdapter"/> does:
    /// the object's edit procedure runs for the record's link and returns the document's tables, named by
    /// the table aliases of the identifier, or else of the object's settings; all their columns can be edited.
    /// Subclasses load the document on a connection of their own (with the temporary tables they made on it).
    /// </summary>
    public class DocumentEditAdapter<TIdentifier, TOutcome> : BaseAdapter
        where TIdentifier : DocumentEditIdentifier
        where TOutcome : DocumentEditOutcome, new()
    {
        private readonly DocumentSettingsAdapter m_documentSettingsAdapter;

        public DocumentEditAdapter(IAdapterContext context, SettingsAdapter settingsAdapter, HtmlReportAdapter htmlReportAdapter,
            RegistrationAdapter registrationAdapter, DocumentSettingsAdapter documentSettingsAdapter, ObjectsAdapter objectsAdapter)
            : base(context)
        {
            SettingsAdapter = settingsAdapter;
            HtmlReportAdapter = htmlReportAdapter;
            RegistrationAdapter = registrationAdapter;
            m_documentSettingsAdapter = documentSettingsAdapter;
            ObjectsAdapter = objectsAdapter;
        }

        protected SettingsAdapter SettingsAdapter { get; }

        protected HtmlReportAdapter HtmlReportAdapter { get; }

        protected RegistrationAdapter RegistrationAdapter { get; }

        protected ObjectsAdapter ObjectsAdapter { get; }

        /// <summary>
        /// Opens the record as <see cref="LoadOutcomeAsync(TIdentifier, CancellationToken)"/> does; the adapter works
        /// on its own data source, which on the web hosts is the request's session's, as the arguments'.
        /// </summary>
        public Task<TOutcome> LoadOutcomeAsync(Allabex.Core.Data.CommandArguments arguments, TIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return LoadOutcomeAsync(identifier, cancellationToken);
        }

        public virtual async Task<TOutcome> LoadOutcomeAsync(TIdentifier identifier, CancellationToken cancellationToken = default)
        {
            using (var connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false))
                return await GetDocumentAsync(identifier, connection, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Stages the values in dbo.sys_values under the row id the procedure reads them by.
        /// </summary>
        protected Task InsertSysValuesAsync(DbConnection connection, DbParameter pRid, Allabex.Core.Collections.SerializableStringDictionary values, CancellationToken cancellationToken)
        {
            return new Allabex.Core.DomainObjects.DataHelpers.BaseDataAdapter(Context).InsertSysValuesAsync(connection, pRid, values, cancellationToken);
        }

        /// <summary>
        /// Removes the values staged under the row id; with no row id nothing was staged.
        /// </summary>
        protected async Task DeleteSysValuesAsync(DbConnection connection, DbParameter pRid, CancellationToken cancellationToken)
        {
            if (pRid != null)
                await new Allabex.Core.DomainObjects.DataHelpers.BaseDataAdapter(Context).DeleteSysValuesAsync(connection, pRid, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs the object's edit procedure for the record on the connection (in the transaction, when given).
        /// </summary>
        protected async Task<TOutcome> GetDocumentAsync(TIdentifier identifier, DbConnection connection, DbTransaction transaction, CancellationToken cancellationToken)
        {
            var settings = await m_documentSettingsAdapter.LoadOutcomeAsync(new DocumentSchemaIdentifier(identifier.ObjectCode), cancellationToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(settings.EditProcedure))
                throw new SoftException($"Объект {identifier.ObjectCode} не открывается на редактирование");

            var aliases = identifier.TableAliases ?? settings.ObjectAliases?.GetTableAliases() ?? new string[0];
            var data = await ExecuteDataSetAsync(connection, transaction, CommandType.StoredProcedure, settings.EditProcedure,
                aliases.Length, cancellationToken, Param("link", identifier.Link)).ConfigureAwait(false);
            for (var i = 0; i < data.Tables.Count && i < aliases.Length; i++)
                data.Tables[i].TableName = aliases[i];
            // The record is opened to be edited: columns the server reports as computed stay editable.
            foreach (DataTable table in data.Tables)
            foreach (DataColumn column in table.Columns)
                column.ReadOnly = false;

            return new TOutcome { Data = data, Link = identifier.Link };
        }
    }
}
