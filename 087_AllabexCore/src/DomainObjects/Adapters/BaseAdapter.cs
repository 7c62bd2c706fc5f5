using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.DbClient;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Base of the server-side adapters: the data source of the context, command arguments for it
    /// and the database access of its kind of server.
    /// </summary>
    public abstract class BaseAdapter : IAdapter
    {
        protected BaseAdapter(IAdapterContext context)
        {
            Context = context;
        }

        public IAdapterContext Context { get; }

        /// <summary>
        /// Data source the adapter works on.
        /// </summary>
        public DataSource DataSource => Context.DataSource;

        /// <summary>
        /// Command arguments for the adapter's data source.
        /// </summary>
        public CommandArguments Arguments => new CommandArguments(DataSource);

        /// <summary>
        /// Database access for the adapter's data source.
        /// </summary>
        public DbAccess DbAccess => GetDbAccess();

        public DbAccess GetDbAccess()
        {
            return Context.DbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
        }

        public DbAccess GetDbAccess(CommandArguments arguments)
        {
            return Context.DbAccessProvider.ResolveDbAccess(arguments.ConnectionSettings.DataSourceType);
        }
    }
}
