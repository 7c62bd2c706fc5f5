// Stands in for the identity provider (the OpenID Connect authentication service) of the web client's
// sign-in (045: Authentication:OpenIdConnect, code flow with PKCE, claims from the userinfo endpoint) and the
// issuer of the access tokens the print task service takes. Settings: Users (login -> password, e.g.
// --Users:ivanov secret), Clients (client id -> secret, e.g. --Clients:webnext s1; a client named there must
// give its secret), Claims (claims put in every access token, e.g. --Claims:profile_name main,
// --Claims:server, --Claims:database, --Claims:datasourcetype), TokenLifetime (seconds, default 3600).
// Tokens are JWTs signed RS256 with a key the provider makes at start; the issuer is the provider's address.
//   GET  .well-known/openid-configuration     -> the discovery document
//   GET  .well-known/jwks                     -> the public signing key
//   GET  connect/authorize (client_id, redirect_uri, response_type=code, scope, state, nonce,
//        code_challenge[_method], response_mode, login_hint) -> a login form
//   POST connect/authorize (the same fields, login, password) -> the code to redirect_uri (form_post or query)
//   POST connect/token (grant_type=authorization_code, code, redirect_uri, client_id, client_secret,
//        code_verifier) -> {access_token, id_token, token_type, expires_in}
//   GET  connect/userinfo (bearer access token) -> the user's claims
//   GET  connect/endsession (post_logout_redirect_uri, state) -> back to the client
using System.Collections.Concurrent;
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.IdentityModel.Tokens;

namespace IdentityProviderStub;

public static class IdentityProviderServer
{
    private sealed record Grant(string Login, string ClientId, string RedirectUri, string Nonce, string Challenge, string ChallengeMethod, string Scope);

    private static readonly string[] AuthorizeFields = ["client_id", "redirect_uri", "response_type", "scope", "state", "nonce", "code_challenge", "code_challenge_method", "response_mode"];

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();

        var users = app.Configuration.GetSection("Users");
        var clients = app.Configuration.GetSection("Clients");
        var extraClaims = app.Configuration.GetSection("Claims").GetChildren().ToDictionary(c => c.Key, c => (object)c.Value);
        var lifetime = int.TryParse(app.Configuration["TokenLifetime"], out var seconds) ? seconds : 3600;
        var key = new RsaSecurityKey(RSA.Create(2048)) { KeyId = Guid.NewGuid().ToString("N") };
        var credentials = new SigningCredentials(key, SecurityAlgorithms.RsaSha256);
        // Codes are kept only in memory and have no expiry, so a code that is never redeemed stays
        // valid until the process stops. OAuth 2.0 asks for codes that expire shortly.
        var grants = new ConcurrentDictionary<string, Grant>();
        var handler = new JwtSecurityTokenHandler { MapInboundClaims = false };

        string Issuer(HttpContext ctx) => $"{ctx.Request.Scheme}://{ctx.Request.Host}{ctx.Request.PathBase}";

        string Token(HttpContext ctx, string audience, Dictionary<string, object> claims) => handler.CreateEncodedJwt(new SecurityTokenDescriptor
        {
            Issuer = Issuer(ctx),
            Audience = audience,
            Claims = claims,
            IssuedAt = DateTime.UtcNow,
            NotBefore = DateTime.UtcNow,
            Expires = DateTime.UtcNow.AddSeconds(lifetime),
            SigningCredentials = credentials
        });

        app.MapGet("/.well-known/openid-configuration", (HttpContext ctx) =>
        {
            var issuer = Issuer(ctx);
            return Results.Json(new JsonObject
            {
                ["issuer"] = issuer,
                ["authorization_endpoint"] = issuer + "/connect/authorize",
                ["token_endpoint"] = issuer + "/connect/token",
                ["userinfo_endpoint"] = issuer + "/connect/userinfo",
                ["end_session_endpoint"] = issuer + "/connect/endsession",
                ["jwks_uri"] = issuer + "/.well-known/jwks",
                ["response_types_supported"] = new JsonArray("code"),
                ["response_modes_supported"] = new JsonArray("form_post", "query"),
                ["grant_types_supported"] = new JsonArray("authorization_code"),
                ["subject_types_supported"] = new JsonArray("public"),
                ["id_token_signing_alg_values_supported"] = new JsonArray("RS256"),
                ["code_challenge_methods_supported"] = new JsonArray("S256", "plain"),
                ["scopes_supported"] = new JsonArray("openid", "profile")
            });
        });

        app.MapGet("/.well-known/jwks", () =>
        {
            var parameters = key.Rsa.ExportParameters(false);
            return Results.Json(new JsonObject
            {
                ["keys"] = new JsonArray(new JsonObject
                {
                    ["kty"] = "RSA", ["use"] = "sig", ["alg"] = "RS256", ["kid"] = key.KeyId,
                    ["n"] = Base64UrlEncoder.Encode(parameters.Modulus), ["e"] = Base64UrlEncoder.Encode(parameters.Exponent)
                })
            });
        });

        app.MapGet("/connect/authorize", (HttpContext ctx) =>
        {
            var fields = AuthorizeFields.ToDictionary(f => f, f => (string)ctx.Request.Query[f]);
            return CheckClient(fields) ?? LoginForm(fields, ctx.Request.Query["login_hint"], null);
        });

        app.MapPost("/connect/authorize", async (HttpContext ctx) =>
        {
            var form = await ctx.Request.ReadFormAsync();
            var fields = AuthorizeFields.ToDictionary(f => f, f => (string)form[f]);
            if (CheckClient(fields) is { } refused)
                return refused;
            string login = form["login"], password = form["password"];
            if (string.IsNullOrEmpty(login) || users[login] == null || users[login] != password)
                return LoginForm(fields, login, "Неверное имя пользователя или пароль");

            var code = Base64UrlEncoder.Encode(RandomNumberGenerator.GetBytes(32));
            grants[code] = new Grant(login, fields["client_id"], fields["redirect_uri"], fields["nonce"], fields["code_challenge"], fields["code_challenge_method"], fields["scope"]);
            var answer = new Dictionary<string, string> { ["code"] = code, ["state"] = fields["state"], ["iss"] = Issuer(ctx) };
            if (fields["response_mode"] == "form_post")
            {
                var inputs = string.Concat(answer.Where(a => a.Value != null).Select(a => $"<input type=\"hidden\" name=\"{a.Key}\" value=\"{WebUtility.HtmlEncode(a.Value)}\"/>"));
                return Results.Content($"<html><body onload=\"document.forms[0].submit()\"><form method=\"post\" action=\"{WebUtility.HtmlEncode(fields["redirect_uri"])}\">{inputs}</form></body></html>", "text/html", Encoding.UTF8);
            }
            return Results.Redirect(Microsoft.AspNetCore.WebUtilities.QueryHelpers.AddQueryString(fields["redirect_uri"], answer.Where(a => a.Value != null)));
        });

        app.MapPost("/connect/token", async (HttpContext ctx) =>
        {
            var form = await ctx.Request.ReadFormAsync();
            string clientId = form["client_id"], secret = form["client_secret"];
            var basic = ctx.Request.Headers.Authorization.ToString();
            if (basic.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                var pair = Encoding.UTF8.GetString(Convert.FromBase64String(basic[6..])).Split(':', 2);
                (clientId, secret) = (Uri.UnescapeDataString(pair[0]), Uri.UnescapeDataString(pair[1]));
            }
            if (clients.GetChildren().Any() && (clientId == null || clients[clientId] == null || clients[clientId] != secret))
                return Results.Json(new { error = "invalid_client" }, statusCode: 401);
            if (form["grant_type"] != "authorization_code")
                return Results.Json(new { error = "unsupported_grant_type" }, statusCode: 400);
            if (!grants.TryRemove(form["code"].ToString(), out var grant) || grant.ClientId != clientId || grant.RedirectUri != form["redirect_uri"]
                || !string.IsNullOrEmpty(grant.Challenge) && grant.Challenge != Challenge(form["code_verifier"], grant.ChallengeMethod))
                return Results.Json(new { error = "invalid_grant" }, statusCode: 400);

            var access = new Dictionary<string, object>(extraClaims)
            {
                ["sub"] = grant.Login, ["preferred_username"] = grant.Login, ["client_id"] = grant.ClientId, ["scope"] = grant.Scope ?? ""
            };
            var identity = new Dictionary<string, object> { ["sub"] = grant.Login, ["preferred_username"] = grant.Login };
            if (!string.IsNullOrEmpty(grant.Nonce))
                identity["nonce"] = grant.Nonce;
            return Results.Json(new
            {
                access_token = Token(ctx, null, access),
                id_token = Token(ctx, grant.ClientId, identity),
                token_type = "Bearer",
                expires_in = lifetime
            });
        });

        app.MapGet("/connect/userinfo", async (HttpContext ctx) =>
        {
            var header = ctx.Request.Headers.Authorization.ToString();
            var result = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
                ? await handler.ValidateTokenAsync(header[7..], new TokenValidationParameters { ValidIssuer = Issuer(ctx), ValidateAudience = false, IssuerSigningKey = key })
                : null;
            if (result is not { IsValid: true })
                return Results.Json(new { error = "invalid_token" }, statusCode: 401);
            var login = result.Claims["sub"].ToString();
            return Results.Json(new { sub = login, preferred_username = login, name = login });
        });

        app.MapGet("/connect/endsession", (HttpContext ctx) =>
        {
            string back = ctx.Request.Query["post_logout_redirect_uri"], state = ctx.Request.Query["state"];
            if (string.IsNullOrEmpty(back))
                return Results.Text("Выход выполнен.");
            return Results.Redirect(string.IsNullOrEmpty(state) ? back : Microsoft.AspNetCore.WebUtilities.QueryHelpers.AddQueryString(back, "state", state));
        });

        // The client of an authorize request must be known when clients are listed, and ask for a code.
        IResult CheckClient(Dictionary<string, string> fields)
        {
            // The redirect_uri is not compared with any registered address, because a client here
            // is only an id and secret pair. An OAuth 2.0 provider matches it against the client's
            // registered redirect URIs.
            if (clients.GetChildren().Any() && (fields["client_id"] == null || clients[fields["client_id"]] == null))
                return Results.BadRequest("unauthorized_client");
            if (fields["response_type"] != "code" || string.IsNullOrEmpty(fields["redirect_uri"]))
                return Results.BadRequest("unsupported_response_type");
            return null;
        }

        return app;
    }

    /// <summary>
    /// The code challenge of a verifier: base64url of its SHA-256 (S256), or the verifier itself (plain).
    /// </summary>
    private static string Challenge(string verifier, string method) =>
        method == "S256" ? Base64UrlEncoder.Encode(SHA256.HashData(Encoding.ASCII.GetBytes(verifier ?? ""))) : verifier;

    private static IResult LoginForm(Dictionary<string, string> fields, string login, string error)
    {
        var hidden = string.Concat(fields.Where(f => f.Value != null).Select(f => $"<input type=\"hidden\" name=\"{f.Key}\" value=\"{WebUtility.HtmlEncode(f.Value)}\"/>"));
        var message = error == null ? "" : $"<p>{WebUtility.HtmlEncode(error)}</p>";
        return Results.Content($"<html><body><form method=\"post\" action=\"authorize\">{message}{hidden}" +
            $"<input name=\"login\" value=\"{WebUtility.HtmlEncode(login ?? "")}\"/><input name=\"password\" type=\"password\"/>" +
            "<button type=\"submit\">Войти</button></form></body></html>", "text/html", Encoding.UTF8);
    }
}
