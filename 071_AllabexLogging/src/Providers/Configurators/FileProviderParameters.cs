namespace Allabex.Logging.Providers.Configurators;

/// <summary>
/// Settings of a FileLogProvider: a log file, or a folder and the search pattern of its rolled files.
/// </summary>
public class FileProviderParameters : IProviderParameters {
    public string Key => "FILE_LOG";

    public string BasePath { get; set; }

    public string DirectorySearchPattern { get; set; }
}
