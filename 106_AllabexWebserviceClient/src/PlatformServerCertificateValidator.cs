using Allabex.Services.Common.SslPolicy;

namespace Allabex.Webservice.Client
{
    /// <summary>
    /// Server certificate check of the platform's clients: the trusted servers' list of
    /// <see cref="ServerCertificateValidator"/>.
    /// </summary>
    public class PlatformServerCertificateValidator : ServerCertificateValidator
    {
    }
}
