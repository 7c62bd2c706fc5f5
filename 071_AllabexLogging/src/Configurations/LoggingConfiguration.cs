using Allabex.Logging.Providers.Configurators;

namespace Allabex.Logging.Configurations;

/// <summary>
/// The "Logging" section: the neighbouring services whose logs are collected with this one's.
/// </summary>
public class LoggingConfiguration {
    public List<NeighborProviderParameters> Neighbors { get; set; } = new();
}
