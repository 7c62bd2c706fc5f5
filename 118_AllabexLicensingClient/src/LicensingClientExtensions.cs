using Allabex.Core.Security;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.Licensing.Client;

/// <summary>
/// Registration of the licensing client.
/// </summary>
public static class LicensingClientExtensions
{
    /// <summary>
    /// Registers <see cref="HttpLicensingClient"/> for the server of the section "LicensingService"
    /// (else the one of <see cref="LicenceClient.ServerUrl"/>, which is pointed at it) and the licence
    /// check at the start of the host.
    /// </summary>
    public static IServiceCollection AddHttpLicensingClient(this IServiceCollection services, IConfiguration configuration)
    {
        var url = configuration.GetSection(LicensingClientSettings.NAME).Get<LicensingClientSettings>()?.Url;
        if (string.IsNullOrEmpty(url))
            url = LicenceClient.ServerUrl;

        // The platform's own licence client (the checks of a module's licence, e.g. BPMN's) asks the same server.
        LicenceClient.ServerUrl = url;
        services.AddHttpClient<ILicensingClient, HttpLicensingClient>(client => client.BaseAddress = new Uri(url));
        services.AddHostedService<LicensingStartupCheck>();
        return services;
    }
}
