/*
 * Drives the report-editing, template and rich-text endpoints end to end through an HTTP client
 * signed in with a password on the database that WithAppDatabase prepares. Each test authorizes
 * first, then reads DOC_ACT's multi-edit mode to get the upload folder that later calls reuse. It
 * builds a workbook under m_dataPath and uploads it as a single-part qqfile. The editor tests
 * carry state from call to call: the upload folder becomes OpenExcelView's taskId, the session id
 * scraped from its HTML goes to SaveSpreadsheetCore, and the fileName that call returns becomes
 * the template manager's templateId.
 */
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

public sealed partial class ProgramTests
{
    /// <summary>
    /// 051's report editing on 084: a document's multi-edit mode gives its input file type and an upload
    /// folder; two reports are uploaded there and checked: the feedback report made on another database
    /// asks for confirmation, the plain book is refused as not of the format taken; an upload with no
    /// folder gets the controller's own message.
    /// </summary>
    [Fact]
    public Task ReportsAreUploadedAndChecked() => WithAppDatabase(
        "insert into dbo.sys_obj_settings (obj_code, prop_code, user_id, value) values ('DOC_ACT', 'SHABLON_FILE', -1, 'xls')", async (client, name) =>
    {
        // The sign-in answer is not checked, so a failed sign-in only shows up as failures in the
        // later calls that depend on the session.
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var mode = JsonNode.Parse(await client.GetStringAsync("ReportEdit/GetMultiEditModeProperties?docCode=DOC_ACT"))!;
        // The folder the server hands out is reused as inputFileDir of each upload and as dir of
        // each check, so Check looks where the files were stored.
        var dir = mode["inputFileDir"]!.GetValue<string>();
        Assert.Equal("xls", mode["inputFileType"]!.GetValue<string>());

        // Builds a one-cell workbook on disk, adds a FeedBackDataBase custom property naming
        // another database when feedBack is set, uploads it as the only chunk (qqpartindex=0 of
        // qqtotalparts=1) and returns the parsed JSON answer.
        async Task<JsonNode> Upload(string fileName, bool feedBack, string folder)
        {
            var path = Path.Combine(m_dataPath, fileName);
            using (var book = new MKS.Spreadsheet.Workbook())
            {
                book.Worksheets.ActiveWorksheet.Range["A1"].Value = "Итого";
                if (feedBack)
                    book.DocumentProperties.Custom["FeedBackDataBase"] = "other_db";
                // The document is saved and the workbook disposed before its bytes are read back,
                // so the upload sends the finished file.
                book.SaveDocument(path);
            }
            using var form = new MultipartFormDataContent { { new ByteArrayContent(File.ReadAllBytes(path)), "qqfile", fileName } };
            // folder goes into the query string as given, so an empty string reaches the
            // controller's missing-folder branch.
            var answer = await client.PostAsync($"ReportEdit/UploadFile?qqfilename={fileName}&qqpartindex=0&qqtotalparts=1&inputFileDir={folder}", form);
            return JsonNode.Parse(await answer.Content.ReadAsStringAsync())!;
        }

        // A stored upload echoes its file name in result, and both files are stored before either
        // is checked.
        Assert.Equal("a.xlsx", (await Upload("a.xlsx", true, dir))["result"]!.GetValue<string>());
        Assert.Equal("b.xlsx", (await Upload("b.xlsx", false, dir))["result"]!.GetValue<string>());
        var feedBack = JsonNode.Parse(await client.GetStringAsync($"ReportEdit/Check?dir={dir}&name=a.xlsx"))!;
        var plain = JsonNode.Parse(await client.GetStringAsync($"ReportEdit/Check?dir={dir}&name=b.xlsx"))!;
        // With no folder the answer carries an error field instead of result.
        var noFolder = await Upload("c.xlsx", false, "");

        // The book with the FeedBackDataBase property is asked to confirm, while the plain book is
        // refused on format.
        Assert.True(feedBack["need_to_confirm"]!.GetValue<bool>());
        Assert.Equal("параметры соединения отличаются от текущих", feedBack["error_txt"]!.GetValue<string>());
        Assert.Equal("не соответствует формату приема", plain["error_txt"]!.GetValue<string>());
        Assert.Equal("Не указана директория сохранения", noFolder["error"]!.GetValue<string>());
    });

    /// <summary>
    /// 051's template manager on 084: a book uploaded and opened in the spreadsheet editor is saved to the
    /// user's folder (MKS/SaveSpreadsheetCore) and stored from there as a print template file of the database.
    /// </summary>
    [Fact]
    public Task TemplateOpenedInTheEditorIsStored() => WithAppDatabase(ReportsSql(""), async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var dir = JsonNode.Parse(await client.GetStringAsync("ReportEdit/GetMultiEditModeProperties?docCode=DOC_ACT"))!["inputFileDir"]!.GetValue<string>();
        // The same name t.xlsx is used for the file on disk, the upload and OpenExcelView's name.
        var path = Path.Combine(m_dataPath, "t.xlsx");
        using (var book = new MKS.Spreadsheet.Workbook())
        {
            book.Worksheets.ActiveWorksheet.Range["A1"].Value = "Акт";
            book.SaveDocument(path);
        }
        await client.PostAsync($"ReportEdit/UploadFile?qqfilename=t.xlsx&qqpartindex=0&qqtotalparts=1&inputFileDir={dir}",
            new MultipartFormDataContent { { new ByteArrayContent(File.ReadAllBytes(path)), "qqfile", "t.xlsx" } });
        // The upload folder serves as taskId so the editor opens the file just uploaded; the
        // answer is HTML, not JSON.
        var view = await (await client.PostAsJsonAsync("MKS/OpenExcelView", new { name = "t.xlsx", taskId = dir })).Content.ReadAsStringAsync();
        // The editor's work session id is taken from the data-dxwsid attribute; if the pattern
        // does not match, Value is an empty string and the save gets no session.
        var session = System.Text.RegularExpressions.Regex.Match(view, "data-dxwsid=\"([^\"]+)\"").Groups[1].Value;
        // The save returns a fileName in the user's folder, which the template manager then takes
        // as templateId.
        var saved = JsonNode.Parse(await (await client.PostAsync("MKS/SaveSpreadsheetCore",
            new FormUrlEncodedContent(new Dictionary<string, string> { ["SpreadsheetWorkSessionId"] = session }))).Content.ReadAsStringAsync())!;
        var upload = JsonNode.Parse(await (await client.PostAsJsonAsync("TemplateManager/UploadTemplate",
            new { templateId = saved["fileName"]!.GetValue<string>(), templateName = "act.xlsx" })).Content.ReadAsStringAsync())!;
        // A direct connection built from the PG* environment variables, with local defaults, lets
        // the test count the rows the upload wrote.
        await using var connection = new Npgsql.NpgsqlConnection($"Host={Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1"};Username={Environment.GetEnvironmentVariable("PGUSER") ?? "postgres"};Password={Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres"};Database={name}");
        await connection.OpenAsync();

        Assert.True(upload["success"]!.GetValue<bool>(), upload.ToJsonString());
        // count(*) comes back as a boxed long, hence 1L; exactly one row must carry the name sent
        // as templateName.
        Assert.Equal(1L, await new Npgsql.NpgsqlCommand("select count(*) from print_template_files where shablon = 'act.xlsx'", connection).ExecuteScalarAsync());
    });

    /// <summary>
    /// 051's template manager on 084: a book with the marks of a group and its data, saved from the editor to
    /// the user's folder, passes the template check.
    /// </summary>
    [Fact]
    public Task TemplateSavedFromTheEditorPassesTheCheck() => WithAppDatabase("", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var dir = JsonNode.Parse(await client.GetStringAsync("ReportEdit/GetMultiEditModeProperties?docCode=DOC_ACT"))!["inputFileDir"]!.GetValue<string>();
        var path = Path.Combine(m_dataPath, "t.xlsx");
        using (var book = new MKS.Spreadsheet.Workbook())
        {
            // Caret-marked rows for a group's header, its data and its footer, in that order down
            // the sheet.
            book.Worksheets.ActiveWorksheet.Range["A2"].Value = "^ Шапка группы №1:";
            book.Worksheets.ActiveWorksheet.Range["A3"].Value = "^ Данные";
            book.Worksheets.ActiveWorksheet.Range["A4"].Value = "^ Концовка группы №1:";
            book.SaveDocument(path);
        }
        await client.PostAsync($"ReportEdit/UploadFile?qqfilename=t.xlsx&qqpartindex=0&qqtotalparts=1&inputFileDir={dir}",
            new MultipartFormDataContent { { new ByteArrayContent(File.ReadAllBytes(path)), "qqfile", "t.xlsx" } });
        var view = await (await client.PostAsJsonAsync("MKS/OpenExcelView", new { name = "t.xlsx", taskId = dir })).Content.ReadAsStringAsync();
        var session = System.Text.RegularExpressions.Regex.Match(view, "data-dxwsid=\"([^\"]+)\"").Groups[1].Value;
        var saved = JsonNode.Parse(await (await client.PostAsync("MKS/SaveSpreadsheetCore",
            new FormUrlEncodedContent(new Dictionary<string, string> { ["SpreadsheetWorkSessionId"] = session }))).Content.ReadAsStringAsync())!;
        var check = await client.PostAsJsonAsync("TemplateManager/CheckTemplate", new { templateId = saved["fileName"]!.GetValue<string>() });

        // Both the status and the success flag are checked, so a 200 answer that reports a failed
        // check still fails the test.
        Assert.Equal(200, (int)check.StatusCode);
        Assert.True(JsonNode.Parse(await check.Content.ReadAsStringAsync())!["success"]!.GetValue<bool>());
    });

    /// <summary>
    /// 051's MKS/ExportRichedit on 084: a rich text sent as base64 comes back as HTML with its text; one
    /// sent without its content gets the controller's own message.
    /// </summary>
    [Fact]
    public Task RichTextIsExported() => WithAppDatabase("", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var rtf = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(@"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0 \u1040?\u1082?\u1090? 1\par Total}"));
        // format=Html asks for HTML output.
        var html = await client.PostAsync("MKS/ExportRichedit", new FormUrlEncodedContent(new Dictionary<string, string> { ["base64"] = rtf, ["name"] = "act.rtf", ["format"] = "Html" }));
        // This request sends an empty base64 and no format, which reaches the controller's 400
        // branch.
        var empty = await client.PostAsync("MKS/ExportRichedit", new FormUrlEncodedContent(new Dictionary<string, string> { ["base64"] = "", ["name"] = "act.rtf" }));

        Assert.True(html.IsSuccessStatusCode, (int)html.StatusCode + await html.Content.ReadAsStringAsync());
        // The download name swaps the .rtf extension for .html.
        Assert.Equal("act.html", html.Content.Headers.ContentDisposition!.FileName);
        // Each \par-separated RTF paragraph comes back as its own p element.
        Assert.Contains("<p>Акт 1</p><p>Total</p>", await html.Content.ReadAsStringAsync());
        Assert.Equal(400, (int)empty.StatusCode);
        Assert.Contains("Base64 content is required", await empty.Content.ReadAsStringAsync());
    });
}
