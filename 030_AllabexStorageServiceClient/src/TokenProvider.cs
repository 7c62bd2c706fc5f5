/*
 * Builds the authorization string "Schema Token" from the client settings, which are read once in
 * the constructor, and caches it for later calls.
 */
using Allabex.StorageService.Client.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.StorageService.Client;

/// <summary>
/// Класс поставщика информации о токене авторизации
/// </summary>
public class TokenProvider : ITokenProvider
{
    private string m_token;
    private readonly FileStorageClientSettings m_settings;

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="settings">"Настройки клиента</param>
    public TokenProvider(IFileStorageClientSettingsProvider settings)
    {
        m_settings = settings.GetSettings();
    }

    /// <inheritdoc />
    public string GetToken(CancellationToken contextCancellationToken)
    {
        // While the cache is empty it is rebuilt on each call, so a missing Schema or Token keeps
        // yielding an empty string, but from the same settings.
        if (string.IsNullOrEmpty(m_token))
        {
            m_token = !string.IsNullOrEmpty(m_settings.Schema) && !string.IsNullOrEmpty(m_settings.Token)
                ? m_settings.Schema + " " + m_settings.Token
                : string.Empty;
        }
        return m_token;
    }
}
