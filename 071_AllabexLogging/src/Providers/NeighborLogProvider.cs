using Allabex.Logging.Parsers;
using Allabex.Logging.Providers.Configurators;
using Microsoft.Extensions.Configuration;
using Serilog;

namespace Allabex.Logging.Providers;

/// <summary>
/// Logs of a neighbouring service: its settings file is read with Serilog's configuration reader,
/// its file and SQLite sinks are found by SerilogConfigurationExtractor, and their entries are
/// copied into a sub-folder named after the service.
/// </summary>
public class NeighborLogProvider(NeighborProviderParameters parameters) : BaseLogProvider, ILogProvider {
    private readonly NeighborProviderParameters _parameters = parameters;

    public override void SelectLogs(string destinationPath, DateTime date, string id) {
        var configuration = new ConfigurationBuilder()
            .AddJsonFile(Path.GetFullPath(_parameters.ConfigurationPath), optional: false, reloadOnChange: false)
            .Build();

        var loggerConfiguration = new LoggerConfiguration().ReadFrom.Configuration(configuration);

        var extractor = new SerilogConfigurationExtractor();
        extractor.InitializeConfigurations(loggerConfiguration);

        // The sinks were built only to learn where they write; disposing the logger closes them.
        loggerConfiguration.CreateLogger().Dispose();

        var neighborPath = Path.Combine(destinationPath, _parameters.Name);
        foreach (var provider in extractor.GetConfigurations()) {
            provider.SelectLogs(neighborPath, date, id);
        }
    }
}
