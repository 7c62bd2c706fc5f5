namespace Allabex.StorageService.Client.Configuration;

/// <summary>
/// Поставщик значения заголовка авторизации
/// </summary>
public interface ITokenProvider
{
    /// <summary>
    /// "Schema Token" or an empty string when either is not set.
    /// </summary>
    string GetToken(CancellationToken contextCancellationToken);
}
