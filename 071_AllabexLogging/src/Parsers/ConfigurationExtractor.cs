using Allabex.Logging.Configurations;
using Allabex.Logging.Providers;
using Allabex.Logging.Providers.Configurators;
using Serilog;

namespace Allabex.Logging.Parsers;

/// <summary>
/// Collects the parameters of every log provider of the application: those of its own Serilog
/// sinks and those of the neighbouring services named in the "Logging" section.
/// </summary>
public class ConfigurationExtractor {
    private readonly List<IProviderParameters> _providersParameters = new();

    public void InitializeSerilogProvidersParameters(LoggerConfiguration configuration) {
        var extractor = new SerilogConfigurationExtractor();
        extractor.InitializeConfigurations(configuration);

        foreach (var provider in extractor.GetConfigurations()) {
            switch (provider) {
                case FileLogProvider file:
                    _providersParameters.Add(new FileProviderParameters {
                        BasePath = file.BasePath,
                        DirectorySearchPattern = file.DirectorySearchPattern
                    });
                    break;
                case SqLiteLogProvider sqLite:
                    _providersParameters.Add(new SqLiteProviderParameters {
                        DatabasePath = sqLite.DatabasePath,
                        TableName = sqLite.TableName
                    });
                    break;
            }
        }
    }

    public void InitializeNeighborProvidersParameters(LoggingConfiguration configuration) {
        _providersParameters.AddRange(configuration.Neighbors);
    }

    public List<IProviderParameters> GetProvidersParameters() {
        return _providersParameters.ToList();
    }
}
