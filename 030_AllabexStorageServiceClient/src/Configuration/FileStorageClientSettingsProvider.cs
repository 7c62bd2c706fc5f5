namespace Allabex.StorageService.Client.Configuration;

/// <summary>
/// Keeps the settings given last; until then an empty settings object.
/// </summary>
public class FileStorageClientSettingsProvider : IFileStorageClientSettingsProvider
{
    private FileStorageClientSettings m_settings = new();

    public FileStorageClientSettings GetSettings()
    {
        return m_settings;
    }

    public void SetSettings(FileStorageClientSettings settings)
    {
        m_settings = settings ?? throw new ArgumentNullException(nameof(settings));
    }
}
