namespace Allabex.Logging.Providers.Configurators;

/// <summary>
/// A neighbouring service whose logs are collected too: its name (the sub-folder its logs go to)
/// and the path of its settings file holding its Serilog section.
/// </summary>
public class NeighborProviderParameters : IProviderParameters {
    public string Key => "NEIGHBOR_LOG";

    public string Name { get; set; }

    public string ConfigurationPath { get; set; }
}
