using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;

namespace Allabex.Svod.DomainModels.EDS.MCHD
{
    /// <summary>
    /// The service of the machine-readable powers of attorney (MCHD): imports the powers into the
    /// dictionary of powers of the data source.
    /// </summary>
    public interface IMchdService
    {
        Task ImportPowersAsync(DataSource dataSource, CancellationToken cancellationToken);
    }
}
