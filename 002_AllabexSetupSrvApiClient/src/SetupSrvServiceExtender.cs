/*
 * Registers a typed HTTP client for SrvUpdateApiClient from the UpdateDatabaseSettings section.
 * The client setup sets the base address and timeout and passes the URL to the certificate
 * validator. The primary handler uses that validator's callback and the proxy from ProxyProvider.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using Allabex.SetupSrv.ApiClient.Properties;
using Allabex.Services.Common.Proxy;
using Allabex.Services.Common.SslPolicy;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.SetupSrv.ApiClient;

public static class SetupSrvServiceExtender
{
	public static IServiceCollection AddSetupSrvApiClient(this IServiceCollection services, IConfiguration configuration)
	{
		var settingsSection = configuration.GetSection(UpdateDatabaseSettings.NAME);
		services.Configure<UpdateDatabaseSettings>(settingsSection);
		// Read once here, so the client setup uses this snapshot rather than the options
		// registered above.
		var config = settingsSection.Get<UpdateDatabaseSettings>();

		services.AddHttpClient<SrvUpdateApiClient>(
				(sp, client) =>
				{
					if (!string.IsNullOrEmpty(config.Url))
					{
						// Forces a single trailing slash, so a base of .../api// becomes .../api/
						// and relative endpoint paths are appended instead of replacing the last
						// segment.
						client.BaseAddress = new Uri(config.Url.TrimEnd('/') + "/");
					}

					// A zero or negative value keeps HttpClient's default timeout.
					if (config.Timeout > 0)
					{
						client.Timeout = TimeSpan.FromSeconds(config.Timeout);
					}

					var validator = sp.GetService<IServerCertificateValidator>();
					validator!.AddTrustServerCertificates(config.Url);
				})
			.ConfigurePrimaryHttpMessageHandler(sp =>
			{
				var validator = sp.GetService<IServerCertificateValidator>();
				var handler = new HttpClientHandler
				{
					ClientCertificateOptions = ClientCertificateOption.Manual,
					ServerCertificateCustomValidationCallback = validator!.ServerCertificateValidationCallback
				};

				var proxyProvider = sp.GetService<ProxyProvider>();

				var proxy = proxyProvider!.DefineProxy();

				if (proxy != null)
				{
					handler.UseProxy = true;
					handler.Proxy = proxy;
				}
				else
				{
					// With no proxy defined, proxying is turned off entirely, so any system
					// default proxy is bypassed too.
					handler.UseProxy = false;
				}

				return handler;
			});

		return services;
	}
}
