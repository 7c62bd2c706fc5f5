/*
 * Registers the validation client and service only when their configuration section exists. Each
 * time the typed HttpClient is created, it throws if Url is empty and asks the server certificate
 * validator to accept that URL. It then sets the timeout, base address, bearer token and JSON
 * Accept header, and builds its handler with CreatePrimaryHttpMessageHandler.
 */
using System;
using IdentityModel.Client;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.GZ.Service.DocValidationService
{
	public partial class DocValidationStartup
		{
			public static void ConfigureServices(IServiceCollection services, IConfiguration configuration)
			{
				var section = configuration.GetSection(DocValidationServiceSettings.NAME);
				if (section.Exists())
				{
					services.Configure<DocValidationServiceSettings>(section);
					var settings = section.Get<DocValidationServiceSettings>();

					services.AddHttpClient<DocValidationHttpClient>((sp, client) =>
					{
						if (string.IsNullOrEmpty(settings.Url))
						{
							throw new InvalidOperationException("BaseAddress must be set");
						}

						sp.GetService<Allabex.Services.Common.SslPolicy.IServerCertificateValidator>().AddTrustServerCertificates(settings.Url);
						client.Timeout = TimeSpan.FromSeconds(settings.Timeout);
						// The trailing slash makes relative paths such as "Document/validate"
						// append to the base path rather than replace its last segment.
						client.BaseAddress = new Uri(settings.Url.TrimEnd('/') + "/");
						client.SetBearerToken(settings.Token);
						client.DefaultRequestHeaders.Add("Accept", "application/json");
					}).ConfigurePrimaryHttpMessageHandler(CreatePrimaryHttpMessageHandler);

					services.AddScoped<DocValidationService>();
				}
			}
		}
}
