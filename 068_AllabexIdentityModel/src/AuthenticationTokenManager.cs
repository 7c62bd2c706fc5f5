/*
 * Lets concurrent callers for the same user share one token refresh instead of each refreshing
 * separately. A static dictionary keyed by user id holds a lazily created record with a one-slot
 * semaphore and the last old token, its replacement and the new refresh token. The string overload
 * parses the JWT and delegates to the main overload. That overload can return null when the token
 * is not near expiry. Otherwise, under the semaphore, it reuses a still-valid stored replacement
 * or calls the supplied delegate and records a successful result.
 */
using Allabex.Services.Common.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.IdentityModel
{
	public class AuthenticationTokenManager
	{
		/// <summary>
		/// A token counts as expiring when ValidTo is less than this far ahead, e.g. ValidTo at
		/// now+90s is refreshed, now+150s is not.
		/// </summary>
		internal const int CLOCK_SKEW_SEC = 120; // clock skew in seconds

		/// <summary>
		/// Callers that lose the GetOrAdd race still read the stored Lazy, so all callers for a
		/// user share one semaphore.
		/// </summary>
		static readonly ConcurrentDictionary<string, Lazy<TokensRec>> s_tokens = new();

		/// <summary>
		/// Таск Refresh Token
		/// Данный метод обновляет Access Token при помощи Refresh Token с учётом AccessToken.ValidTo
		/// </summary>
		public static async Task<TokenResponseModel> ConcurrentRefreshTokenAsync( string userId, string sAccessToken, string refreshToken, bool onTokenExpiringOnly, 
			Func<string,string,CancellationToken,Task<TokenResponseModel>> requestRefreshToken, CancellationToken cancellationToken )
		{
			var tokenHandler = new JwtSecurityTokenHandler();
			var accessToken = tokenHandler.ReadJwtToken(sAccessToken);
			var result = await ConcurrentRefreshTokenAsync(userId, accessToken, refreshToken, onTokenExpiringOnly, requestRefreshToken, cancellationToken).ConfigureAwait(false);
			return result;
		}

		public static async Task<TokenResponseModel> ConcurrentRefreshTokenAsync
		(
			string userId, JwtSecurityToken accessToken, string refreshToken, bool onTokenExpiringOnly,
			Func<string, string, CancellationToken, Task<TokenResponseModel>> requestRefreshToken, CancellationToken cancellationToken
		)
		{
			if (onTokenExpiringOnly)
			{
				// The skipped case returns null rather than a response, which callers must handle.
				if (accessToken.ValidTo >= DateTime.UtcNow.Add(TimeSpan.FromSeconds(CLOCK_SKEW_SEC)))
					return null;
			}

			Lazy<TokensRec> tokensLazy = s_tokens.GetOrAdd(userId, new Lazy<TokensRec>());
			TokensRec rec;
			try
			{
				rec = tokensLazy.Value;
			}
			catch (Exception)
			{
				// Removes the entry only if it still maps to this Lazy, so a failed initialization
				// is not reused.
				s_tokens.TryRemove(new KeyValuePair<string, Lazy<TokensRec>>(userId, tokensLazy));
				throw;
			}
			var sem = rec.Semaphore;
			await sem.WaitAsync(cancellationToken).ConfigureAwait(false);
			try
			{
				// Another request already replaced this exact token, so reuse the stored result
				// rather than refreshing again; the check only applies once the old token is
				// within CLOCK_SKEW_SEC of expiry.
				if (rec.OldToken != null && accessToken.RawData == rec.OldToken.RawData && accessToken.ValidTo < DateTime.UtcNow.Add(TimeSpan.FromSeconds(CLOCK_SKEW_SEC)) && rec.NewToken != null)
				{
					// If this stored token is itself near expiry, the stored pair is what gets
					// sent to requestRefreshToken below.
					accessToken = rec.NewToken;
					refreshToken = rec.NewRefreshToken;
					if (accessToken.ValidTo >= DateTime.UtcNow.Add(TimeSpan.FromSeconds(CLOCK_SKEW_SEC)))
						return new TokenResponseModel(accessToken.RawData, refreshToken, null) { ValidTo = accessToken.ValidTo };
				}

				TokenResponseModel tokenResponse = await requestRefreshToken(accessToken.RawData, refreshToken, cancellationToken).ConfigureAwait(false);
				// On error the record stays unchanged, so the next caller with the same old token
				// refreshes again.
				if (!tokenResponse.IsError)
				{
					var tokenHandler = new JwtSecurityTokenHandler();
					rec.OldToken = accessToken;
					rec.NewToken = tokenHandler.ReadJwtToken(tokenResponse.AccessToken);
					rec.NewRefreshToken = tokenResponse.RefreshToken;
				}
				return tokenResponse;
			}
			finally
			{
				// Released in finally so a throwing delegate does not block later callers for this
				// user.
				sem.Release();
			}
		}

		/// <summary>
		/// These fields are read and written only while Semaphore is held.
		/// </summary>
		class TokensRec : IDisposable
		{
			public readonly SemaphoreSlim Semaphore = new(1, 1);

			public void Dispose()
			{
				Semaphore.Dispose();
			}

			public JwtSecurityToken OldToken;
			public JwtSecurityToken NewToken;
			public string NewRefreshToken;
		}
	}
}
