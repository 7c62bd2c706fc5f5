/*
 * Contract for exchanging a subject token for a delegation token of a given scope.
 */
using Allabex.Services.Common.Models;

namespace Allabex.IdentityModel
{
    public interface IDelegationTokenGenerator
    {
        Task<TokenResponseModel> GetDelegationTokenAsync(string subjectToken, string scope, CancellationToken cancellationToken);
    }
}
