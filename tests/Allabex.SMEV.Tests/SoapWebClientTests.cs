/*
 * Runs SoapWebClient against a real HTTP server on the loopback interface. An HttpListener loop
 * answers GETs with a WSDL that points back at its own URL and answers POSTs with a fixed
 * envelope, recording the SOAPAction header and the request body as it goes. The test then checks
 * that the action and body went out and that the reply came back decoded.
 */
using System.Net;
using System.Text;
using Allabex.SMEV.Utils.Web;
using Allabex.SMEV.WS.SOAP.Client;

namespace Allabex.SMEV.Tests;

/// <summary>The WebClient SOAP client (<see cref="SoapWebClient"/>) against a small service on 127.0.0.1.</summary>
public class SoapWebClientTests
{
    [Fact]
    public async Task SoapWebClient_SendsTheOperationAndReadsTheReply()
    {
        // Binding to port 0 lets the OS pick a free port; the listener is stopped again before
        // HttpListener claims that same port.
        var free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/ws/";
        free.Stop();
        using var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        // Written by the server loop and read by the assertions only after the awaited request has
        // completed.
        string action = null, sent = null;
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContextAsync throws once the listener is disposed at the end of the test, and
                // that ends the loop.
                try { context = await listener.GetContextAsync(); } catch { return; }
                // The default reply is the WSDL, whose soap:address is the listener's own URL, so
                // the operation posts back to this server.
                string reply = $@"<definitions xmlns=""http://schemas.xmlsoap.org/wsdl/"" xmlns:soap=""http://schemas.xmlsoap.org/wsdl/soap/"" xmlns:tns=""urn:t"" targetNamespace=""urn:t"">
  <binding name=""B"" type=""tns:P""><operation name=""Echo""><soap:operation soapAction=""urn:Echo""/></operation></binding>
  <service name=""S""><port name=""E"" binding=""tns:B""><soap:address location=""{url}""/></port></service></definitions>";
                if (context.Request.HttpMethod == "POST")
                {
                    // Stores the header as sent, quotes included, for comparison with the WSDL's
                    // soapAction.
                    action = context.Request.Headers["SOAPAction"];
                    sent = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                    // The Cyrillic payload checks that the client decodes the UTF-8 reply
                    // correctly and not just ASCII.
                    reply = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><EchoResponse xmlns=\"urn:t\">Ответ</EchoResponse></s:Body></s:Envelope>";
                }
                var bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "text/xml; charset=utf-8";
                await context.Response.OutputStream.WriteAsync(bytes);
                // Closing the response finishes it; until then the client keeps waiting for the
                // end of the body.
                context.Response.Close();
            }
        });

        using var client = new SoapWebClient(new SoapWebClientDeps());
        await client.InitWebServiceAsync(new WebServiceUri(url + "?wsdl") { ProxySettings = SmevProxySettingsProvider.GetNoProxy() }, CancellationToken.None);
        var response = await client.RequestAsync(new SoapRequest
        {
            OperationName = "Echo",
            SoapEnvelopeString = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><Echo xmlns=\"urn:t\">42</Echo></s:Body></s:Envelope>"
        }, CancellationToken.None);

        Assert.Null(response.Exception);
        // The client sends the binding's soapAction urn:Echo wrapped in double quotes.
        Assert.Equal("\"urn:Echo\"", action);
        Assert.Contains("<Echo xmlns=\"urn:t\">42</Echo>", sent);
        Assert.Contains("Ответ", response.ResponseString);
    }
}
