using Allabex.Core.Data;
using Allabex.DbClient;

namespace Allabex.Core.DomainObjects.Abstract.Adapters
{
    /// <summary>
    /// What an adapter works with: the data source of the current user and the database access.
    /// </summary>
    public interface IAdapterContext
    {
        DataSource DataSource { get; }

        DbAccessProvider DbAccessProvider { get; }
    }
}
