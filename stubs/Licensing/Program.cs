// Stands in for the outside licence server: the HTTP server the desktop client asks at
// {base}?product=N&version=V (087 Allabex.Core.Security.LicenceClient). The real server grants a licence
// to an activated product; this stand-in holds no activation keys, so it refuses every request (403) with
// the reason, naming the product and version asked for. Bound to 127.0.0.1 on the setting Port (default
// 8078), settings from the command line (--Port N) or the environment.
var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var app = builder.Build();
app.Urls.Add($"http://127.0.0.1:{builder.Configuration["Port"] ?? "8078"}");

app.Run(async ctx =>
{
    var product = ctx.Request.Query["product"].ToString();
    var version = ctx.Request.Query["version"].ToString();
    if (string.IsNullOrEmpty(product))
    {
        ctx.Response.StatusCode = 400;
        await ctx.Response.WriteAsync("Не указан продукт.");
        return;
    }
    // No product has an activation key on this server.
    ctx.Response.StatusCode = 403;
    ctx.Response.ContentType = "text/plain; charset=utf-8";
    await ctx.Response.WriteAsync($"Лицензия на продукт {product} (версия {version}) не найдена: комплекс не активирован.");
});

app.Run();
