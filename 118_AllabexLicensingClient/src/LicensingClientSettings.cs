namespace Allabex.Licensing.Client;

/// <summary>
/// Settings of the licence server (section "LicensingService").
/// </summary>
public class LicensingClientSettings
{
    public const string NAME = "LicensingService";

    /// <summary>
    /// Address of the licence server; without it the server of
    /// <see cref="Allabex.Core.Security.LicenceClient.ServerUrl"/> is asked.
    /// </summary>
    public string Url { get; set; }
}
