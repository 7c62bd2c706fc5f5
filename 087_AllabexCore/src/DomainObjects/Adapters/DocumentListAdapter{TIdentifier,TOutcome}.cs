using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Adapter that loads a document list named by TIdentifier into TOutcome.
    /// </summary>
    public abstract class DocumentListAdapter<TIdentifier, TOutcome>
        where TIdentifier : DocumentListIdentifier
        where TOutcome : DocumentListOutcome, new()
    {
        protected DocumentListAdapter()
        {
        }

        /// <summary>
        /// A list adapter on the context's data source: it loads the list by the list query when one
        /// is given, else by the list procedure of the list's object.
        /// </summary>
        protected DocumentListAdapter(Allabex.Core.DomainObjects.Abstract.Adapters.IAdapterContext context, SettingsAdapter settingsAdapter,
            HtmlReportAdapter htmlReportAdapter, ObjectsAdapter objectsAdapter, Allabex.Core.DomainObjects.Adapters.ListQueries.ListQuery listQuery = null)
        {
            Context = context;
            SettingsAdapter = settingsAdapter;
            HtmlReportAdapter = htmlReportAdapter;
            ObjectsAdapter = objectsAdapter;
            ListQuery = listQuery;
        }

        public Allabex.Core.DomainObjects.Abstract.Adapters.IAdapterContext Context { get; }

        public SettingsAdapter SettingsAdapter { get; }

        public HtmlReportAdapter HtmlReportAdapter { get; }

        public ObjectsAdapter ObjectsAdapter { get; }

        public Allabex.Core.DomainObjects.Adapters.ListQueries.ListQuery ListQuery { get; }

        /// <summary>
        /// Loads the list the identifier names. Each list's adapter knows its query; one made without
        /// a context has none and says so.
        /// </summary>
        public virtual async System.Threading.Tasks.Task<TOutcome> LoadOutcomeAsync(TIdentifier identifier, System.Threading.CancellationToken cancellationToken = default)
        {
            if (Context == null)
                throw new System.NotSupportedException($"{GetType().Name} has no query for the list {identifier?.ObjectCode}.");

            var commandText = ListQuery?.CommandText;
            var commandType = ListQuery?.CommandType ?? System.Data.CommandType.StoredProcedure;
            if (string.IsNullOrEmpty(commandText))
            {
                var settings = await new DocumentSettingsAdapter(Context).LoadOutcomeAsync(new DocumentSchemaIdentifier(identifier.ObjectCode), cancellationToken).ConfigureAwait(false);
                commandText = settings.ListProcedure;
                if (string.IsNullOrEmpty(commandText))
                    throw new Allabex.Core.Exceptions.SoftException($"Список {identifier.ObjectCode} не найден");
            }

            var connectionSettings = Context.DataSource.ConnectionSettings;
            var dbAccess = Context.DbAccessProvider.ResolveDbAccess(connectionSettings.DataSourceType);
            var data = await dbAccess.ExecuteDataSetAsync(connectionSettings, null, commandType, commandText, 0, cancellationToken).ConfigureAwait(false);
            return new TOutcome { Data = data, AllRowsCount = data.Tables.Count > 0 ? data.Tables[0].Rows.Count : 0 };
        }
    }
}
