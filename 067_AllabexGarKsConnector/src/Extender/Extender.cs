/*
 * Provides the two registration entry points, one per upstream, each handing AddHttpService its
 * service, typed client, settings and filter types plus a step that adds that upstream's token
 * header.
 */
using Allabex.GarKs.Connector.Client;
using Allabex.GarKs.Connector.Service.Gar;
using Allabex.GarKs.Connector.Service.GarKs;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using IdentityModel.Client;

namespace Allabex.GarKs.Connector.Extender
{
    public static class Extender
    {
        public static IServiceCollection AddHttpGarKsServiceClient(
            this IServiceCollection services, IConfiguration configuration)
        {
            // If the GarKsServiceSettings section is missing, only the filter is registered and
            // GarKs requests get 403.
            return HttpClientFactory.AddHttpService<GarKsService, GarKsHttpClient, GarKsServiceSettings, GarKsServiceAuthorizationFilter>(
                services, configuration, GarKsServiceSettings.NAME, (client, settings) =>
                {
                    // SetBearerToken from IdentityModel sets the Authorization header to "Bearer"
                    // followed by the token.
                    client.SetBearerToken(settings.Token);
                });
        }

        public static IServiceCollection AddHttpGarServiceClient(this IServiceCollection services,
            IConfiguration configuration)
        {
            // Gar sends its token in a custom master-token header rather than in Authorization.
            return HttpClientFactory.AddHttpService<GarService, GarHttpClient, GarServiceSettings, GarServiceAuthorizationFilter>(
                services, configuration, GarServiceSettings.NAME, (client, settings) =>
                {
                    // 041's and 049's builders both register this client: the token is sent once, not twice.
                    client.DefaultRequestHeaders.Remove("master-token");
                    client.DefaultRequestHeaders.Add("master-token", settings.Token);
                });
        }
    }
}
