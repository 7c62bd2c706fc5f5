using Allabex.Services.Common.SslPolicy;
using Allabex.WCF.Common;

namespace Allabex.Webservice.Client;

/// <summary>
/// Helpers of the service clients.
/// </summary>
public static class ServiceUtils
{
    /// <summary>
    /// Connection parameters of the service at the url, its server certificate checked by the
    /// validator.
    /// </summary>
    public static ConnectionParams GetServiceConnectionParams(IServerCertificateValidator serverCertificateValidator, string url)
    {
        return new ServiceConnectionParams(url, serverCertificateValidator);
    }
}
