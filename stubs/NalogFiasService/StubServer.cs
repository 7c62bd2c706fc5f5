// Stands in for the tax service's registry update service that 001 Allabex.ServiceFias calls:
// GET {base}/GetLastDownloadFileInfo and {base}/GetAllDownloadFileInfo answer with the versions found
// in the folder given by the setting Root, GET {base}/files/{name} serves an archive from it.
// An archive is named like the offline folder of the service expects: 20240101_gar_xml.zip (full),
// 20240101_gar_delta_xml.zip (delta), 20240101_fias_xml.zip, 20240101_fias_delta_xml.zip; the eight
// digits are the version. Bound to 127.0.0.1 on the setting Port (0 picks a free one).
// Settings come from the command line (--Root DIR --Port N) or the environment.
using System.Globalization;
using System.Text.RegularExpressions;

namespace NalogFiasServiceStub;

public static class StubServer
{
    private static readonly Regex ArchiveName = new(@"^(?<version>\d{8})_(?<kind>gar_xml|gar_delta_xml|fias_xml|fias_delta_xml)\.zip$", RegexOptions.IgnoreCase);

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var root = Path.GetFullPath(builder.Configuration["Root"] ?? "nalog-root");
        Directory.CreateDirectory(root);

        var app = builder.Build();
        app.Urls.Add($"http://127.0.0.1:{builder.Configuration["Port"] ?? "5002"}");

        app.MapGet("/GetLastDownloadFileInfo", (HttpRequest request) => Versions(root, request).FirstOrDefault());
        app.MapGet("/GetAllDownloadFileInfo", (HttpRequest request) => Versions(root, request));
        app.MapGet("/files/{name}", (string name) =>
        {
            var file = Path.Combine(root, Path.GetFileName(name));
            return File.Exists(file) ? Results.File(file, "application/zip") : Results.NotFound();
        });
        return app;
    }

    /// <summary>
    /// Every version that has an archive in the folder, newest first, with the addresses of its archives.
    /// </summary>
    private static List<Dictionary<string, object>> Versions(string root, HttpRequest request)
    {
        var baseUrl = $"{request.Scheme}://{request.Host}{request.PathBase}/files/";
        return Directory.GetFiles(root)
            .Select(f => ArchiveName.Match(Path.GetFileName(f)))
            .Where(m => m.Success)
            .GroupBy(m => int.Parse(m.Groups["version"].Value))
            .OrderByDescending(g => g.Key)
            .Select(g =>
            {
                string Url(string kind) => g.Where(m => m.Groups["kind"].Value.Equals(kind, StringComparison.OrdinalIgnoreCase))
                    .Select(m => baseUrl + m.Value).FirstOrDefault() ?? string.Empty;
                var date = DateTime.ParseExact(g.Key.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);
                return new Dictionary<string, object>
                {
                    ["VersionId"] = g.Key,
                    ["TextVersion"] = $"БД ФИАС от {date:dd.MM.yyyy}",
                    ["FiasCompleteXmlUrl"] = Url("fias_xml"),
                    ["FiasDeltaXmlUrl"] = Url("fias_delta_xml"),
                    ["GarXMLFullURL"] = Url("gar_xml"),
                    ["GarXMLDeltaURL"] = Url("gar_delta_xml"),
                    ["Date"] = date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture)
                };
            })
            .ToList();
    }
}
