// Stands in for the outside bug tracker service that 043's HttpBugzillaServiceClient calls. Users and products
// come from tracker.json (or the file of the setting Tracker); bugs and comments are kept in memory.
//   GET  api/access                 -> true
//   GET  api/users, api/products    -> the lists
//   GET  api/products/{id}/cvm      -> components, versions, milestones
//   GET  api/bugs/{id}              -> the bug
//   POST api/bugs                   -> id of the new bug; 400 unless product, component, reporter and assignee exist
//   POST api/bugs/{id}/comments     -> id of the comment; a non-zero assignee or component and a version change the bug
//   POST api/reports/employee-bugs  -> {data:{bugs:[..]}}: the bugs assigned to the user whose login (before '@') is the identifier's userId
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace BugzillaStub;

public static class BugzillaServer
{
    private sealed record User(int UserId, string LoginName, string RealName, string ExternId);
    private sealed record Component(int Id, string Name, int InitialOwner);
    private sealed record Product(short Id, string Name, string Description, string[] Versions, string[] Milestones, Component[] Components);
    private sealed record Tracker(User[] Users, Product[] Products);

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();

        var web = new JsonSerializerOptions(JsonSerializerDefaults.Web);
        var path = app.Configuration["Tracker"] ?? Path.Combine(AppContext.BaseDirectory, "tracker.json");
        var tracker = JsonSerializer.Deserialize<Tracker>(File.ReadAllText(path), web)!;
        var bugs = new ConcurrentDictionary<int, JsonObject>();
        var lastId = 1000;

        bool IsUser(int id) => tracker.Users.Any(u => u.UserId == id);

        app.MapGet("/api/access", () => true);
        app.MapGet("/api/users", () => tracker.Users);
        app.MapGet("/api/products", () => tracker.Products.Select(p => new { p.Id, p.Name, p.Description }));
        app.MapGet("/api/products/{id:int}/cvm", (int id) =>
            tracker.Products.FirstOrDefault(p => p.Id == id) is { } p
                ? Results.Json(new { p.Components, p.Versions, p.Milestones }, web)
                : Results.NotFound($"Нет продукта {id}"));
        app.MapGet("/api/bugs/{id:int}", (int id) => bugs.TryGetValue(id, out var bug) ? Results.Json(bug) : Results.NotFound($"Нет ошибки {id}"));

        app.MapPost("/api/bugs", (JsonObject bug) =>
        {
            var product = tracker.Products.FirstOrDefault(p => p.Id == (int)bug["product"]!);
            if (product == null)
                return Results.BadRequest($"Нет продукта {bug["product"]}");
            if (product.Components.All(c => c.Id != (int)bug["component"]!))
                return Results.BadRequest($"У продукта {product.Name} нет компонента {bug["component"]}");
            if (!IsUser((int)bug["reporter"]!) || !IsUser((int)bug["assignedTo"]!))
                return Results.BadRequest("Нет такого пользователя");
            if (string.IsNullOrWhiteSpace((string)bug["shortDesc"]))
                return Results.BadRequest("Не указан заголовок ошибки");

            var id = Interlocked.Increment(ref lastId);
            bug["bugId"] = id;
            bug["comments"] = new JsonArray();
            bugs[id] = bug;
            return Results.Json(id);
        });

        app.MapPost("/api/bugs/{id:int}/comments", (int id, JsonObject comment) =>
        {
            if (!bugs.TryGetValue(id, out var bug))
                return Results.NotFound($"Нет ошибки {id}");
            if (!IsUser((int)comment["reporter"]!))
                return Results.BadRequest($"Нет пользователя {comment["reporter"]}");
            lock (bug)
            {
                if ((int?)comment["assignedTo"] is > 0 and var assignee)
                    bug["assignedTo"] = assignee;
                if ((int?)comment["component"] is > 0 and var component)
                    bug["component"] = component;
                if (!string.IsNullOrEmpty((string)comment["version"]))
                    bug["version"] = (string)comment["version"];
                var commentId = Interlocked.Increment(ref lastId);
                bug["comments"]!.AsArray().Add(new JsonObject
                {
                    ["id"] = commentId, ["reporter"] = (int)comment["reporter"]!, ["text"] = (string)comment["longDesc"],
                    ["isPrivate"] = (int?)comment["isPrivate"] ?? 0
                });
                return Results.Json(commentId);
            }
        });

        app.MapPost("/api/reports/employee-bugs", (JsonObject request) =>
        {
            var login = (string)request["identifier"]?["userId"];
            var user = tracker.Users.FirstOrDefault(u => string.Equals(u.LoginName.Split('@')[0], login, StringComparison.OrdinalIgnoreCase));
            var rows = bugs.Values.Where(b => user != null && (int)b["assignedTo"]! == user.UserId).OrderBy(b => (int)b["bugId"]!)
                .Select(b => new { bug_id = (int)b["bugId"]!, short_desc = (string)b["shortDesc"], version = (string)b["version"], priority = (string)b["priority"] });
            return Results.Json(new { data = new { bugs = rows } });
        });

        return app;
    }
}
