// Stands in for the background print task service (the HTTP service behind
// Allabex.Reports.Client.PrintTasksClient). Settings: ConnectionStrings:Templates (PostgreSQL database with
// the print_templates table of 051_AllabexWebNextReports/sql/print_templates.sql) and Storage (folder of the
// upload storage the built files are put in, as "UPLOAD\<task>\<file>"), or UploadService (the upload
// service's address, its login and password as the address's user info, e.g. http://admin:admin@127.0.0.1:5091):
// the built files are uploaded there (api/UploadFile, file prefix "print") and reported by the links it gives.
//   POST /templates  {ObjectCode}            -> the templates of the object, by link
//   POST /tasks      CreatePrintTaskRequest  -> builds the document (an XLSX sheet per table of the data
//                                               printed, titled with the task title) and gives the task id;
//                                               a document's data comes loaded with the print; a
//                                               report sent with no data gets the rows of its object's
//                                               query (print_objects of 051's sql/reports.sql) for the
//                                               user, the business period and the documents printed
//   GET  /tasks/{id}                         -> the task result; resultData is the PrintResultData as
//                                               Base64 of GZip JSON, as the client hands it to PrintWorker
// Every call must carry a bearer token, as the real service requires (401 otherwise); with the setting
// Authority (the identity provider's address, e.g. stubs/IdentityProvider) the token must be one the provider
// signed (its keys from the provider's discovery document), unexpired and of that issuer.
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Text;
using Allabex.Reports.Core.BackgroundTasks;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.Reports.Service.BackgroundTasks;
using ClosedXML.Excel;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Newtonsoft.Json;
using Npgsql;

namespace PrintServiceStub;

public static class PrintServiceServer
{
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var authority = builder.Configuration["Authority"];
        if (!string.IsNullOrEmpty(authority))
            builder.Services.AddAuthentication().AddJwtBearer(options =>
            {
                options.Authority = authority;
                options.RequireHttpsMetadata = false;
                options.MapInboundClaims = false;
                options.TokenValidationParameters.ValidateAudience = false;
            });
        var app = builder.Build();
        var tasks = new ConcurrentDictionary<Guid, PrintResultData>();
        var storage = app.Configuration["Storage"] ?? Path.Combine(Path.GetTempPath(), "print-storage");

        app.Use(async (ctx, next) =>
        {
            if (!ctx.Request.Headers.Authorization.ToString().StartsWith("Bearer ", StringComparison.Ordinal)
                || !string.IsNullOrEmpty(authority) && !(await ctx.AuthenticateAsync(JwtBearerDefaults.AuthenticationScheme)).Succeeded)
            {
                ctx.Response.StatusCode = 401;
                await ctx.Response.WriteAsync("Нет токена доступа.");
                return;
            }
            await next();
        });

        app.MapPost("/templates", async (HttpContext ctx) =>
        {
            var request = JsonConvert.DeserializeObject<GetPrintTemplatesRequest>(await new StreamReader(ctx.Request.Body).ReadToEndAsync());
            var result = new PrintTemplatesDto();
            await using var connection = new NpgsqlConnection(app.Configuration.GetConnectionString("Templates"));
            await connection.OpenAsync();
            await using var command = new NpgsqlCommand("select link, obj_name, shablon from print_templates where obj_code = @code order by link", connection);
            command.Parameters.AddWithValue("code", request.ObjectCode ?? "");
            await using var reader = await command.ExecuteReaderAsync();
            while (await reader.ReadAsync())
                result.Templates.Add(new PrintTemplateDto { Link = reader.GetInt32(0).ToString(), TemplateName = reader.GetString(1), FileName = reader.GetString(2) });
            return Json(result);
        });

        app.MapPost("/tasks", async (HttpContext ctx) =>
        {
            var request = JsonConvert.DeserializeObject<CreatePrintTaskRequest>(await new StreamReader(ctx.Request.Body).ReadToEndAsync());
            var info = request.PrintTaskInfo;
            var data = info?.Data;
            // A document's data comes loaded with the print (the data sets of the print's parameters).
            if ((data == null || data.Count == 0) && info?.ReportPrintParameters?.PrintDataSets?.Data is { Tables.Count: > 0 } loaded)
                data = [loaded];
            if (info != null && (data == null || data.Count == 0))
                data = await LoadDataAsync(app.Configuration.GetConnectionString("Templates"), request.ObjectCode, info);
            if (data == null || data.Count == 0 || data.All(set => set.Tables.Count == 0))
                return Results.BadRequest("Нет данных для печати.");

            var taskId = Guid.NewGuid();
            var title = string.IsNullOrWhiteSpace(info.Title) ? request.ObjectCode : info.Title;
            var relative = Path.Combine("UPLOAD", taskId.ToString(), title + ".xlsx");
            var file = Path.Combine(storage, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var uploadService = app.Configuration["UploadService"];
            using (var book = new XLWorkbook())
            {
                foreach (var table in data.SelectMany(set => set.Tables.Cast<System.Data.DataTable>()))
                {
                    var sheet = book.AddWorksheet(string.IsNullOrEmpty(table.TableName) ? "Лист" + (book.Worksheets.Count + 1) : table.TableName);
                    sheet.Cell(1, 1).Value = title;
                    for (var c = 0; c < table.Columns.Count; c++)
                        sheet.Cell(2, c + 1).Value = table.Columns[c].ColumnName;
                    for (var r = 0; r < table.Rows.Count; r++)
                        for (var c = 0; c < table.Columns.Count; c++)
                            sheet.Cell(r + 3, c + 1).Value = XLCellValue.FromObject(table.Rows[r][c] is DBNull ? null : table.Rows[r][c]);
                }
                book.SaveAs(file);
            }
            if (!string.IsNullOrEmpty(uploadService))
            {
                relative = await UploadAsync(uploadService, file);
                Directory.Delete(Path.GetDirectoryName(file), true);
            }

            tasks[taskId] = new PrintResultData { TaskId = taskId, Title = title, Status = "Completed", ResultFiles = [relative.Replace('/', '\\')] };
            return Json(new CreatePrintTaskResponse { TaskId = taskId.ToString() });
        });

        app.MapGet("/tasks/{id:guid}", (Guid id) =>
            tasks.TryGetValue(id, out var result)
                ? Json(new { taskId = id, status = result.Status, resultData = Compress(JsonConvert.SerializeObject(result)) })
                : Results.NotFound());

        return app;
    }

    /// <summary>
    /// The rows of the data query of the object (none when it has no query), with the parameters
    /// @user_id, @begin_date, @end_date (the business period) and @links (the documents printed).
    /// </summary>
    private static async Task<List<System.Data.DataSet>> LoadDataAsync(string connectionString, string objectCode, PrintTaskInfo info)
    {
        await using var connection = new NpgsqlConnection(connectionString);
        await connection.OpenAsync();
        await using var query = new NpgsqlCommand("select data_query from print_objects where obj_code = @code", connection);
        query.Parameters.AddWithValue("code", objectCode ?? "");
        if (await query.ExecuteScalarAsync() is not string text)
            return null;

        await using var command = new NpgsqlCommand(text, connection);
        command.Parameters.AddWithValue("user_id", info.ReportBaseParameters?.UserId ?? 0);
        command.Parameters.Add(new NpgsqlParameter("begin_date", NpgsqlTypes.NpgsqlDbType.Date) { Value = (object)info.BusinessPeriod?.BeginDate ?? DBNull.Value });
        command.Parameters.Add(new NpgsqlParameter("end_date", NpgsqlTypes.NpgsqlDbType.Date) { Value = (object)info.BusinessPeriod?.EndDate ?? DBNull.Value });
        command.Parameters.AddWithValue("links", (info.PrintDocInfo?.DocLinks ?? []).ToArray());
        var table = new System.Data.DataTable(objectCode);
        await using (var reader = await command.ExecuteReaderAsync())
            table.Load(reader);
        var set = new System.Data.DataSet();
        set.Tables.Add(table);
        return [set];
    }

    /// <summary>
    /// Uploads the file to the upload service (basic credentials from the address's user info); gives its link.
    /// </summary>
    private static async Task<string> UploadAsync(string uploadService, string file)
    {
        var address = new Uri(uploadService);
        using var client = new HttpClient();
        var bytes = await File.ReadAllBytesAsync(file);
        using var request = new HttpRequestMessage(HttpMethod.Post, new Uri(new UriBuilder(address) { UserName = "", Password = "" }.Uri, $"api/UploadFile?filePrefix=print&FileName={Uri.EscapeDataString(Path.GetFileName(file))}&Size={bytes.Length}"))
        {
            Content = new ByteArrayContent(bytes)
        };
        if (!string.IsNullOrEmpty(address.UserInfo))
            request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(Uri.UnescapeDataString(address.UserInfo))));
        using var response = await client.SendAsync(request);
        response.EnsureSuccessStatusCode();
        return JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
    }

    private static IResult Json(object value) => Results.Text(JsonConvert.SerializeObject(value), "application/json", Encoding.UTF8);

    private static string Compress(string text)
    {
        using var output = new MemoryStream();
        using (var gzip = new GZipStream(output, CompressionLevel.Optimal))
            gzip.Write(Encoding.UTF8.GetBytes(text));
        return Convert.ToBase64String(output.ToArray());
    }
}
