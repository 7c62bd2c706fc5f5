using Allabex.Webservice.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Allabex.Core.Addins.Egrul
{
    /// <summary>
    /// Registers the legal-entity register (EGRUL) lookup: its loader provider, read from the
    /// section "Egrul", and the web service helper its controller takes.
    /// </summary>
    public static class EgrulServiceCollectionExtensions
    {
        public static IServiceCollection AddEgrul(this IServiceCollection services)
        {
            services.AddOptions<EgrulSettings>().BindConfiguration(EgrulSettings.NAME);
            services.TryAddSingleton<IEgrulDataLoaderProvider, EgrulDataLoaderProvider>();
            services.TryAddSingleton<Allabex.Webservice.Client.ServiceHelper>();
            return services;
        }
    }
}
