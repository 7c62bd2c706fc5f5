/*
 * Defines overridable IJwtManager defaults: token generation and delegation return empty results,
 * while GetUserClaims maps a principal's claims into UserClaims and rejects bad data source types
 * or missing user names.
 */
using IdentityModel.Client;
using Allabex.DbClient;
using Allabex.Security.Crypto;
using Microsoft.Extensions.Caching.Distributed;
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.IdentityModel.Jwt;

public class BaseJwtManager : IJwtManager
{
	/// <summary>
	/// Returns an empty token string and a null expiry, whatever the arguments.
	/// </summary>
	public virtual Task<Tuple<string?, DateTime?>> GenerateTokenAsync(string userName, string password, string? dataSourceType = null, string? server = null, string? database = null, CancellationToken cancellationToken = default)
		=> Task.FromResult(Tuple.Create<string?, DateTime?>(string.Empty, default));

	public virtual UserClaims GetUserClaims(ClaimsPrincipal claims)
	{
		var retVal = new UserClaims();

		// Parsing ignores case; a missing or empty claim keeps the default, and any text TryParse
		// rejects throws.
		string? dst = claims.FindFirstValue("datasourcetype");
		if (string.IsNullOrEmpty( dst ))
			retVal.DataSourceType = default;
		else if (Enum.TryParse(dst, true, out DataSourceTypes parsedDst))
			retVal.DataSourceType = (int)parsedDst;
		else
			throw new NotSupportedException($"Not supported data source type {dst}");
		
		retVal.Server = claims.FindFirstValue("server");
		retVal.Database = claims.FindFirstValue("database");
		retVal.UserName = claims.FindFirstValue("preferred_username");

		// Only the user name is required; server and database may stay null.
		if (string.IsNullOrEmpty(retVal.UserName))
			throw new NotSupportedException("Unknown user.");
		return retVal;
	}

	/// <summary>
	/// Always returns an empty string, ignoring the token and scopes.
	/// </summary>
	public virtual Task<string> GetDelegationTokenAsync(string accessToken, params string[] scopes)
		=> Task.FromResult(string.Empty);
}
