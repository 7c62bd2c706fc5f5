using Allabex.Services.Common.SslPolicy;
using Allabex.WCF.Common;

namespace Allabex.Webservice.Client;

/// <summary>
/// How to reach a service, together with the check of its server certificate the client applies
/// over TLS.
/// </summary>
public class ServiceConnectionParams : ConnectionParams
{
    public ServiceConnectionParams(string url, IServerCertificateValidator certificateValidator) : base(url)
    {
        CertificateValidator = certificateValidator;
    }

    /// <summary>
    /// Check of the server certificate; null leaves the system's check.
    /// </summary>
    public IServerCertificateValidator CertificateValidator { get; }
}
