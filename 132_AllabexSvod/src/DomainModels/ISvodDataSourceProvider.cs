using Allabex.Core.Data;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// Gives the data sources of the application: the main one (the database the user works in).
    /// </summary>
    public interface ISvodDataSourceProvider
    {
        Task<DataSource> GetMainDataSourceAsync(CancellationToken cancellationToken = default);
    }
}
