/*
 * Exercises the authentication setup. One test starts FakeIdp and a local app with a cookie
 * scheme, two JWT bearer schemes and an OpenID Connect scheme, then checks which tokens each
 * protected endpoint accepts and where the OIDC scheme redirects. The other tests cover loading
 * RSA PEM keys for built-in tokens and the round trip of claims written by a DbmsJwtGenerator and
 * read back as UserClaims. They also cover the parsing rules of UserClaims and of the password
 * change days extension.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Security.Cryptography;
using Allabex.IdentityModel.Configuration;
using Allabex.IdentityModel.Extensions;
using Allabex.IdentityModel.Jwt;
using Allabex.Services.Common.Models;
using Allabex.Services.Common.SslPolicy;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;
using Xunit;

namespace Allabex.IdentityModel.Tests;

public class AuthenticationTests
{
    [Fact]
    public async Task SchemesAcceptTheirOwnTokensAndChallengeAtTheProvider()
    {
        // The provider has to be running first, because the oidc options take its Url as
        // authority.
        await using var idp = await FakeIdp.StartAsync();
        // A 32-character symmetric key. The same options object signs the test's own token below,
        // so both sides share it.
        var builtIn = new BuiltInJwtBearerOptions { SecurityKey = new string('k', 32) };
        // One options object serves both the jwt bearer scheme and the oidc scheme. HTTPS metadata
        // is not required because the fake provider is started without a certificate.
        var oidc = new OpenIdConnectOptions2 { Authority = idp.Url, ClientId = "web", ClientSecret = "secret", RequireHttpsMetadata = false };
        var (app, url) = await LocalHost.StartAsync(a =>
        {
            a.UseAuthentication();
            a.UseAuthorization();
            // Each endpoint names a single scheme, so a request is judged by that one handler
            // only.
            foreach (var scheme in new[] { "builtin", "jwt", "oidc" })
                a.MapGet("/" + scheme, () => "ok").RequireAuthorization(new AuthorizeAttribute { AuthenticationSchemes = scheme });
        }, (s, _) =>
        {
            s.AddSingleton<IServerCertificateValidator, ServerCertificateValidator>();
            s.AddAuthorization();
            // Cookie is the default sign-in scheme, giving the OpenID Connect handler somewhere to
            // sign the user in after a login.
            s.AddAuthentication(o => o.DefaultSignInScheme = CookieAuthenticationDefaults.AuthenticationScheme).AddCookie()
                .AddJwtBearer("builtin", builtIn).AddJwtBearer("jwt", oidc).AddOpenIdConnect("oidc", oidc);
        });
        await using var _ = app;
        // Redirects are not followed, so the oidc challenge stays visible as a response carrying a
        // Location header.
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri(url) };
        async Task<HttpResponseMessage> Get(string path, string token) => await http.SendAsync(
            new HttpRequestMessage(HttpMethod.Get, path) { Headers = { Authorization = token == null ? null : new AuthenticationHeaderValue("Bearer", token) } });
        var own = new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(expires: DateTime.UtcNow.AddMinutes(5),
            signingCredentials: new SigningCredentials(builtIn.SigningKey(), builtIn.SecurityAlgorithm)));
        var providers = idp.Token("erin", DateTime.UtcNow.AddMinutes(5));

        Assert.Equal(HttpStatusCode.OK, (await Get("/builtin", own)).StatusCode);
        // The provider's RSA-signed token fails the built-in scheme but passes the jwt scheme,
        // which takes the provider's published keys.
        Assert.Equal(HttpStatusCode.Unauthorized, (await Get("/builtin", providers)).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await Get("/jwt", providers)).StatusCode);
        // Without a token, the oidc scheme challenges by redirecting to the provider's
        // authorization endpoint with the client id.
        var location = (await Get("/oidc", null)).Headers.Location.ToString();
        Assert.StartsWith(idp.Url + "/authorize?", location);
        Assert.Contains("client_id=web", location);
    }

    [Fact]
    public void RsaBuiltInTokensAreSignedWithThePrivateAndCheckedWithThePublicPem()
    {
        // A fresh key pair is written as PEM files into a temporary directory, which the finally
        // block deletes whatever the outcome.
        using var rsa = RSA.Create(2048);
        var dir = Directory.CreateTempSubdirectory();
        try
        {
            var options = new BuiltInJwtBearerOptions { SecurityAlgorithm = "RSA", PrivateKeyPemFile = Path.Combine(dir.FullName, "private.pem"), PublicKeyPemFile = Path.Combine(dir.FullName, "public.pem") };
            File.WriteAllText(options.PrivateKeyPemFile, rsa.ExportRSAPrivateKeyPem());
            File.WriteAllText(options.PublicKeyPemFile, rsa.ExportSubjectPublicKeyInfoPem());
            var handler = new JwtSecurityTokenHandler();
            var token = handler.WriteToken(new JwtSecurityToken(expires: DateTime.UtcNow.AddMinutes(5),
                signingCredentials: new SigningCredentials(options.SigningKey(), SecurityAlgorithms.RsaSha256)));
            // ValidateToken throws on failure, so the test passes only if the public PEM verifies
            // the signature made with the private one. Issuer and audience checks are off because
            // the token carries neither.
            handler.ValidateToken(token, new TokenValidationParameters { ValidateAudience = false, ValidateIssuer = false, IssuerSigningKey = options.ValidationSigningKey() }, out _);
        }
        finally
        {
            dir.Delete(true);
        }
    }

    /// <summary>The smallest generator: an unsigned token of the base class's claims plus the user.</summary>
    class Generator : DbmsJwtGenerator
    {
        /// <summary>
        /// Writes the base class's claims into an unsigned token and adds the user name claim,
        /// which UserClaims needs.
        /// </summary>
        public override Task<TokenResponseModel> GetTokenAsync(string userName, string password, string profile = null, int? dataSourceType = null, string server = null, string database = null, string scope = null, CancellationToken cancellationToken = default)
            => Task.FromResult(new TokenResponseModel(new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(
                claims: CreateClaims(profile, dataSourceType, server, database, userName, password).Append(new Claim("preferred_username", userName)))), null, null));

        public override Task<TokenResponseModel> GetDelegationTokenAsync(string subjectToken, string scope, CancellationToken cancellationToken) => throw new NotSupportedException();
    }

    [Theory]
    [InlineData("srv", 2)]
    [InlineData(null, null)]
    public async Task DbmsTokenClaimsReadBackAsUserClaims(string server, int? dataSourceType)
    {
        var generator = new Generator();
        // The source type sent is always 2. The expected value follows the server, so with no
        // server the type reads back as null as well.
        var token = await generator.GetTokenAsync("ivan", "pw", "prof", 2, server, "db");
        var claims = generator.GetUserClaims(new ClaimsPrincipal(new ClaimsIdentity(new JwtSecurityTokenHandler().ReadJwtToken(token.AccessToken).Claims)));
        Assert.Equal(("ivan", dataSourceType, server, "db", "prof"), (claims.UserName, claims.DataSourceType, claims.Server, claims.Database, claims.Profile));
    }

    /// <summary>
    /// A JSON array yields its first element, while text that does not parse as JSON, such as an
    /// unquoted item, is kept as it is.
    /// </summary>
    [Theory]
    [InlineData("[\"a\",\"b\"]", "a")]
    [InlineData("[\"a\"]", "a")]
    [InlineData("[a]", "[a]")]
    public void UserClaimsReduceJsonArraysToTheirFirstValue(string server, string expected)
        => Assert.Equal(expected, new UserClaims(new[] { new Claim("preferred_username", "u"), new Claim("server", server) }).Server);

    [Fact]
    public void UserClaimsNeedAUserAndANumericSourceType()
    {
        // Claims without a user name, and claims whose source type is not a number, are both
        // rejected with NotSupportedException.
        Assert.Throws<NotSupportedException>(() => new UserClaims(new[] { new Claim("server", "s") }));
        Assert.Throws<NotSupportedException>(() => new UserClaims(new[] { new Claim("preferred_username", "u"), new Claim("datasourcetype", "pg") }));
    }

    /// <summary>
    /// Only a positive whole number gives a count: zero and non-numeric text both give null.
    /// </summary>
    [Theory]
    [InlineData("30", 30)]
    [InlineData("0", null)]
    [InlineData("x", null)]
    public void PasswordChangeDaysArePositiveNumbers(string value, int? expected)
        => Assert.Equal(expected, new[] { new Claim("idm_pwd_change_days", value) }.GetIdmPwdChangeDays());
}
