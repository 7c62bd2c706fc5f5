namespace Allabex.Webservice.Client
{
    /// <summary>
    /// The server certificates the application's calls of outside services trust besides those the system trusts: kept by
    /// one <see cref="PlatformServerCertificateValidator"/>, whose callback the calls check the certificates with.
    /// </summary>
    public static class ServerCertificateValidationHelper
    {
        /// <summary>The validator that keeps the trusted servers.</summary>
        public static PlatformServerCertificateValidator Validator { get; } = new PlatformServerCertificateValidator();

        /// <summary>
        /// Trusts the certificate of the server of <paramref name="url"/>, its host name checked when
        /// <paramref name="checkRemoteCertificateHost"/>, its chain when <paramref name="checkRemoteCertificateAuthenticity"/>.
        /// </summary>
        public static void AddTrustServerCertificates(string url, bool checkRemoteCertificateHost, bool checkRemoteCertificateAuthenticity)
        {
            Validator.AddTrustServerCertificate(url, checkRemoteCertificateHost, checkRemoteCertificateAuthenticity);
        }
    }
}
