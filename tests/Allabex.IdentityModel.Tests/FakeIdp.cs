/*
 * Plays an OpenID Connect provider for the tests. StartAsync hosts discovery, key set, token and
 * end-session endpoints on a local app and stores its Url. Token uses that Url as issuer and signs
 * with Key unless another key is passed. The token endpoint checks basic client credentials,
 * derives the subject from the grant type and copies any requested scope and server into the
 * access token.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.IdentityModel.Tokens;

namespace Allabex.IdentityModel.Tests;

/// <summary>
/// Stands in for the OpenID Connect provider on 127.0.0.1: discovery, keys, a token endpoint for
/// client "web"/"secret" that issues tokens from the request, and end of session.
/// </summary>
sealed class FakeIdp : IAsyncDisposable
{
    /// <summary>
    /// The key set endpoint publishes only this key's modulus and exponent under its key id. A
    /// token signed with another key passed to Token therefore finds no published match.
    /// </summary>
    public readonly RsaSecurityKey Key = new(RSA.Create(2048)) { KeyId = "k1" };
    /// <summary>
    /// Counts refresh grants. The increment sits in a switch guard that is always true, so each
    /// refresh request is counted before its token is issued.
    /// </summary>
    public int RefreshCalls;
    public string Url;
    WebApplication m_app;

    public static async Task<FakeIdp> StartAsync()
    {
        var idp = new FakeIdp();
        (idp.m_app, idp.Url) = await LocalHost.StartAsync(idp.Map);
        return idp;
    }

    public string Token(string sub, DateTime expires, SecurityKey key = null, params Claim[] claims) =>
        new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(Url, null, claims.Append(new Claim("sub", sub)), null, expires,
            new SigningCredentials(key ?? Key, SecurityAlgorithms.RsaSha256)));

    void Map(WebApplication app)
    {
        app.MapGet("/.well-known/openid-configuration", () => new Dictionary<string, object>
        {
            ["issuer"] = Url, ["authorization_endpoint"] = Url + "/authorize", ["token_endpoint"] = Url + "/token",
            ["jwks_uri"] = Url + "/jwks", ["end_session_endpoint"] = Url + "/endsession", ["code_challenge_methods_supported"] = new[] { "S256" },
        });
        app.MapGet("/jwks", () =>
        {
            var k = JsonWebKeyConverter.ConvertFromRSASecurityKey(Key);
            return new { keys = new[] { new { kty = "RSA", use = "sig", kid = k.Kid, n = k.N, e = k.E } } };
        });
        app.MapPost("/token", async (HttpContext ctx) =>
        {
            var f = await ctx.Request.ReadFormAsync();
            if (ctx.Request.Headers.Authorization != "Basic " + Convert.ToBase64String("web:secret"u8.ToArray()))
                return Results.Json(new { error = "invalid_client" }, statusCode: 401);
            // A code grant needs a code verifier and uses the code as subject, and client
            // credentials use the client id. A refresh uses the refresh token as sent, and token
            // exchange takes the subject of the posted token. Anything else is rejected as an
            // invalid grant.
            string sub = (string)f["grant_type"] switch
            {
                "authorization_code" when f["code_verifier"].Count > 0 => f["code"],
                "client_credentials" => "web",
                "refresh_token" when Interlocked.Increment(ref RefreshCalls) > 0 => f["refresh_token"],
                "urn:ietf:params:oauth:grant-type:token-exchange" => new JwtSecurityTokenHandler().ReadJwtToken(f["subject_token"]).Subject,
                _ => null,
            };
            if (sub == null)
                return Results.Json(new { error = "invalid_grant" }, statusCode: 400);
            // The requested scope and the refresh parameters come back as claims of the new token.
            var claims = new[] { "scope", "server" }.Where(n => f[n].Count > 0).Select(n => new Claim(n, f[n])).ToArray();
            var expires = DateTime.UtcNow.AddHours(1);
            // The refresh token is r- plus the subject, so a later refresh grant makes that whole
            // string the new subject.
            return Results.Json(new { access_token = Token(sub, expires, null, claims), token_type = "Bearer", expires_in = 3600, refresh_token = "r-" + sub, id_token = Token(sub, expires) });
        });
        // End of session only checks that an id token hint was sent.
        app.MapGet("/endsession", (HttpContext ctx) => ctx.Request.Query.ContainsKey("id_token_hint") ? Results.Ok() : Results.BadRequest());
    }

    public ValueTask DisposeAsync() => m_app.DisposeAsync();
}
