using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Svod.Utils
{
    /// <summary>
    /// Gives the current user.
    /// </summary>
    public interface ISvodUserAccessor
    {
        Task<SvodUserInfo> GetCurrentUserAsync(CancellationToken cancellationToken = default);
    }
}
