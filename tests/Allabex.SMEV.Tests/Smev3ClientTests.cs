/*
 * Runs an HttpListener on a loopback port as a small SMEV 3 exchange and drives the real client
 * through it. A GET is answered with a WSDL whose target namespace is the 1.2 exchange namespace,
 * or "urn:other" when the query contains "other". A POST is logged in m_received, checked for
 * exactly one valid XML signature, and answered with the queued GetRequest message, an
 * AckResponse, or a SOAP fault when unsigned. Each test instance owns its listener, port and log,
 * and Dispose closes the listener, which ends the serving loop.
 */
using System.Net;
using System.Text;
using System.Xml;
using Allabex.SMEV.Utils.Web;
using Allabex.SMEV.WS.Smev3;
using Allabex.SMEV.WS.Smev3.Client;
using Allabex.SMEV.WS.Smev3.Crypto;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Allabex.SMEV.WS.SOAP;
using Allabex.SMEV.WS.SOAP.Client;

namespace Allabex.SMEV.Tests;

/// <summary>
/// The SMEV 3 client against a small exchange on 127.0.0.1: it serves a WSDL of version 1.2, checks
/// the signature of each request and answers GetRequest with the message queued for it.
/// </summary>
public class Smev3ClientTests : IDisposable
{
    /// <summary>
    /// Namespace of the 1.2 message types, used both to spot a GetRequestRequest and to build the
    /// replies.
    /// </summary>
    private const string TYPES = "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/1.2";
    private const string BASIC = "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/basic/1.2";

    private readonly HttpListener m_listener = new HttpListener();
    private readonly string m_url;
    /// <summary>
    /// Each entry is the SOAPAction header, a space and the raw request body; it is written under a
    /// lock because ServeAsync runs on a pool thread.
    /// </summary>
    private readonly List<string> m_received = new List<string>();
    private readonly X509Certificate2Holder m_certificate = new X509Certificate2Holder();

    /// <summary>
    /// Creates the consumer's GOST test certificate once per test instance through the field
    /// initializer.
    /// </summary>
    private sealed class X509Certificate2Holder
    {
        public readonly System.Security.Cryptography.X509Certificates.X509Certificate2 Value = GostCrypto.GostAlgorithms.CreateCertificate("CN=ИС потребителя");
    }

    /// <summary>
    /// Ignores the client name and returns a new HttpClient on each call.
    /// </summary>
    private sealed class HttpClientFactory : IHttpClientFactory
    {
        public HttpClient CreateClient(string name) => new HttpClient();
    }

    public Smev3ClientTests()
    {
        var free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0); // a free port, not a random one that may be taken
        free.Start();
        var port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        // HttpListener prefixes must end with a slash, so the URL keeps one and the "?wsdl" suffix
        // is appended after it.
        m_url = $"http://127.0.0.1:{port}/smev/";
        m_listener.Prefixes.Add(m_url);
        m_listener.Start();
        // The loop is left running in the background; it stops once Dispose closes the listener.
        _ = Task.Run(ServeAsync);
    }

    public void Dispose() => m_listener.Close();

    /// <summary>
    /// The client reads the exchange version from targetNamespace, and soap:address points back at
    /// m_url, so operation POSTs reach the same listener.
    /// </summary>
    private string Wsdl(string ns) => $@"<definitions xmlns=""http://schemas.xmlsoap.org/wsdl/"" xmlns:soap=""http://schemas.xmlsoap.org/wsdl/soap/"" xmlns:tns=""urn://x-artefacts-smev-gov-ru/services/message-exchange/1.2"" targetNamespace=""{ns}"">
  <binding name=""SMEVMessageExchangeSoap11Binding"" type=""tns:SMEVMessageExchangePortType"">
    <operation name=""GetRequest""><soap:operation soapAction=""urn:GetRequest""/></operation>
    <operation name=""Ack""><soap:operation soapAction=""urn:Ack""/></operation>
  </binding>
  <service name=""SMEVMessageExchangeService"">
    <port name=""SMEVMessageExchangeEndpoint"" binding=""tns:SMEVMessageExchangeSoap11Binding""><soap:address location=""{m_url}""/></port>
  </service>
</definitions>";

    private async Task ServeAsync()
    {
        while (m_listener.IsListening)
        {
            HttpListenerContext context;
            // Closing the listener makes the pending GetContextAsync throw, and the loop returns
            // here.
            try { context = await m_listener.GetContextAsync(); } catch { return; }
            string reply;
            if (context.Request.HttpMethod == "GET")
                reply = Wsdl(context.Request.Url.Query.Contains("other") ? "urn:other" : "urn://x-artefacts-smev-gov-ru/services/message-exchange/1.2");
            else
            {
                var request = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                // The action is recorded before any check, so a test can assert the quoted
                // SOAPAction such as "\"urn:GetRequest\"".
                lock (m_received) m_received.Add(context.Request.Headers["SOAPAction"] + " " + request);
                var document = new XmlDocument { PreserveWhitespace = true };
                document.LoadXml(request);
                // Passing false, false makes a bad signature yield false rather than throw, so an
                // invalid request gets a fault reply instead of ending the loop.
                var signed = document.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#").Count == 1
                             && Smev3SignerManager.Signer.CheckSignatures(document, false, false);
                // A signed GetRequestRequest gets a fixed message with ID, content 42,
                // TestMessage, ReplyTo and one attachment whose base64 "AQID" is bytes 1, 2, 3;
                // other signed requests get AckResponse; unsigned ones get a soap:Client fault.
                var body = signed && document.GetElementsByTagName("GetRequestRequest", TYPES).Count == 1
                    ? $@"<ns1:GetRequestResponse xmlns:ns1=""{TYPES}"" xmlns:ns2=""{BASIC}""><ns1:RequestMessage><ns1:Request Id=""SIGNED_BY_SMEV"">
<ns1:SenderProvidedRequestData Id=""SIGNED_BY_CONSUMER""><ns1:MessageID>6a7a3d0e-3c2e-11ee-8c99-0242ac120002</ns1:MessageID><ns2:MessagePrimaryContent><q:Query xmlns:q=""urn:test"">42</q:Query></ns2:MessagePrimaryContent><ns1:TestMessage/></ns1:SenderProvidedRequestData>
<ns1:ReplyTo>reply-to</ns1:ReplyTo></ns1:Request><ns2:AttachmentContentList><ns2:AttachmentContent><ns2:Id>a1</ns2:Id><ns2:Content>AQID</ns2:Content></ns2:AttachmentContent></ns2:AttachmentContentList></ns1:RequestMessage></ns1:GetRequestResponse>"
                    : signed ? $@"<ns1:AckResponse xmlns:ns1=""{TYPES}""/>"
                    : "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>Signature</faultstring></soap:Fault>";
                // Every POST reply is wrapped in a SOAP 1.1 envelope, and the content type written
                // below declares the UTF-8 used for the bytes.
                reply = $@"<soap:Envelope xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/""><soap:Body>{body}</soap:Body></soap:Envelope>";
            }
            var bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "text/xml; charset=utf-8";
            await context.Response.OutputStream.WriteAsync(bytes);
            context.Response.Close();
        }
    }

    /// <summary>
    /// Builds a new client chain for each call, so the tests share no client state.
    /// </summary>
    private Smev3Helper CreateHelper() => new Smev3Helper(new Smev3Client(new Smev3ClientDeps(new HttpClientFactory())));

    [Fact]
    public async Task GetRequest_SignsSendsAndReadsTheQueuedRequest()
    {
        // The callback adds one Smev3RequestInfo per exchange operation, so a single GetRequest
        // call must leave exactly one entry.
        var infos = new List<Smev3RequestInfo>();
        var response = await CreateHelper().Smev3RequestAsync(m_url + "?wsdl", SmevProxySettingsProvider.GetNoProxy(), true, infos.Add,
            client => client.GetRequestAsync(new Smev3GetRequestRequest(m_certificate.Value, DateTime.Now), CancellationToken.None), CancellationToken.None);

        // The version comes from the WSDL namespace the listener served.
        Assert.Equal(Smev3Version.V_1_2, response.Smev3Version);
        Assert.Equal("GetRequest", Assert.Single(infos).OperationName);
        Assert.StartsWith("\"urn:GetRequest\"", Assert.Single(m_received));
        var request = Smev3ClientWrapper.GetRequestResponse(response);
        Assert.Equal(Guid.Parse("6a7a3d0e-3c2e-11ee-8c99-0242ac120002"), request.MessageId);
        Assert.Equal("42", request.MessagePrimaryContent.InnerText);
        Assert.True(request.IsTestMessage);
        Assert.Equal("reply-to", request.ReplyTo);
        // The canned attachment's base64 content decodes to these three bytes.
        Assert.Equal(new byte[] { 1, 2, 3 }, Assert.Single(request.Attachments).Data);
    }

    [Fact]
    public async Task UnsignedAck_IsRefusedWithSoapFault()
    {
        // SigningDisabled sends the Ack without a Signature element, so the listener replies with
        // a fault; a null info callback is accepted.
        var response = await CreateHelper().Smev3RequestAsync(m_url + "?wsdl", SmevProxySettingsProvider.GetNoProxy(), true, null,
            client => client.AckAsync(new Smev3AckRequest(m_certificate.Value, Guid.NewGuid(), true) { SigningDisabled = true }, CancellationToken.None), CancellationToken.None);

        Assert.True(Smev3Helper.HasSoapFaults(response));
        // A fault response carries no request message, so reading it gives null.
        Assert.Null(Smev3ClientWrapper.GetRequestResponse(response));
    }

    [Fact]
    public async Task UnknownWsdlNamespace_IsNotSupported()
    {
        var client = new Smev3Client(new Smev3ClientDeps(new HttpClientFactory()));
        // "&other" makes the listener serve the "urn:other" namespace, which the client rejects.
        var uri = new WebServiceUri(m_url + "?wsdl&other") { ProxySettings = SmevProxySettingsProvider.GetNoProxy() };
        await Assert.ThrowsAsync<NotSupportedException>(() => client.InitWebServiceAsync(uri, CancellationToken.None));
    }
}
