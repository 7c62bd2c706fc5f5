// Stands in for the outside POIB profile service that 075's PoibClient calls. Keeps profiles and their
// roles in memory, filled by PUT, and serves them to a system that signs in with the configured
// AuthId/SecurityKey (HTTP Basic; settings AuthId, SecurityKey):
//   PUT profiles/{uuid}        {profile..., roles:[...]}  -> 204, stores (or replaces) the profile
//   GET profiles/{uuid}                                    -> the profile, 404 for an unknown uuid
//   GET profiles/{uuid}/roles                              -> the roles of the profile, 404 for an unknown uuid
using System.Collections.Concurrent;
using System.Text;
using System.Text.Json.Nodes;

namespace PoibStub;

public static class PoibServer
{
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();

        var credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{app.Configuration["AuthId"]}:{app.Configuration["SecurityKey"]}"));
        var profiles = new ConcurrentDictionary<string, JsonObject>(StringComparer.OrdinalIgnoreCase);

        app.Use(async (context, next) =>
        {
            if (context.Request.Method == "GET" && context.Request.Headers.Authorization != $"Basic {credentials}")
            {
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                return;
            }
            await next(context);
        });

        app.MapPut("/profiles/{uuid}", (string uuid, JsonObject body) =>
        {
            body["id"] = uuid;
            profiles[uuid] = body;
            return Results.NoContent();
        });

        app.MapGet("/profiles/{uuid}", (string uuid) =>
        {
            if (!profiles.TryGetValue(uuid, out var profile))
                return Results.NotFound();
            var copy = (JsonObject)profile.DeepClone();
            copy.Remove("roles");
            return Results.Json(copy);
        });

        app.MapGet("/profiles/{uuid}/roles", (string uuid) =>
            profiles.TryGetValue(uuid, out var profile) ? Results.Json(profile["roles"] ?? new JsonArray()) : Results.NotFound());

        return app;
    }
}
