using System.Security.Cryptography.X509Certificates;

namespace Allabex.SMEV.Utils.Exceptions;

/// <summary>
/// Certificates that failed the check; the constructor with certificates keeps them.
/// </summary>
[Serializable]
public class CertificatesVerifyException : Exception
{
    public CertificatesVerifyException()
        : base("Сертификаты не прошли проверку.")
    {
    }

    public CertificatesVerifyException(IEnumerable<X509Certificate2> certificates)
        : this()
    {
        Certificates.AddRange(certificates);
    }

    public CertificatesVerifyException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Сертификаты, не прошедшие проверку.
    /// </summary>
    public List<X509Certificate2> Certificates { get; } = new List<X509Certificate2>();
}
