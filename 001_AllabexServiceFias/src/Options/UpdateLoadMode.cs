namespace Allabex.ServiceFias.Options;

/// <summary>
/// Whether archives are downloaded, taken from local files, or both.
/// </summary>
public enum UpdateLoadMode
{
    DownloadFromService,
    OfflineMode,
    Mix
}
