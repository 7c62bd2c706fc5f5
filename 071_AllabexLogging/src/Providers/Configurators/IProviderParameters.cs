namespace Allabex.Logging.Providers.Configurators;

/// <summary>
/// Settings of one log provider; Key names the keyed ILogProvider registration (FILE_LOG,
/// NEIGHBOR_LOG or SQLITE_LOG) that the settings are for.
/// </summary>
public interface IProviderParameters {
    string Key { get; }
}
