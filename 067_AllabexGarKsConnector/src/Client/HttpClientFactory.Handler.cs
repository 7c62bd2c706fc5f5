using Allabex.Services.Common.SslPolicy;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.GarKs.Connector.Client
{
    public partial class HttpClientFactory
    {
        /// <summary>
        /// Primary handler of a typed client: connection pool sizes from the settings, the
        /// server certificate checked by the registered validator, and the platform proxy.
        /// </summary>
        private static HttpMessageHandler CreateHttpMessageHandler(IServiceProvider sp, IHttpClientSettings settings)
        {
            var handler = new SocketsHttpHandler
            {
                PooledConnectionLifetime = TimeSpan.FromSeconds(settings.PooledConnectionLifetime),
                PooledConnectionIdleTimeout = TimeSpan.FromSeconds(settings.PooledConnectionIdleTimeout),
                MaxConnectionsPerServer = settings.MaxConnectionsPerServer
            };

            var sslValidator = sp.GetService<IServerCertificateValidator>();
            if (sslValidator != null)
            {
                handler.SslOptions.RemoteCertificateValidationCallback = sslValidator.ServerCertificateValidationCallback;
            }

            ConfigureProxy(handler, sp);
            return handler;
        }
    }
}
