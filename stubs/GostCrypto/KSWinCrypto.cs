// Stands in for the WinCrypto facade KSWinCrypto (GOST XML-DSig, PKCS#7 and hashes through CryptoAPI with a
// GOST CSP): the same functions over the stand-in GOST algorithms.
using System.Security.Cryptography.X509Certificates;
using System.Xml;

public static class KSWinCrypto
{
    public class CheckInfo : GostCrypto.GostXmlDsig.CheckInfo
    {
    }

    /// <param name="useSmevTransform">Apply the SMEV transform after exclusive C14N.</param>
    /// <param name="isLocalStore">The certificate is in the machine store; the stand-in takes the key from the certificate.</param>
    public static XmlElement ComputeSmev3Signature(XmlElement element, X509Certificate2 certificate, bool useSmevTransform, bool isLocalStore, string reference) =>
        GostCrypto.GostXmlDsig.ComputeSignature(element, certificate, useSmevTransform, reference);

    /// <param name="signatureId">Check only the signature with this Id; null: all.</param>
    /// <param name="extraStore">More certificates to build chains with.</param>
    public static List<CheckInfo> CheckSign(XmlDocument document, bool checkCertificates, string signatureId, X509Certificate2Collection extraStore) =>
        GostCrypto.GostXmlDsig.CheckSignatures(document, checkCertificates, signatureId, extraStore).Select(info => new CheckInfo
        {
            IsMathValid = info.IsMathValid,
            MathMessage = info.MathMessage,
            IsChainValid = info.IsChainValid,
            ChainMessage = info.ChainMessage,
            Certificate = info.Certificate
        }).ToList();

    public static byte[] SignPKCS7Detached(byte[] data, X509Certificate2 certificate, StoreLocation storeLocation) =>
        GostCrypto.GostXmlDsig.SignPKCS7Detached(data, certificate);

    public static string ComputeHashB64(byte[] data, X509Certificate2 certificate) =>
        GostCrypto.GostXmlDsig.ComputeHashB64(data, certificate);
}
