/*
 * Settings AddHttpService reads; Url becomes the base address and Timeout is in seconds.
 */
namespace Allabex.GarKs.Connector.Client
{
    public interface IHttpClientSettings
    {
        string Url { get; }
        int Timeout { get; }
        int PooledConnectionLifetime { get; }
        int PooledConnectionIdleTimeout { get; }
        int MaxConnectionsPerServer { get; }
    }
}
