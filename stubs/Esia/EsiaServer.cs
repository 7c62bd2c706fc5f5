// Stands in for ESIA, the state identity provider (an outside sign-in service) of 045's EsiaController/EsiaService: a plain
// authorization code flow, no signatures. Settings: Users (login -> password), Names (login -> the person's name), Clients
// (client id -> secret; a client named there must give its secret).
//   GET  authorize (client_id, redirect_uri, state, scope) -> a login form
//   POST authorize (the same fields, login, password)      -> redirect_uri?code=..&state=.. (a wrong password: the form again)
//   POST token (grant_type=authorization_code, code, redirect_uri, client_id, client_secret) -> {access_token, token_type, oid}
//   GET  persons/{oid} (bearer access token)               -> {oid, login, name}
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace EsiaStub;

public static class EsiaServer
{
    private sealed record Grant(string Login, string ClientId, string RedirectUri);

    private static readonly string[] Fields = ["client_id", "redirect_uri", "state", "scope"];

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();
        var users = app.Configuration.GetSection("Users");
        var names = app.Configuration.GetSection("Names");
        var clients = app.Configuration.GetSection("Clients");
        var grants = new ConcurrentDictionary<string, Grant>();
        var tokens = new ConcurrentDictionary<string, string>();

        static string NewKey() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();

        static IResult Form(IDictionary<string, string> fields, string error)
        {
            var inputs = string.Concat(fields.Where(f => f.Value != null).Select(f => $"<input type=\"hidden\" name=\"{f.Key}\" value=\"{WebUtility.HtmlEncode(f.Value)}\"/>"));
            var message = error == null ? "" : $"<p>{WebUtility.HtmlEncode(error)}</p>";
            return Results.Content($"<html><body>{message}<form method=\"post\">{inputs}<input name=\"login\"/><input name=\"password\" type=\"password\"/>" +
                                   "<button type=\"submit\">Войти</button></form></body></html>", "text/html", Encoding.UTF8);
        }

        // The form is shown for any client_id and redirect_uri, with no check that the system is
        // registered. ESIA itself accepts only systems registered with it.
        app.MapGet("/authorize", (HttpContext ctx) => Form(Fields.ToDictionary(f => f, f => (string)ctx.Request.Query[f]), null));

        app.MapPost("/authorize", async (HttpContext ctx) =>
        {
            var form = await ctx.Request.ReadFormAsync();
            var fields = Fields.ToDictionary(f => f, f => (string)form[f]);
            string login = form["login"], password = form["password"];
            if (string.IsNullOrEmpty(login) || users[login] == null || users[login] != password)
                return Form(fields, "Неверный логин или пароль");
            var code = NewKey();
            // Codes stay valid until used, with no time limit. ESIA's authorization codes expire
            // soon after they are issued.
            grants[code] = new Grant(login, fields["client_id"], fields["redirect_uri"]);
            return Results.Redirect(Microsoft.AspNetCore.WebUtilities.QueryHelpers.AddQueryString(fields["redirect_uri"],
                new Dictionary<string, string> { ["code"] = code, ["state"] = fields["state"] }));
        });

        app.MapPost("/token", async (HttpContext ctx) =>
        {
            var form = await ctx.Request.ReadFormAsync();
            string clientId = form["client_id"], secret = form["client_secret"];
            // Clients are checked only when the Clients section has entries. With none configured,
            // any client_id and secret pass, unlike ESIA, which always requires a registered
            // system.
            if (clients.GetChildren().Any() && (clientId == null || clients[clientId] != secret))
                return Results.Json(new { error = "invalid_client", error_description = "Неизвестная система или неверный ключ" }, statusCode: 401);
            if (form["grant_type"] != "authorization_code" || !grants.TryRemove(form["code"].ToString(), out var grant)
                || grant.ClientId != clientId || grant.RedirectUri != form["redirect_uri"])
                return Results.Json(new { error = "invalid_grant", error_description = "Код авторизации недействителен" }, statusCode: 400);
            var token = NewKey();
            tokens[token] = grant.Login;
            return Results.Json(new { access_token = token, token_type = "Bearer", oid = grant.Login });
        });

        app.MapGet("/persons/{oid}", (HttpContext ctx, string oid) =>
        {
            var header = ctx.Request.Headers.Authorization.ToString();
            if (!header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) || !tokens.TryGetValue(header[7..], out var login) || login != oid)
                return Results.StatusCode(401);
            return Results.Json(new { oid, login, name = names[login] ?? login });
        });

        return app;
    }
}
