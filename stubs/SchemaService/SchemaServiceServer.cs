// Stands in for the schema-description service of the web core (045 SchemaProviderService; the web host's setting
// SystemSettings:Settings:ServiceSchemaURL is its address). It answers the settings and the form of an object of the
// database the client names, read from the database's object registry (087/sql/objects.sql) by 087's schema
// adapters, as JSON. Settings: Login and Password, the service's own account on the database servers.
//   POST GetSettings    form: userName, dataSourceType, server, database, objCode, docCode, link, modificationTime
//                       -> DocumentSettingsOutcome (title, close codes, procedures, the document's tables in order)
//   POST GetEditSchema  (the same form) -> DocumentEditSchemaOutcome (the controls of the object's form)
// A data source other than PostgreSQL, or a form without objCode, is answered 400 with the reason.
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.DbClient;
using Newtonsoft.Json;

namespace SchemaServiceStub;

public static class SchemaServiceServer
{
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();
        var login = app.Configuration["Login"];
        var password = app.Configuration["Password"];

        app.MapPost("/GetSettings", ctx => Answer(ctx, login, password, async (context, identifier) =>
            await new DocumentSettingsAdapter(context).LoadOutcomeAsync(identifier, ctx.RequestAborted)));
        app.MapPost("/GetEditSchema", ctx => Answer(ctx, login, password, async (context, identifier) =>
            await new DocumentEditSchemaAdapter(context).LoadOutcomeAsync(identifier, ctx.RequestAborted)));
        return app;
    }

    private static async Task Answer(HttpContext ctx, string login, string password, Func<IAdapterContext, DocumentSchemaIdentifier, Task<object>> read)
    {
        var form = await ctx.Request.ReadFormAsync(ctx.RequestAborted);
        string objCode = form["objCode"];
        if (!Enum.TryParse<DataSourceTypes>(form["dataSourceType"], out var type) || type != DataSourceTypes.PostgreSql || string.IsNullOrEmpty(objCode))
        {
            ctx.Response.StatusCode = StatusCodes.Status400BadRequest;
            await ctx.Response.WriteAsync(string.IsNullOrEmpty(objCode) ? "objCode is required" : $"Data source {form["dataSourceType"]} is not served");
            return;
        }

        var connection = new ConnectionSettings { DataSourceType = type, Server = form["server"], DataBase = form["database"], UserName = login, Password = password };
        var identifier = new DocumentSchemaIdentifier(objCode) { Link = string.IsNullOrEmpty(form["link"]) ? null : form["link"].ToString() };
        identifier.FilterData.DocCode = string.IsNullOrEmpty(form["docCode"]) ? null : form["docCode"].ToString();
        var outcome = await read(new AdapterContext(new DataSource(connection), new DbAccessProvider()), identifier);
        ctx.Response.ContentType = "application/json; charset=utf-8";
        await ctx.Response.WriteAsync(JsonConvert.SerializeObject(outcome), ctx.RequestAborted);
    }
}
