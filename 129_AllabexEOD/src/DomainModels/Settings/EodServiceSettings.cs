namespace Allabex.EOD.DomainModels.Settings;

/// <summary>
/// Settings of the exchange on the server: the exchange folders files are written to and read from.
/// </summary>
public class EodServiceSettings
{
    /// <summary>
    /// Folder of the server exports go to (setting NASTR_EOD_EXPORT_DIR).
    /// </summary>
    public string ExportDirectory { get; set; }

    /// <summary>
    /// Folder of the server imports take files from (setting NASTR_EOD_IMPORT_DIR).
    /// </summary>
    public string ImportDirectory { get; set; }
}
