/*
 * Signs and checks XML with each of three signer kinds, prepares SendRequest attachments (MIME
 * type, transport, detached PKCS#7 signature, hash) and compares the SMEV transform's normalised
 * output with a fixed string. One GOST test certificate is shared by all tests.
 */
using System.Xml;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.WS.Smev3;
using Allabex.SMEV.WS.Smev3.Crypto;
using Allabex.SMEV.WS.Smev3.Wrapper;

namespace Allabex.SMEV.Tests;

public class Smev3SignTests
{
    /// <summary>
    /// Static, so the certificate is created once and shared by every test of the class.
    /// </summary>
    private static readonly System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate = GostCrypto.GostAlgorithms.CreateCertificate("CN=ИС");

    private static XmlDocument Load(string xml)
    {
        // Whitespace is kept as loaded, since a signature covers the exact content.
        var document = new XmlDocument { PreserveWhitespace = true };
        document.LoadXml(xml);
        return document;
    }

    [Theory]
    [InlineData(Smev3SignerType.CryptoProNet)]
    [InlineData(Smev3SignerType.CryptoModule)]
    [InlineData(Smev3SignerType.WinCrypto)]
    public void Signature_ChecksAndFailsOnChangedContent(Smev3SignerType type)
    {
        var signer = Smev3SignerManager.GetSigner(type);
        var document = Load("<r xmlns=\"urn:t\"><d Id=\"SIGNED_BY_CONSUMER\"><v>1</v></d></r>");
        // The signature covers the element with Id SIGNED_BY_CONSUMER and is appended under the
        // root beside it.
        var signature = signer.ComputeSmev3Signature(document.DocumentElement, Certificate, Smev3SignID.SIGNED_BY_CONSUMER);
        document.DocumentElement.AppendChild(document.ImportNode(signature, true));

        // A true last argument makes a failed check throw; here the document is intact, so it
        // returns true.
        Assert.True(signer.CheckSignatures(document.OuterXml, false, true));
        var changed = document.OuterXml.Replace("<v>1</v>", "<v>2</v>");
        // Changing 1 to 2 inside the signed element breaks the digest: false mode returns false,
        // true mode throws SignatureCheckException.
        Assert.False(signer.CheckSignatures(changed, false, false));
        Assert.Throws<SignatureCheckException>(() => signer.CheckSignatures(changed, false, true));
    }

    [Fact]
    public void PrepareAttachments_SignsAndChoosesTransportBySize()
    {
        var request = new Smev3SendRequestRequest
        {
            Certificate = Certificate,
            Attachments = new List<Smev3SendAttachment>
            {
                new Smev3SendAttachment { Name = "a.ZIP", Data = new byte[] { 1, 2 } },
                new Smev3SendAttachment { Name = "b.xml", Data = new byte[5242880], TransportType = Smev3TransportType.MTOM }
            }
        };
        // The upper-case ".ZIP" extension still maps to application/zip, and the first attachment,
        // given no TransportType, ends with FSUpload.
        request.PrepareAttachments();

        var first = request.Attachments[0];
        Assert.Equal("application/zip", first.MimeType);
        Assert.Equal(Smev3TransportType.FSUpload, first.TransportType);
        // CheckSignatureSafe returns null when the signature matches the data and a non-null
        // result for other data.
        Assert.Null(Smev3Sign.CheckSignatureSafe(first.Data, first.SignaturePKCS7));
        Assert.Equal(Smev3Sign.ComputeHashB64(first.Data, Certificate), first.Hash);
        Assert.NotNull(Smev3Sign.CheckSignatureSafe(new byte[] { 9 }, first.SignaturePKCS7));
    }

    [Fact]
    public void SmevTransform_NormalisesPrefixesAttributesAndEmptyElements()
    {
        var transform = new XmlDsigSmevTransform();
        transform.LoadInput(Load("<?xml version=\"1.0\"?><a:r xmlns:a=\"urn:a\" xmlns:unused=\"urn:u\" z=\"1\" b:y=\"2\" xmlns:b=\"urn:b\">\n  <a:e/><c xmlns=\"urn:c\">t</c></a:r>"));
        var output = new StreamReader((Stream)transform.GetOutput()).ReadToEnd();
        // Trace: prefixes become ns1, ns2, ns3 in order of use, the unused declaration, XML
        // declaration and whitespace text are dropped, and <a:e/> is written as an empty start and
        // end pair.
        Assert.Equal("<ns1:r xmlns:ns1=\"urn:a\" xmlns:ns2=\"urn:b\" z=\"1\" ns2:y=\"2\"><ns1:e></ns1:e><ns3:c xmlns:ns3=\"urn:c\">t</ns3:c></ns1:r>", output);
    }
}
