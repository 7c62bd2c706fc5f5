/*
 * Registers one upstream HTTP integration from a configuration section: an authorization filter,
 * bound options, a typed HttpClient with base address, timeout and headers, and a scoped service
 * over it. The filter is registered even when the section is absent, while the client and service
 * are not, so a missing section leaves the service unresolvable rather than stopping startup.
 * ConfigureProxy maps an optional ProxyProvider onto a sockets handler.
 */
using Allabex.GarKs.Connector.Client;
using Allabex.Services.Common.Proxy;
using Allabex.Services.Common.SslPolicy;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.Net;

namespace Allabex.GarKs.Connector.Client
{
    public partial class HttpClientFactory
    {
        public static IServiceCollection AddHttpService<TService, TClient, TSettings, TFilter>(
            IServiceCollection services, IConfiguration configuration, string sectionName, Action<HttpClient, TSettings> configureClient)
            where TService : class
            where TClient : class
            where TSettings : class, IHttpClientSettings, new()
            where TFilter : class
        {
            services.AddScoped<TFilter>();
            var section = configuration.GetSection(sectionName);
            if (!section.Exists())
            {
                return services;
            }

            services.Configure<TSettings>(section);
            // Settings are read once here and captured by the lambdas below; the Url check inside
            // runs only when a client is created, not at registration.
            var settings = section.Get<TSettings>();

            services.AddHttpClient<TClient>(
                (sp, client) =>
                {
                    if (string.IsNullOrEmpty(settings.Url))
                    {
                        throw new InvalidOperationException("BaseAddress must be set");
                    }

                    var sslValidator = sp.GetService<IServerCertificateValidator>();
                    sslValidator.AddTrustServerCertificates(settings.Url);


                    client.Timeout = TimeSpan.FromSeconds(settings.Timeout);
                    client.BaseAddress = new Uri(settings.Url.TrimEnd('/') + "/");
                    client.DefaultRequestHeaders.Add("Accept", "application/json");
                    configureClient(client, settings);
                })
                .ConfigurePrimaryHttpMessageHandler(sp => CreateHttpMessageHandler(sp, settings));

            services.AddScoped<TService>();
            return services;
        }

        private static void ConfigureProxy(SocketsHttpHandler handler, IServiceProvider sp)
        {
            var proxyProvider = sp.GetService<ProxyProvider>(); 
            IWebProxy proxy = proxyProvider?.DefineProxy();

            // With no ProxyProvider, or no proxy from it, UseProxy is off and requests go direct.
            handler.UseProxy = proxy != null;
            handler.Proxy = proxy;  
        }
    }
}
