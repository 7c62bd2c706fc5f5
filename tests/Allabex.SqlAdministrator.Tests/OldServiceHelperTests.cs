/*
 * Tests the older tool's SOAP client by hosting a one-request HttpListener on a free loopback port
 * and pointing the client's service URL at it. The constructor finds the port, registers the
 * prefix and stores the URL in the static settings, and logs go to a temporary directory that
 * Dispose deletes along with the listener. Each test calls Answer first, so a background task is
 * already waiting for the request. It then makes the synchronous client call and checks the
 * SOAPAction header and body that the task recorded.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web.Services.Protocols;
using Allabex.Core.Logging;
using Allabex.SQLAdmin.Connection;
using Xunit;
using OldSettings = Allabex.SQLAdmin.Configuration.SQLAdminSettings;

namespace Allabex.SqlAdministrator.Tests
{
    // The older tool's client of the remote DB web service, against a SOAP endpoint on 127.0.0.1.
    public class OldServiceHelperTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "sqladmin-old-" + Guid.NewGuid().ToString("N"));
        readonly HttpListener _listener = new HttpListener();
        string _request, _soapAction;

        public OldServiceHelperTests()
        {
            Directory.CreateDirectory(_dir);
            Loggers.LogDirectory = _dir;
            // Binding to port 0 lets the system pick a free port; the socket is then stopped so
            // the HttpListener can take that port for its prefix.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port + "/Service.asmx/";
            socket.Stop();
            _listener.Prefixes.Add(url);
            _listener.Start();
            // The client builds its endpoint from this setting, so the calls in these tests reach
            // the listener.
            OldSettings.App.AppService = url;
        }

        public void Dispose()
        {
            _listener.Close();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Serves one request. GetContext blocks on a pool thread until the client posts, and the
        /// client call returns once Close has sent the response.
        /// </summary>
        void Answer(int status, string body)
        {
            Task.Run(() =>
            {
                var context = _listener.GetContext();
                // Header and body are stored before the response is written, so they are already
                // set when the client call returns.
                _soapAction = context.Request.Headers["SOAPAction"];
                using (var reader = new StreamReader(context.Request.InputStream))
                    _request = reader.ReadToEnd();
                var bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + body + "</soap:Body></soap:Envelope>");
                // A 500 status with a soap:Fault body is how SOAP 1.1 reports a server fault, and
                // the test expects the client to raise it as a SoapException.
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            });
        }

        [Fact]
        public void ExecuteQuery_posts_the_query_and_reads_the_results()
        {
            Answer(200, "<ExecuteQueryResponse xmlns=\"http://tempuri.org/\"><ExecuteQueryResult><Error>true</Error><ErrorInfo>Msg 50000, Level 16\nнет</ErrorInfo><DbName>master</DbName></ExecuteQueryResult></ExecuteQueryResponse>");

            var results = ServiceHelperPA.ExecuteQuery("server=s", "master", "select 1");

            // The action is the quoted namespace followed by the method name, in the SOAP 1.1
            // form.
            Assert.Equal("\"http://tempuri.org/ExecuteQuery\"", _soapAction);
            Assert.Contains("<query>select 1</query>", _request);
            Assert.True(results.Error);
            Assert.Equal("Msg 50000, Level 16\nнет", results.ErrorInfo);
            Assert.Equal("master", results.DbName);
        }

        [Fact]
        public void A_soap_fault_is_logged_and_rethrown()
        {
            Answer(500, "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>Нет доступа</faultstring></soap:Fault>");

            var error = Assert.ThrowsAny<SoapException>(() => ServiceHelperPA.Authorize("server=s"));

            Assert.Contains("Нет доступа", error.Message);
            // The logged authorization error may be in any file under the log directory, so every
            // file is searched.
            Assert.Contains(Directory.GetFiles(_dir, "*", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains("Ошибка при авторизации"));
        }
    }
}
