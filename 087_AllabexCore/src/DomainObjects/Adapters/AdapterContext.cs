using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.DbClient;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Adapter context over a given data source and database access provider.
    /// </summary>
    public class AdapterContext : IAdapterContext
    {
        public AdapterContext(DataSource dataSource, DbAccessProvider dbAccessProvider)
        {
            DataSource = dataSource;
            DbAccessProvider = dbAccessProvider;
        }

        public DataSource DataSource { get; }

        public DbAccessProvider DbAccessProvider { get; }
    }
}
