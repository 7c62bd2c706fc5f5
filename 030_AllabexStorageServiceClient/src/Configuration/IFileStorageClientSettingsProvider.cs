namespace Allabex.StorageService.Client.Configuration;

/// <summary>
/// Хранит настройки клиента хранилища файлов
/// </summary>
public interface IFileStorageClientSettingsProvider
{
    FileStorageClientSettings GetSettings();

    void SetSettings(FileStorageClientSettings settings);
}
