/*
 * Exercises the SOAP client stack without a network. A stub HttpMessageHandler answers every GET
 * with the WSDL in Wsdl and fails the first POST, and Factory hands that same handler to each
 * HttpClient the client creates. The other tests feed the same WSDL to the description parser,
 * read a SOAP 1.2 envelope and pick a signing algorithm from a generated certificate.
 */
using System.Net;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Allabex.SMEV.Utils.Web;
using Allabex.SMEV.WS.Cryptography.Algorithms;
using Allabex.SMEV.WS.SOAP;
using Allabex.SMEV.WS.SOAP.Client;
using Allabex.SMEV.WS.WSDL;

namespace Allabex.SMEV.Tests;

/// <summary>The SOAP client, WSDL, envelope and signature algorithm helpers of 014.</summary>
public class SmevWsTests
{
    private const string Wsdl = @"<definitions xmlns=""http://schemas.xmlsoap.org/wsdl/"" xmlns:soap=""http://schemas.xmlsoap.org/wsdl/soap/"" xmlns:http=""http://schemas.xmlsoap.org/wsdl/http/"" xmlns:tns=""urn:t"" targetNamespace=""urn:t"">
  <binding name=""B"" type=""tns:P""><operation name=""Echo""><soap:operation soapAction=""urn:Echo""/></operation></binding>
  <service name=""S""><port name=""H"" binding=""tns:B""><http:address location=""http://127.0.0.1:1/get""/></port><port name=""E"" binding=""tns:B""><soap:address location=""http://127.0.0.1:1/ws""/></port></service></definitions>";

    /// <summary>Fails the first POST as a dropped connection would, then answers in Latin-1.</summary>
    private sealed class FlakyHandler : HttpMessageHandler
    {
        /// <summary>
        /// Counts POSTs across the whole test; the second POST is the first that succeeds, so a
        /// value of 2 means exactly one retry.
        /// </summary>
        public int Posts;

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
        {
            // InitWebServiceAsync loads the description with a GET, and any GET gets the WSDL
            // whatever its URL.
            if (request.Method == HttpMethod.Get)
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(Wsdl) });
            // The pre-increment makes the very first POST throw as a transient network error,
            // while later POSTs fall through to a reply.
            if (++Posts == 1)
                throw new HttpRequestException("connection reset");
            // In Latin-1 the é is a single byte that is not valid UTF-8, so the expected text
            // comes back only if the client decodes with the charset declared on the next line.
            var content = new ByteArrayContent(Encoding.Latin1.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><r>café</r></s:Body></s:Envelope>"));
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("text/xml") { CharSet = "iso-8859-1" };
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = content });
        }
    }

    private sealed class Factory(HttpMessageHandler handler) : IHttpClientFactory
    {
        /// <summary>
        /// disposeHandler is false, so disposing a client keeps the shared FlakyHandler, and its
        /// Posts count, usable by the assertions.
        /// </summary>
        public HttpClient CreateClient(string name) => new HttpClient(handler, false);
    }

    [Fact]
    public async Task HttpClient_RetriesAfterTransientFailure_AndReadsTheResponseCharset()
    {
        var handler = new FlakyHandler();
        using var client = new SoapHttpClient(new SoapHttpClientDeps(new Factory(handler)));
        // The ?wsdl URL is fetched through the stub's GET branch, and the no-proxy settings keep
        // the request off any system proxy.
        await client.InitWebServiceAsync(new WebServiceUri("http://127.0.0.1:1/ws?wsdl") { ProxySettings = SmevProxySettingsProvider.GetNoProxy() }, CancellationToken.None);

        var response = await client.RequestAsync(new SoapRequest { OperationName = "Echo", SoapEnvelopeString = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body/></s:Envelope>" }, CancellationToken.None);

        Assert.Null(response.Exception);
        // One failed POST plus one successful retry.
        Assert.Equal(2, handler.Posts);
        Assert.Contains("<r>café</r>", response.ResponseString);
    }

    [Fact]
    public void Wsdl_PortWithoutSoapAddress_IsSkipped()
    {
        // Assert.Single fails if the http:address port H produced a second operation entry.
        var operation = Assert.Single(new WebServiceDescription(Wsdl).GetOperationInfoList());
        Assert.Equal(("Echo", "http://127.0.0.1:1/ws"), (operation.OperationName, operation.ServiceLocation));
    }

    [Fact]
    public void Soap12Envelope_InTheFinalNamespace_IsRead()
    {
        // The envelope uses the SOAP 1.2 namespace, so version comes back as V_1_2 and the body
        // child is still found.
        var envelope = SoapHelper.GetSoapEnvelope("<e:Envelope xmlns:e=\"http://www.w3.org/2003/05/soap-envelope\"><e:Body><x xmlns=\"urn:t\"/></e:Body></e:Envelope>", out var version);

        Assert.Equal(SoapVersion.V_1_2, version);
        Assert.Equal("x", Assert.Single(envelope.Body.Any).LocalName);
    }

    [Fact]
    public void SignAlgorithm_FollowsTheKeyOfTheCertificate_NotItsIssuer()
    {
        using var issuerKey = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        // The subject key carries its own algorithm OID and raw bytes, separate from the issuer's
        // ECDsa key that signs the certificate.
        var key = new PublicKey(new Oid("1.2.643.7.1.1.1.2"), null, new AsnEncodedData(new byte[] { 4, 2, 1, 2 }));
        using var certificate = new CertificateRequest(new X500DistinguishedName("CN=ИС"), key, HashAlgorithmName.SHA256)
            .Create(new X500DistinguishedName("CN=УЦ"), X509SignatureGenerator.CreateForECDsa(issuerKey), DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1), new byte[] { 1 });

        // The expected algorithm has to come from the subject key's OID, because a choice taken
        // from the ECDsa issuer signature would not give this value.
        Assert.Equal(SignAlgID.GOST_R_3410_2012_512, CryptoAlgManager.GetSignAlgInfo(certificate).SignAlgID);
    }
}
