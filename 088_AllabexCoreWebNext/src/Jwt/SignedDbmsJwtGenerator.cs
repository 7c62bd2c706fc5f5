/*
 * Issues HMAC-SHA256 signed JWTs with one key, issuer and lifetime fixed at construction.
 * GetTokenAsync adds the user name and any scope to the login's claims. GetDelegationTokenAsync
 * first validates a token against the same key and issuer, then reuses its claims with the new
 * scope. Both pass through Issue, which stamps the times.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Allabex.IdentityModel.Jwt;
using Allabex.Services.Common.Models;
using Microsoft.IdentityModel.Tokens;

namespace Allabex.Core.WebNext.Jwt;

/// <summary>
/// Issues the web application's own access tokens for a database login: the login's claims
/// (user, profile, data source, server, database, scope) signed with the application's key.
/// </summary>
public class SignedDbmsJwtGenerator : DbmsJwtGenerator
{
    private readonly SymmetricSecurityKey m_key;
    private readonly string m_issuer;
    private readonly TimeSpan m_lifetime;

    public SignedDbmsJwtGenerator(string key, string issuer, TimeSpan lifetime)
    {
        // The key's UTF-8 bytes both sign and validate, so tokens stop validating once the
        // configured key changes.
        m_key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(key));
        m_issuer = issuer;
        m_lifetime = lifetime;
    }

    public override Task<TokenResponseModel> GetTokenAsync(string userName, string password, string profile = null, int? dataSourceType = null,
        string server = null, string database = null, string scope = null, CancellationToken cancellationToken = default)
    {
        var claims = new List<Claim>(CreateClaims(profile, dataSourceType, server, database, userName, password))
        {
            new Claim("preferred_username", userName)
        };
        if (!string.IsNullOrEmpty(scope))
            claims.Add(new Claim("scope", scope));
        return Task.FromResult(Issue(claims));
    }

    /// <summary>
    /// A token for the same user and database as the subject token, with the asked scope.
    /// </summary>
    public override Task<TokenResponseModel> GetDelegationTokenAsync(string subjectToken, string scope, CancellationToken cancellationToken)
    {
        // ValidateToken throws on a bad signature, issuer or expiry, so such a token yields no
        // delegation token; audience is skipped because Issue writes none.
        var principal = new JwtSecurityTokenHandler().ValidateToken(subjectToken, new TokenValidationParameters
        {
            ValidIssuer = m_issuer,
            ValidateAudience = false,
            IssuerSigningKey = m_key
        }, out _);
        // Old scope, timing and issuer claims are dropped so Issue writes fresh ones: a token with
        // scope "a", asked for "b", carries only "b".
        var claims = principal.Claims.Where(claim => claim.Type is not ("scope" or "exp" or "nbf" or "iat" or "iss")).ToList();
        if (!string.IsNullOrEmpty(scope))
            claims.Add(new Claim("scope", scope));
        return Task.FromResult(Issue(claims));
    }

    private TokenResponseModel Issue(IEnumerable<Claim> claims)
    {
        // With the default 60 minutes, the token expires an hour after issue, returned as ValidTo.
        var validTo = DateTime.UtcNow.Add(m_lifetime);
        var token = new JwtSecurityToken(m_issuer, null, claims, DateTime.UtcNow, validTo, new SigningCredentials(m_key, SecurityAlgorithms.HmacSha256));
        return new TokenResponseModel(new JwtSecurityTokenHandler().WriteToken(token), null, null) { ValidTo = validTo };
    }
}
