/*
 * Registers the identity-management services with dependency injection. AddIdmService wires in the
 * service, adapter and authentication provider. It registers four health checks as singletons,
 * adds three of them to the health-check pipeline by name, and then adds four hosted background
 * services. Two separate extension methods register HTTP clients: a named one with a plain
 * handler, and a typed ServiceIdClient whose base address is read from OpenID Connect options each
 * time a client is created.
 */
using Allabex.AuthenticationService.Client;
using Allabex.IDM.HealthCheck;
using Allabex.IDM.Services;
using Allabex.IDM.Services.HostedServices;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Net.Http;
using Microsoft.Extensions.Options;
using Allabex.IdentityModel.Configuration;
using Allabex.Services.Common.SslPolicy;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;

namespace Allabex.IDM
{
    public static class IdmServiceExtensions
    {
        /// <summary>
        /// Добавляет сервис Идентификации KS.ID
        /// </summary>
        public static IServiceCollection AddIdmService(this IServiceCollection services)
        {
            services.AddSingleton<IIdmService, IdmService>();

            // The adapter is transient, so each resolution gets a new instance. The service and
            // the provider are each one shared instance for the application's lifetime.
            services.AddTransient<Adapters.IIdmAdapter, Adapters.IdmAdapter>();
            services.AddSingleton<Services.IAuthenticationProvider, AuthenticationProvider>();

            // AddCheck<T> resolves T from the container when one is registered, so these singleton
            // registrations make each check a single shared instance rather than a new object per
            // run.
            services.AddSingleton<IdmServiceHealthCheck>();
            services.AddSingleton<IdmTempLinkCleanerHealthCheck>();
            services.AddSingleton<IdSyncHealthCheck>();
            // Not in the health-check pipeline: it stays Unhealthy until its first daily run, and for good
            // where IdmService:ExpiredPasswordReportTime is empty.
            services.AddSingleton<ExpiredPasswordTrackerHealthCheck>();

            services.AddHealthChecks()
                .AddCheck<IdmServiceHealthCheck>("IdmService")
                .AddCheck<IdmTempLinkCleanerHealthCheck>("IdmTempLinkCleaner")
                .AddCheck<IdSyncHealthCheck>("IdmIdSync");

            // The returned collection is ignored, which is fine because the call adds to this same
            // services instance.
            AddIdmHostedServices(services);
            return services;
        }

        /// <summary>
        /// Добавляет Hosted сервисы идентификации
        /// </summary>
        private static IServiceCollection AddIdmHostedServices(this IServiceCollection services)
        {
            services.AddHostedService<IdmHostedService>();
            services.AddHostedService<IdSyncHostedService>();
            services.AddHostedService<TempLinkCleanerHostedService>();
            services.AddHostedService<ExpiredPasswordTrackerHostedService>();

            return services;
        }

        public static void AddDefaultScimHttpClient(this IServiceCollection services)
        {
            services.AddHttpClient("scim_http_client").ConfigurePrimaryHttpMessageHandler(_ => new HttpClientHandler());
        }

        public static void AddDefaultKsIdHttpClient(this IServiceCollection services)
        {

            // This delegate runs on every ServiceIdClient creation, so a missing or empty
            // Authority throws when the client is first resolved, not at startup.
            services.AddHttpClient<ServiceIdClient>(
                    (sp, client) =>
                    {
                        var openIdOptions = sp.GetService<IOptions<OpenIdConnectOptions2>>();

                        if (openIdOptions == null || string.IsNullOrEmpty(openIdOptions.Value.Authority))
                        {
                            throw new InvalidOperationException("OpenIdConnect is not initialized.");
                        }

                        client.BaseAddress = new Uri(openIdOptions.Value.Authority);
                        // The same Authority is handed to the registered
                        // IServerCertificateValidator through AddTrustServerCertificates each time
                        // a client is built.
                        sp.GetService<IServerCertificateValidator>().AddTrustServerCertificates(openIdOptions.Value.Authority);
                    })
                .ConfigurePrimaryHttpMessageHandler(_ => new HttpClientHandler());
        }
    }

}
