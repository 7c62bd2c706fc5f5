/*
 * Adds this application's HTTP-based services to the service collection. Each external service
 * block runs only if its configuration section exists. A block binds the options, then registers a
 * typed client whose primary handler comes from the container, then registers the service that
 * uses that client. The two Gar clients also get a retry policy. LongService is always registered.
 */
using Allabex.WebNext.GZ.Service.GarKsService;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Polly;
using Polly.Extensions.Http;
using System;
using System.Net;
using System.Net.Http;
using Allabex.WebNext.GZ.Service.DocValidationService;
using Allabex.WebNext.GZ.Service.Long;
using Allabex.WebNext.GZ.Service.GarService;

namespace Allabex.WebNext.GZ.WebStartup
{
    public class ServiceProviderInitializerGz
    {
        private readonly IConfiguration m_configuration;
        private readonly IServiceCollection m_services;

        public ServiceProviderInitializerGz(IConfiguration configuration, IServiceCollection services)
        {
            m_configuration = configuration;
            m_services = services;
        }

        public virtual void ConfigureServices()
        {
            // The virtual entry point; subclasses that override it must call the base to keep the
            // client registrations.
            ConfigureHttpClients();
        }

        private void ConfigureHttpClients()
        {
            // Сервис ГАР
            var garKsServiceSettings = m_configuration.GetSection(GarKsServiceSettings.NAME);
            // If the section is missing, nothing is registered for GarKs, and resolving
            // GarKsService will fail.
            if (garKsServiceSettings.Exists())
            {
                // Binding the options here lets the GarKsHttpClientWrapper constructor read Url,
                // Token and Timeout through IOptions.
                m_services.Configure<GarKsServiceSettings>(garKsServiceSettings);

                m_services
                    .AddHttpClient<GarKsHttpClientWrapper>()
                    .ConfigurePrimaryHttpMessageHandler(serviceProvider => serviceProvider.GetRequiredService<HttpMessageHandler>())
                    .AddPolicyHandler((serviceProvider, _request) => HttpPolicyExtensions
                        .HandleTransientHttpError() // HttpRequestException, 5XX and 408
                        .OrResult(msg => msg.StatusCode == HttpStatusCode.TooManyRequests)
                        .WaitAndRetryAsync(
                            3,
                            retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)),
                            onRetry: (outcome, delay, retryAttempt, context) =>
                            {
                                // The logger is resolved only when a retry happens, from the
                                // provider the policy receives.
                                var logger = serviceProvider.GetRequiredService<Microsoft.Extensions.Logging.ILogger<GarKsHttpClientWrapper>>();

                                logger.LogWarning("Retry #{RetryAttempt} after {Delay} sec due to {Error}",
                                    retryAttempt,
                                    delay.TotalSeconds,
                                    outcome.Exception?.Message ?? outcome.Result?.StatusCode.ToString());
                            })
                    );

                // The singleton keeps the one wrapper it receives for the life of the application.
                m_services.AddSingleton<GarKsService>();
            }

            // Сервис ГАР
            var garServiceSettings = m_configuration.GetSection(GarServiceSettings.NAME);
            if (garServiceSettings.Exists())
            {
                // GarHttpClientWrapper reads Url, Token and Timeout from these bound options.
                m_services.Configure<GarServiceSettings>(garServiceSettings);

                m_services
                    .AddHttpClient<GarHttpClientWrapper>()
                    .ConfigurePrimaryHttpMessageHandler(serviceProvider => serviceProvider.GetRequiredService<HttpMessageHandler>())
                    .AddPolicyHandler((serviceProvider, _request) => HttpPolicyExtensions
                        .HandleTransientHttpError() // HttpRequestException, 5XX and 408
                        .OrResult(msg => msg.StatusCode == HttpStatusCode.TooManyRequests)
                        .WaitAndRetryAsync(
                            3,
                            retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)),
                            onRetry: (outcome, delay, retryAttempt, context) =>
                            {
                                // This logs under the GarHttpClientWrapper category, matching
                                // the client the retry belongs to.
                                var logger = serviceProvider.GetRequiredService<Microsoft.Extensions.Logging.ILogger<GarHttpClientWrapper>>();

                                logger.LogWarning("Retry #{RetryAttempt} after {Delay} sec due to {Error}",
                                    retryAttempt,
                                    delay.TotalSeconds,
                                    outcome.Exception?.Message ?? outcome.Result?.StatusCode.ToString());
                            })
                    );

                // As with GarKs, the singleton keeps a single wrapper instance.
                m_services.AddSingleton<GarService>();
            }

            // The section name is written out here, so it must match the configuration key
            // exactly.
            var docValidationServiceSettings = m_configuration.GetSection("DocValidationServiceSettings");
            if (docValidationServiceSettings.Exists())
            {
                m_services.Configure<DocValidationServiceSettings>(docValidationServiceSettings);

                // This client has no retry policy, so a transient failure reaches the caller at
                // once.
                m_services
                    .AddHttpClient<DocValidationHttpClientWrapper>()
                    .ConfigurePrimaryHttpMessageHandler(serviceProvider => serviceProvider.GetRequiredService<HttpMessageHandler>());

                // Scoped, so each request scope gets its own DocValidationService.
                m_services.AddScoped<DocValidationService>();
            }

            // This registration does not depend on any configuration section.
            m_services.AddSingleton<LongService>();
        }
    }
}
