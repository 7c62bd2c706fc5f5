/*
 * Parses a 1.1 GetResponseResponse that carries a rejection and serialises a SOAP 1.1 envelope to
 * MTOM, both in memory without any network.
 */
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.WS.Serialization;
using Allabex.SMEV.WS.Smev3;
using Allabex.SMEV.WS.Smev3.Client;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Allabex.SMEV.WS.SOAP;
using Allabex.SMEV.XML.WS.SOAP.XML;

namespace Allabex.SMEV.Tests;

public class Smev3MessageTests
{
    /// <summary>
    /// The 1.1 types namespace, unlike the 1.2 one of the client tests; the same reader handles it.
    /// </summary>
    private const string TYPES = "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/1.1";

    [Fact]
    public void GetResponseResponse_ReadsRejection()
    {
        // The rejection sits under SenderProvidedResponseData as RequestRejected with a code and a
        // description.
        var response = new Smev3Response
        {
            ResponseString = $@"<s:Envelope xmlns:s=""http://schemas.xmlsoap.org/soap/envelope/""><s:Body><GetResponseResponse xmlns=""{TYPES}""><ResponseMessage><Response Id=""SIGNED_BY_SMEV"">
<OriginalMessageId>11111111-1111-1111-1111-111111111111</OriginalMessageId><SenderProvidedResponseData Id=""SIGNED_BY_PROVIDER""><MessageID>22222222-2222-2222-2222-222222222222</MessageID><To>to</To>
<RequestRejected><RejectionReasonCode>NO_DATA</RejectionReasonCode><RejectionReasonDescription>Нет данных</RejectionReasonDescription></RequestRejected></SenderProvidedResponseData></Response></ResponseMessage></GetResponseResponse></s:Body></s:Envelope>"
        };

        var read = Smev3ClientWrapper.GetResponseResponse(response);

        Assert.Equal(Smev3ResponseType.Reject, read.ResponseType);
        Assert.Equal(("NO_DATA", "Нет данных"), (read.RejectionCode, read.RejectionDescription));
        Assert.Equal(Guid.Parse("11111111-1111-1111-1111-111111111111"), read.OriginalMessageId);
        // The body holds no RequestStatus, so the status reader returns null.
        Assert.Null(Smev3ClientWrapper.GetStatusResponse(response));
    }

    [Fact]
    public void SerializeToMtom_MovesBase64ContentIntoAPart()
    {
        var document = new XmlDocument();
        // 2048 zero bytes encode to a long base64 text node worth moving out of the XML.
        document.LoadXml($"<Content xmlns=\"urn:t\">{Convert.ToBase64String(new byte[2048])}</Content>");
        // Turns the text children of the Content elements into MTOM content nodes, which the
        // serializer writes as separate parts.
        XmlMtomContent.ReplaceChildTextNodesToMtomContentNodes(document.GetElementsByTagName("Content", "urn:t"));
        var envelope = new Soap_v1_1.Envelope { Body = new Soap_v1_1.Body { Any = new List<XmlElement> { document.DocumentElement } } };

        var bytes = envelope.SerializeToMtom(new XmlSerializerNamespaces(), SoapVersion.V_1_1, Encoding.UTF8, false, out var contentType);

        Assert.StartsWith("multipart/related", contentType);
        // The base64 text is replaced by an xop:Include reference to its part.
        Assert.Contains("xop:Include", Encoding.UTF8.GetString(bytes));
    }
}
