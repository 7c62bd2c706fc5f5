/*
 * Declares the contract for issuing a token with its expiry, mapping a claims principal to
 * UserClaims, and getting a delegation token from an access token and scopes.
 */
using System;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.IdentityModel.Jwt;

public interface IJwtManager
{
	Task<Tuple<string?, DateTime?>> GenerateTokenAsync(string userName, string password, string? dataSourceType = null, string? server = null, string? database = null, CancellationToken cancellationToken = default);
	UserClaims GetUserClaims(ClaimsPrincipal claims);
	Task<string> GetDelegationTokenAsync(string accessToken, params string[] scopes);
}
