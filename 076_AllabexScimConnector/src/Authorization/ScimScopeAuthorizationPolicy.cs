using Allabex.Authorization.Configuration;
using Allabex.Authorization.Policies;
using Allabex.Scim.Common.Configuration;
using Microsoft.AspNetCore.Authorization;

namespace Allabex.Scim.Connector.Authorization;

/// <summary>
/// Политика авторизации Scim.
/// </summary>
public class ScimScopeAuthorizationPolicy : IAuthorizationPolicy
{
    private readonly ScimSettings m_settings;

    /// <summary>
    /// Создание экземпляра класса.
    /// </summary>
    /// <param name="settings">Настройки коннектора.</param>
    public ScimScopeAuthorizationPolicy(ScimSettings settings)
    {
        m_settings = settings;
    }

    /// <summary>
    /// Ключ политики.
    /// </summary>
    public const string Key = "scim";

    /// <inheritdoc/>
    public bool Enabled => m_settings.AuthType == AuthType.Ntlm;

    /// <inheritdoc/>
    public void ConfigurePolicy(AuthorizationPolicyBuilder policyBuilder)
    {
        // Building the policy through ConfigurePolicy is not supported and always throws.
        throw new NotSupportedException();
    }
}
