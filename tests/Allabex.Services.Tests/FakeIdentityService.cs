/*
 * StartAsync builds a small web app on a free loopback port, maps its endpoints, then stores the
 * real address in Url. The discovery document and the token issuer are built from Url, so it must
 * be set before any request arrives. Tests put accounts and passwords straight into the
 * dictionaries and read the queues to see what a client sent. The user endpoints answer one status
 * per name in the request.
 */
using System.Collections.Concurrent;
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Security.Claims;
using Allabex.AuthenticationService.Common.Dto;
using Allabex.AuthenticationService.Common.Enums;
using Allabex.AuthenticationService.Common.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Allabex.Services.Tests;

/// <summary>
/// Stands in for the identity service on 127.0.0.1: OpenID discovery and a token endpoint for client
/// "web"/"secret" (unsigned tokens), and the local API over an in-memory list of accounts with passwords.
/// </summary>
sealed class FakeIdentityService : IAsyncDisposable
{
    /// <summary>
    /// Keyed by user name. Create uses TryAdd, so a name already present answers Reserved; delete
    /// removes the entry.
    /// </summary>
    public readonly ConcurrentDictionary<string, User> Users = new();
    public readonly ConcurrentDictionary<string, string> Passwords = new();
    /// <summary>
    /// Every update and block request body is queued in arrival order, including those naming
    /// unknown users.
    /// </summary>
    public readonly ConcurrentQueue<UsersUpdateDto> Updates = new();
    public readonly ConcurrentQueue<UsersBlockDto> Blocks = new();
    public string Url;
    WebApplication m_app;

    public static async Task<FakeIdentityService> StartAsync()
    {
        var fake = new FakeIdentityService();
        // Turning off config reload avoids file watchers for this throwaway host.
        var builder = WebApplication.CreateBuilder(["--hostBuilder:reloadConfigOnChange=false"]);
        builder.Logging.ClearProviders();
        builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, 0));
        fake.m_app = builder.Build();
        fake.Map(fake.m_app);
        await fake.m_app.StartAsync();
        // The port is chosen only when the server starts, so the address is read after StartAsync.
        fake.Url = fake.m_app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();
        return fake;
    }

    /// <summary>
    /// The token has issuer Url, no audience, a "sub" claim and a one-hour expiry. With no signing
    /// credentials, WriteToken emits an unsigned token.
    /// </summary>
    public string Token(string sub) => new JwtSecurityTokenHandler().WriteToken(
        new JwtSecurityToken(Url, null, [new Claim("sub", sub)], null, DateTime.UtcNow.AddHours(1)));

    static async Task<T> Body<T>(HttpContext ctx) => JsonConvert.DeserializeObject<T>(await new StreamReader(ctx.Request.Body).ReadToEndAsync())!;
    /// <summary>
    /// Serializes with Newtonsoft, matching the DTOs' JSON, rather than with System.Text.Json as
    /// Results.Json does.
    /// </summary>
    static IResult Json(object value) => Results.Text(JsonConvert.SerializeObject(value), "application/json");

    void Map(WebApplication app)
    {
        app.MapGet("/.well-known/openid-configuration", () => new Dictionary<string, string>
            { ["issuer"] = Url, ["token_endpoint"] = Url + "/token", ["jwks_uri"] = Url + "/jwks" });
        // The key set is empty, since the tokens carry no signature.
        app.MapGet("/jwks", () => new { keys = Array.Empty<object>() });
        app.MapPost("/token", async (HttpContext ctx) =>
        {
            var f = await ctx.Request.ReadFormAsync();
            // A client_credentials grant yields subject "web". Any other grant copies the subject
            // of the subject_token, which ReadJwtToken parses without validating.
            var sub = f["grant_type"] == "client_credentials" ? "web" : new JwtSecurityTokenHandler().ReadJwtToken(f["subject_token"]).Subject;
            return Results.Json(new { access_token = Token(sub), token_type = "Bearer", expires_in = 3600 });
        });
        app.MapPost("/localapi/users/create", async (HttpContext ctx) =>
        {
            var dto = await Body<UsersCreateDto>(ctx);
            return Json(dto.Users.Select(u => new UserCreateStatusDto
                { UserName = u.UserName, Status = Users.TryAdd(u.UserName, u) ? UserUpdateStatus.Success : UserUpdateStatus.Reserved }).ToList());
        });
        app.MapPost("/localapi/users/update", async (HttpContext ctx) =>
        {
            var dto = await Body<UsersUpdateDto>(ctx);
            Updates.Enqueue(dto);
            return Json(dto.Users.Select(u => new UserUpdateStatusDto
                { UserName = u.UserName, Status = Users.ContainsKey(u.UserName) ? UserUpdateStatus.Success : UserUpdateStatus.NotFound }).ToList());
        });
        app.MapPost("/localapi/users/block", async (HttpContext ctx) =>
        {
            var dto = await Body<UsersBlockDto>(ctx);
            Blocks.Enqueue(dto);
            return Json(dto.UserNames.Select(u => new UsersBlockStatusDto { UserName = u, Status = Users.ContainsKey(u) ? UserUpdateStatus.Success : UserUpdateStatus.NotFound }).ToList());
        });
        app.MapPost("/localapi/users/delete", async (HttpContext ctx) =>
        {
            var dto = await Body<UsersDeleteDto>(ctx);
            return Json(dto.Users.Select(u => new UserUpdateStatusDto
                { UserName = u.UserName, Status = Users.TryRemove(u.UserName, out _) ? UserUpdateStatus.Success : UserUpdateStatus.NotFound }).ToList());
        });
        app.MapPost("/localapi/password/check", async (HttpContext ctx) =>
        {
            var dto = await Body<PasswordDto>(ctx);
            // A wrong password and an unknown user both answer 409 Conflict.
            return Passwords.TryGetValue(dto.UserName, out var p) && p == dto.Password ? Json(true) : Results.Conflict();
        });
        app.MapPost("/localapi/password/change", async (HttpContext ctx) =>
        {
            var dto = await Body<PasswordDto>(ctx);
            // Passwords shorter than 8 characters are refused with status 406 and a text message;
            // otherwise the password is stored or overwritten.
            if (dto.Password.Length < 8)
                return Results.Text("Пароль короче 8 символов", statusCode: 406);
            Passwords[dto.UserName] = dto.Password;
            return Json("ok");
        });
    }

    public ValueTask DisposeAsync() => m_app.DisposeAsync();
}
