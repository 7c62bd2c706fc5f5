using Allabex.Authorization.Policies;
using Allabex.Scim.Common.Configuration;
using Allabex.Scim.Connector.Authorization;
using Allabex.Scim.Services;
using Allabex.Scim.Tracing;
using Allabex.Utilities.DI;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.Scim.Connector.Extensions;

/// <summary>
/// Методы расширения для регистрации сервисов в IServiceCollection.
/// </summary>
public static class RegistrationExtensions
{
    /// <summary>
    /// Добавляет коннектор SCIM и связанные службы в <see cref="IServiceCollection"/>.
    /// </summary>
    /// <param name="services">Коллекция служб для добавления служб поиска.</param>
    /// <param name="configuration">Конфигурация приложения для применения настроек коннектора.</param>
    /// <returns>Коллекция служб, в которую были добавлены службы SCIM-коннектора.</returns>
    public static IServiceCollection AddScimConnector(
        this IServiceCollection services,
        IConfiguration? configuration)
    {
        // A null configuration yields no section, so the options binding is skipped and the
        // fallback settings below apply.
        var scimSection = configuration?.GetSection("Scim");
        if (scimSection != null)
            services.Configure<ScimSettings>(scimSection);

        // Without a bound section the connector is registered with Allow switched off.
        var scimSettings = scimSection?.Get<ScimSettings>() ?? new ScimSettings { Allow = false };
        // The same settings instance is returned on every resolve, so it reflects configuration
        // only as read at registration time.
        services.AddTransient(_ => scimSettings);

        services.AddTransient<ScimAdapter>();
        services.AddTransient<IGroupsService, GroupsService>();
        services.AddTransient<IUsersService, UsersService>();
        services.AddTransient<IApplService, ApplService>();

        // Decorating must follow the plain registrations, because Decorate wraps a service that is
        // already registered.
        if (scimSettings.Traced)
        {
            services.Decorate<IUsersService, TracedUsersService>();
            services.Decorate<IGroupsService, TracedGroupsService>();
        }

        services.AddKeyedTransient<IAuthorizationPolicy, ScimScopeAuthorizationPolicy>(ScimScopeAuthorizationPolicy.Key);

        return services;
    }
}
