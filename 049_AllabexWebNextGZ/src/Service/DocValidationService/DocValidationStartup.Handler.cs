using System;
using System.Net.Http;
using Allabex.Services.Common.SslPolicy;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.GZ.Service.DocValidationService
{
	public partial class DocValidationStartup
	{
		/// <summary>
		/// Primary handler of the validation service's client: its certificate is checked by the
		/// registered validator, which trusts the service's own server.
		/// </summary>
		private static HttpMessageHandler CreatePrimaryHttpMessageHandler(IServiceProvider sp)
		{
			var handler = new SocketsHttpHandler();
			var sslValidator = sp.GetService<IServerCertificateValidator>();
			if (sslValidator != null)
			{
				handler.SslOptions.RemoteCertificateValidationCallback = sslValidator.ServerCertificateValidationCallback;
			}
			return handler;
		}
	}
}
