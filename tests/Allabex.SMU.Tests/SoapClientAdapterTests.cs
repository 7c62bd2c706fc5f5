/*
 * Stands up an HttpListener on a free loopback port that answers a GET with a service description
 * and a POST with the request's path, SOAPAction header and body joined into one string. The
 * description names the Echo operation's action and puts the service at /svc under that port.
 * KSSoapClientAdapter is given the ?wsdl address and the request as its command arguments, so the
 * one echoed string shows both where the envelope went and with which action header.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Web;
using Allabex.SMU.WS.SOAP;
using Xunit;

namespace Allabex.SMU.Tests
{
    // One SOAP request through KSSoapClientAdapter to a small web service on 127.0.0.1: the service
    // description gives the operation's SOAP action and the address the envelope is posted to.
    public class SoapClientAdapterTests
    {
        [Fact]
        public void PostsTheEnvelopeWithTheOperationsActionToTheServiceAddress()
        {
            // Binding to port 0 lets the system pick a free port; the listener is stopped at once
            // so the HttpListener can take that port for its prefix.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var prefix = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            var wsdl = $@"<definitions xmlns='http://schemas.xmlsoap.org/wsdl/' xmlns:soap='http://schemas.xmlsoap.org/wsdl/soap/'>
  <binding name='B'><operation name='Echo'><soap:operation soapAction='urn:echo'/></operation></binding>
  <service name='S'><port name='P' binding='B'><soap:address location='{prefix}svc'/></port></service>
</definitions>";
            using (var http = new HttpListener())
            {
                http.Prefixes.Add(prefix);
                http.Start();
                var server = Task.Run(() =>
                {
                    // Two requests are served in order, the adapter's GET of the description and
                    // then its POST of the envelope, and the task ends after the second.
                    for (var i = 0; i < 2; i++)
                    {
                        var context = http.GetContext();
                        var body = context.Request.HttpMethod == "GET"
                            ? wsdl
                            : context.Request.Url.AbsolutePath + context.Request.Headers["SOAPAction"] + new StreamReader(context.Request.InputStream).ReadToEnd();
                        var bytes = Encoding.UTF8.GetBytes(body);
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                });
                var request = new SoapRequest { OperationName = "Echo", SoapEnvelope = "<e/>" };

                SoapResponse response = new KSSoapClientAdapter().Request(
                    new CommandArguments(new Allabex.DbClient.ConnectionSettings()) { Arguments = new object[] { prefix + "svc?wsdl", request } });

                Assert.Equal("/svc\"urn:echo\"<e/>", response.Response);
                // The server task ending within 30 seconds shows that both requests reached it.
                Assert.True(server.Wait(30000));
            }
        }
    }
}
