using Allabex.Logging.Parsers;
using Allabex.Logging.Providers;
using Serilog;
using Serilog.Events;
using Serilog.Extensions.Logging;
using Xunit;

namespace Allabex.Logging.Tests;

public sealed class SerilogExtractorTests {
    // A host's category logger (Serilog.Extensions.Logging) writes through loggers made by ForContext;
    // its file sinks were not found behind them.
    [Fact]
    public void SerilogExtractor_FindsFileSinksOfAHostsCategoryLogger() {
        var dir = Directory.CreateTempSubdirectory("logging-tests").FullName;
        try {
            using (var logger = new LoggerConfiguration().WriteTo.File(Path.Combine(dir, "a.log"))
                       .WriteTo.File(Path.Combine(dir, "b-.log"), rollingInterval: RollingInterval.Day).CreateLogger()) {
                var category = new SerilogLoggerProvider(logger).CreateLogger("Category");

                var providers = new SerilogConfigurationExtractor().Extract(category).Cast<FileLogProvider>().ToList();

                Assert.Equal([(Path.Combine(dir, "a.log"), null), (dir, "b-*.log")],
                    providers.Select(p => (p.BasePath, p.DirectorySearchPattern)));
            }
        } finally {
            Directory.Delete(dir, true);
        }
    }

    // A file sink given a minimum level (restrictedToMinimumLevel) sits inside Serilog's RestrictedSink; it was not found.
    [Fact]
    public void SerilogExtractor_FindsAFileSinkWithItsOwnMinimumLevel() {
        var path = Path.Combine(Path.GetTempPath(), "restricted-" + Guid.NewGuid().ToString("N") + ".log");
        var configuration = new LoggerConfiguration().WriteTo.File(path, restrictedToMinimumLevel: LogEventLevel.Warning);
        var extractor = new SerilogConfigurationExtractor();
        extractor.InitializeConfigurations(configuration);
        configuration.CreateLogger().Dispose();
        File.Delete(path);

        Assert.Equal(path, Assert.IsType<FileLogProvider>(Assert.Single(extractor.GetConfigurations())).BasePath);
    }
}
