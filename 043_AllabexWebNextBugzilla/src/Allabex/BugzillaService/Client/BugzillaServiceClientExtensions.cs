using Allabex.Services.Common.SslPolicy;
using Allabex.WCF.UploadService.Client;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.BugzillaService.Client;

/// <summary>
/// Registration of the bug tracker service client.
/// </summary>
public static class BugzillaServiceClientExtensions
{
    /// <summary>
    /// Registers <see cref="HttpBugzillaServiceClient"/> for the service of the section
    /// "BugzillaService". Without its Url nothing is registered, so the tracker is off.
    /// </summary>
    public static IServiceCollection AddHttpBugzillaServiceClient(this IServiceCollection services, IConfiguration configuration)
    {
        var url = configuration.GetSection(BugzillaServiceSettings.NAME).Get<BugzillaServiceSettings>()?.Url;
        if (string.IsNullOrEmpty(url))
            return services;

        // Paths of the service are relative, so the base address ends with a slash.
        services.AddHttpClient<HttpBugzillaServiceClient>(client => client.BaseAddress = new Uri(url.EndsWith('/') ? url : url + "/"))
            // A server certificate the host's validator refuses fails the call with SslPolicyException,
            // which BugSettings/CheckAccess tells the user.
            .ConfigurePrimaryHttpMessageHandler(sp => new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) =>
                    sp.GetRequiredService<IServerCertificateValidator>().ServerCertificateValidationCallback(message, certificate, chain, errors)
                        ? true : throw new SslPolicyException(url, errors.ToString())
            });
        return services;
    }
}
