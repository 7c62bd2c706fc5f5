namespace Allabex.StorageService.Client.Configuration;

/// <summary>
/// Настройки клиента хранилища файлов
/// </summary>
public class FileStorageClientSettings
{
    /// <summary>
    /// Адрес хранилища файлов
    /// </summary>
    public string Address { get; set; }

    /// <summary>
    /// Схема авторизации, например "Bearer"
    /// </summary>
    public string Schema { get; set; }

    /// <summary>
    /// Токен авторизации
    /// </summary>
    public string Token { get; set; }

    /// <summary>
    /// Директория для файлов, выгруженных из хранилища
    /// </summary>
    public string TempFileLocation { get; set; }

    /// <summary>
    /// Разрешить докачку прерванной загрузки
    /// </summary>
    public bool AllowResumableUpload { get; set; }

    /// <summary>
    /// Число попыток докачки прерванной загрузки
    /// </summary>
    public int? MaxResumableUploadRetryCount { get; set; }
}
