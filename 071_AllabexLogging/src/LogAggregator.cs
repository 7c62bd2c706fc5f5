using Allabex.Logging.Parsers;
using Allabex.Logging.Providers;
using Allabex.Logging.Providers.Configurators;

namespace Allabex.Logging;

/// <summary>
/// Gathers the log entries of a date (and id) from every provider the ConfigurationExtractor knows.
/// </summary>
public class LogAggregator(ConfigurationExtractor extractor, Func<IProviderParameters, ILogProvider> providerFactory) {
    private readonly ConfigurationExtractor _extractor = extractor;
    private readonly Func<IProviderParameters, ILogProvider> _providerFactory = providerFactory;

    public void SelectLogs(string destinationPath, DateTime date, string id) {
        foreach (var parameters in _extractor.GetProvidersParameters()) {
            _providerFactory(parameters).SelectLogs(destinationPath, date, id);
        }
    }
}
