// Stands in for the crypto module facade KSCryptoModule (GOST XML-DSig, PKCS#7 and hashes through the
// maker's crypto module): the same functions over the stand-in GOST algorithms.
using System.Security.Cryptography.X509Certificates;
using System.Xml;

public static class KSCryptoModule
{
    public class CheckInfo : GostCrypto.GostXmlDsig.CheckInfo
    {
    }

    /// <param name="useSmevTransform">Apply the SMEV transform after exclusive C14N.</param>
    /// <param name="isLocalStore">The certificate is in the machine store; the stand-in takes the key from the certificate.</param>
    public static XmlElement ComputeSmev3Signature(XmlElement element, X509Certificate2 certificate, bool useSmevTransform, bool isLocalStore, string reference) =>
        GostCrypto.GostXmlDsig.ComputeSignature(element, certificate, useSmevTransform, reference);

    public static List<CheckInfo> CheckSign(XmlDocument document, bool checkCertificates) =>
        GostCrypto.GostXmlDsig.CheckSignatures(document, checkCertificates).Select(ToCheckInfo).ToList();

    public static byte[] SignPKCS7Detached(byte[] data, X509Certificate2 certificate, StoreLocation storeLocation) =>
        GostCrypto.GostXmlDsig.SignPKCS7Detached(data, certificate);

    public static string ComputeHashB64(byte[] data, X509Certificate2 certificate) =>
        GostCrypto.GostXmlDsig.ComputeHashB64(data, certificate);

    private static CheckInfo ToCheckInfo(GostCrypto.GostXmlDsig.CheckInfo info) => new CheckInfo
    {
        IsMathValid = info.IsMathValid,
        MathMessage = info.MathMessage,
        IsChainValid = info.IsChainValid,
        ChainMessage = info.ChainMessage,
        Certificate = info.Certificate
    };
}
