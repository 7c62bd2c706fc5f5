/*
 * Bound from the GarServiceSettings section; unset keys keep these defaults, Timeout is in seconds
 * and Token goes out in the master-token header.
 */
using Allabex.GarKs.Connector.Client;

namespace Allabex.GarKs.Connector.Service.Gar
{
    public class GarServiceSettings : IHttpClientSettings
    {
        public const string NAME = "GarServiceSettings";
        public string Url { get; set; }
        public int PooledConnectionLifetime { get; set; } = 60;
        public int PooledConnectionIdleTimeout { get; set; } = 30;
        public string Token { get; set; }
        public int MaxConnectionsPerServer { get; set; } = 200;
        public int Timeout { get; set; } = 60;
    }
}
