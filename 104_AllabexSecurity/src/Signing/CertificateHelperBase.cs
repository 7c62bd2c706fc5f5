using System.Security.Cryptography.X509Certificates;

namespace Allabex.Security.Signing;

/// <summary>
/// What is shown of certificates.
/// </summary>
public class CertificateHelperBase
{
    /// <summary>
    /// The short name of the issuer: the CN of its distinguished name; the name itself when it has no CN.
    /// </summary>
    public static string GetShortIssuer(string issuer)
    {
        if (string.IsNullOrEmpty(issuer))
            return issuer;
        var cn = new X500DistinguishedName(issuer).EnumerateRelativeDistinguishedNames()
            .FirstOrDefault(name => name.GetSingleElementType().Value == "2.5.4.3")?.GetSingleElementValue();
        return string.IsNullOrEmpty(cn) ? issuer : cn;
    }
}
