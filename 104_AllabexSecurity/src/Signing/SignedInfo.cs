using System.Text;

namespace Allabex.Security.Signing;

/// <summary>
/// The SignedInfo block of an XML-DSig style signature (namespace http://www.w3.org/2000/09/xmldsig#)
/// over one referenced document: what is signed when a document is signed "by its hash". It is
/// built from the reference of the document and the key algorithm of the signer's certificate,
/// which fixes the signature and digest methods; the digest of the document (<see cref="HashValueB64"/>)
/// is put in by the caller. <see cref="GetString"/> gives the block in exclusive canonical form,
/// the exact text the signer then signs.
/// </summary>
public class SignedInfo
{
    private const string XmlDsigNamespace = "http://www.w3.org/2000/09/xmldsig#";
    private const string ExcC14N = "http://www.w3.org/2001/10/xml-exc-c14n#";
    private const string EnvelopedSignature = "http://www.w3.org/2000/09/xmldsig#enveloped-signature";

    private sealed record Algorithm(int TypeForDb, string SignatureMethod, string DigestMethod);

    // Key algorithm OID -> kind kept in the database, signature and digest methods.
    private static readonly Dictionary<string, Algorithm> ByPublicKeyOid = new()
    {
        ["1.2.643.2.2.19"] = new Algorithm(1, "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102001-gostr3411", "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr3411"),
        ["1.2.643.7.1.1.1.1"] = new Algorithm(2, "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102012-gostr34112012-256", "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34112012-256"),
        ["1.2.643.7.1.1.1.2"] = new Algorithm(3, "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102012-gostr34112012-512", "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34112012-512"),
        ["1.2.840.113549.1.1.1"] = new Algorithm(4, "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256", "http://www.w3.org/2001/04/xmlenc#sha256"),
        ["1.2.840.10045.2.1"] = new Algorithm(5, "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha256", "http://www.w3.org/2001/04/xmlenc#sha256")
    };

    // Signature algorithm OID -> kind kept in the database.
    private static readonly Dictionary<string, int> TypeBySignatureOid = new()
    {
        ["1.2.643.2.2.3"] = 1,
        ["1.2.643.7.1.1.3.2"] = 2,
        ["1.2.643.7.1.1.3.3"] = 3,
        ["1.2.840.113549.1.1.11"] = 4,
        ["1.2.840.10045.4.3.2"] = 5
    };

    private readonly string m_reference;
    private readonly Algorithm m_algorithm;
    private readonly bool m_xmlSign;

    /// <param name="signedInfo">Reference (URI) of the signed document.</param>
    /// <param name="pubkeyAlgOid">OID of the key algorithm of the signer's certificate.</param>
    /// <param name="xmlSign">The signature is enveloped in the signed XML document itself, so the
    /// reference also drops the signature before digesting.</param>
    public SignedInfo(string signedInfo, string pubkeyAlgOid, bool xmlSign)
    {
        if (pubkeyAlgOid == null || !ByPublicKeyOid.TryGetValue(pubkeyAlgOid, out m_algorithm))
            throw new NotSupportedException($"Алгоритм ключа подписи {pubkeyAlgOid} не поддерживается.");
        m_reference = signedInfo ?? "";
        m_xmlSign = xmlSign;
    }

    /// <summary>
    /// Digest of the referenced document, Base64.
    /// </summary>
    public string HashValueB64 { get; set; }

    /// <summary>
    /// Kind of the block as kept in the database, by the signature algorithm.
    /// </summary>
    public int TypeForDb => m_algorithm.TypeForDb;

    /// <summary>
    /// Kind kept in the database for a signature algorithm OID of a certificate; 0 for an unknown one.
    /// </summary>
    public static int SignatureOidToTypeDb(string signatureAlgOid)
    {
        return signatureAlgOid != null && TypeBySignatureOid.TryGetValue(signatureAlgOid, out var type) ? type : 0;
    }

    /// <summary>
    /// The block in exclusive canonical XML (no XML declaration, namespace on the root, empty
    /// elements written with an end tag).
    /// </summary>
    public string GetString()
    {
        var text = new StringBuilder();
        text.Append("<ds:SignedInfo xmlns:ds=\"").Append(XmlDsigNamespace).Append("\">");
        text.Append("<ds:CanonicalizationMethod Algorithm=\"").Append(ExcC14N).Append("\"></ds:CanonicalizationMethod>");
        text.Append("<ds:SignatureMethod Algorithm=\"").Append(m_algorithm.SignatureMethod).Append("\"></ds:SignatureMethod>");
        text.Append("<ds:Reference URI=\"").Append(EscapeAttribute(m_reference)).Append("\">");
        text.Append("<ds:Transforms>");
        if (m_xmlSign)
            text.Append("<ds:Transform Algorithm=\"").Append(EnvelopedSignature).Append("\"></ds:Transform>");
        text.Append("<ds:Transform Algorithm=\"").Append(ExcC14N).Append("\"></ds:Transform>");
        text.Append("</ds:Transforms>");
        text.Append("<ds:DigestMethod Algorithm=\"").Append(m_algorithm.DigestMethod).Append("\"></ds:DigestMethod>");
        text.Append("<ds:DigestValue>").Append(EscapeText(HashValueB64 ?? "")).Append("</ds:DigestValue>");
        text.Append("</ds:Reference>");
        text.Append("</ds:SignedInfo>");
        return text.ToString();
    }

    // Canonical XML escapes &, < and " in attribute values, &, < and > in text.
    private static string EscapeAttribute(string value) => value.Replace("&", "&amp;").Replace("<", "&lt;").Replace("\"", "&quot;");

    private static string EscapeText(string value) => value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
}
