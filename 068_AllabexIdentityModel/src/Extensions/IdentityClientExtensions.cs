/*
 * Registers the services an identity client needs. The configuration overload binds the OpenID
 * Connect section to both option types and passes the bound OpenIdConnectOptions2 on. That
 * overload sets up a named HTTP client aimed at the authority, a singleton discovery cache that
 * loads metadata through that client, and a transient IdentityClient. The parameterless overload
 * registers only fallbacks, including a discovery cache that throws when used.
 */
using Allabex.IdentityModel.Configuration;
using Allabex.Services.Common.SslPolicy;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using System;
using IdentityModel.Client;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Allabex.IdentityModel.Extensions {
    public static class IdentityClientExtensions {
        public static IServiceCollection AddIdentityClient(this IServiceCollection services, IConfigurationSection oidcSection) {
            services.Configure<Microsoft.AspNetCore.Authentication.OpenIdConnect.OpenIdConnectOptions>(oidcSection);
            services.Configure<OpenIdConnectOptions2>(oidcSection);
            // Get returns null for a missing or empty section, which the next overload rejects
            // with an ArgumentException.
            OpenIdConnectOptions2 oidcOptions = oidcSection.Get<OpenIdConnectOptions2>();
            return services.AddIdentityClient(oidcOptions);
        }
        public static IServiceCollection AddIdentityClient(this IServiceCollection services, OpenIdConnectOptions2 options) {
           if (options == null) {
                throw new ArgumentException("OpenIdConnect section is not initialized.");
            }
            if (string.IsNullOrEmpty(options.Authority)) {
                throw new ArgumentException("URL is not initialized.");
            }
            // Runs each time the named client is created, registering the authority's certificates
            // as trusted; without a registered validator this step is skipped.
            services.AddHttpClient("auth_client", (sp, client) => {
                client.BaseAddress = new Uri(options.Authority);
                sp.GetService<IServerCertificateValidator>()?.AddTrustServerCertificates(options.Authority);
            }).ConfigurePrimaryHttpMessageHandler(sp => {
                var serverCertificateValidator = sp.GetService<IServerCertificateValidator>();
                var client = new HttpClientHandler() {
                    ClientCertificateOptions = ClientCertificateOption.Manual,
                    ServerCertificateCustomValidationCallback =
                        serverCertificateValidator == null ? null : (message, certificate2, chain, sslPolicyErrors) => {
                            return serverCertificateValidator.ServerCertificateValidationCallback(message, certificate2, chain, sslPolicyErrors);
                        }
                };
                return client;
            });
          
            services.AddSingleton<IDiscoveryCache>(s =>
            {
                // The cache receives a function rather than a client, so a client is created from
                // the factory when the cache fetches.
                IHttpClientFactory httpClientFactory = s.GetRequiredService<IHttpClientFactory>();
                return new DiscoveryCache(options.Authority,
                    () => httpClientFactory.CreateClient("auth_client"),
                    new DiscoveryPolicy() {
                        ValidateIssuerName = options.ValidateIssuerName,
                        RequireHttps = options.RequireHttpsMetadata
                    }
                );
            });
            services.AddTransient<IIdentityClient, IdentityClient>();
            return services;
        }
        public static IServiceCollection AddIdentityClient(this IServiceCollection services) {
            // TryAdd keeps any registration made earlier, for example by the overloads above.
            services.TryAddSingleton<IDiscoveryCache, NoopDiscoveryCache>();
            services.TryAddTransient<IIdentityClient, IdentityClient>();
            return services;
        }
    }
}
