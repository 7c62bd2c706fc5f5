using System.Data.SQLite;
using Allabex.Logging;
using Allabex.Logging.Parsers;
using Allabex.Logging.Providers;
using Autofac;
using Microsoft.Extensions.Configuration;
using Serilog;
using Xunit;

namespace Allabex.Logging.Tests;

public sealed class LoggingTests : IDisposable {
    private readonly string _dir = Directory.CreateTempSubdirectory("logging-tests").FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    private string P(params string[] parts) => Path.Combine([_dir, .. parts]);

    [Fact]
    public void Module_AggregatesOwnAndNeighborLogsOfDate() {
        Directory.CreateDirectory(P("n"));
        File.WriteAllText(P("n", "n.log"), "2001-01-01 00:00:00 [INF] old\n" + DateTime.Today.ToString("yyyy-MM-dd") + " 10:00:00 [INF] neighbor today\n");
        File.WriteAllText(P("n.json"), $$$"""{"Serilog":{"Using":["Serilog.Sinks.File"],"WriteTo":[{"Name":"File","Args":{"path":"{{{P("n", "n.log")}}}"}}]}}""");
        var settings = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> {
            ["Logging:Neighbors:0:Name"] = "svc2", ["Logging:Neighbors:0:ConfigurationPath"] = P("n.json") }).Build();
        var builder = new ContainerBuilder();
        builder.RegisterModule(new LoggingModule(settings));
        using var container = builder.Build();

        var serilog = new LoggerConfiguration().WriteTo.File(P("own", "log-.txt"), rollingInterval: RollingInterval.Day)
            .PrepareSerilogConfiguration((IServiceProvider) container);
        using (var logger = serilog.CreateLogger()) { logger.Information("own entry"); }

        container.Resolve<LogAggregator>().SelectLogs(P("out"), DateTime.Today, null);

        Assert.Contains("own entry", File.ReadAllText(P("out", $"log-{DateTime.Today:yyyyMMdd}.txt")));
        var neighbor = File.ReadAllText(P("out", "svc2", "n.log"));
        Assert.Contains("neighbor today", neighbor);
        Assert.DoesNotContain("old", neighbor);
    }

    [Fact]
    public void SerilogExtractor_FindsFileSinksAlsoInSubLoggers() {
        var extractor = new SerilogConfigurationExtractor();
        var configuration = new LoggerConfiguration()
            .WriteTo.File(P("plain.log"))
            .WriteTo.Logger(l => l.WriteTo.File(P("sub", "r-.log"), rollingInterval: RollingInterval.Hour));
        extractor.InitializeConfigurations(configuration);
        configuration.CreateLogger().Dispose();

        var providers = extractor.GetConfigurations().Cast<FileLogProvider>().ToList();
        Assert.Equal(P("plain.log"), providers[0].BasePath);
        Assert.Equal((P("sub"), "r-*.log"), (providers[1].BasePath, providers[1].DirectorySearchPattern));
    }

    [Theory]
    [InlineData("id=7", "2024-05-01 10:00 [INF] a id=7\n  at Stack()\n")]
    [InlineData(null, "2024-05-01 10:00 [INF] a id=7\n  at Stack()\n2024-05-01 11:00 [INF] b\n")]
    [InlineData("id=8", null)]
    public void FileProvider_SelectsEntriesOfDateAndId(string id, string expected) {
        File.WriteAllText(P("a.log"), "header\n2024-05-01 10:00 [INF] a id=7\n  at Stack()\n2024-05-01 11:00 [INF] b\n2024-05-02 09:00 [INF] c id=7\n");

        new FileLogProvider { BasePath = P("a.log") }.SelectLogs(P("out"), new DateTime(2024, 5, 1), id);

        Assert.Equal(expected, File.Exists(P("out", "a.log")) ? File.ReadAllText(P("out", "a.log")).ReplaceLineEndings("\n") : null);
    }

    [Fact]
    public void SqLiteProvider_SelectsRowsOfDate() {
        using (var connection = new SQLiteConnection($"Data Source={P("log.db")}")) {
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "CREATE TABLE Logs (id INTEGER PRIMARY KEY AUTOINCREMENT, Timestamp TEXT, Level VARCHAR(10), Exception TEXT, RenderedMessage TEXT, Properties TEXT);" +
                "INSERT INTO Logs (Timestamp, Level, Exception, RenderedMessage, Properties) VALUES " +
                "('2024-05-01T10:00:00.000', 'Error', 'Boom', 'a', '{}'), ('2024-05-02T00:00:00.000', 'Information', NULL, 'b', '{}');";
            command.ExecuteNonQuery();
        }
        SQLiteConnection.ClearAllPools();

        new SqLiteLogProvider { DatabasePath = P("log.db"), TableName = "Logs" }.SelectLogs(P("out"), new DateTime(2024, 5, 1), null);

        Assert.Equal(["2024-05-01T10:00:00.000 [Error] a", "Boom"], File.ReadAllLines(P("out", "log.Logs.log")));
    }
}
