/*
 * Checks SoapRequestHelper.Request end to end against a one-shot HttpListener on a free loopback
 * port. The listener records the SOAPAction header and the posted body, then replies with a small
 * XML envelope. Loggers.LogDirectory is pointed at a fresh temp directory before the call, and
 * afterwards the test looks there for the log, request and response files. The finally block
 * restores the previous directory and deletes the temp one, so the static setting is not left
 * changed for other tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Allabex.Core.Logging;
using Allabex.SMU.DomainObjects.WS;
using Xunit;

namespace Allabex.SMU.Tests
{
    // A SOAP request to a local endpoint: the envelope is posted with its SOAPAction, the answer
    // comes back, and the exchange is kept in a session log under the log directory.
    public class SoapRequestHelperTests
    {
        [Fact]
        public void RequestPostsTheEnvelopeAndLogsTheExchange()
        {
            // Port 0 lets the system choose a free port; the TcpListener is stopped so the
            // HttpListener can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var logs = Path.Combine(Path.GetTempPath(), "smu-soap-" + Guid.NewGuid().ToString("N"));
            var previous = Loggers.LogDirectory;
            using (var http = new HttpListener())
            {
                http.Prefixes.Add($"http://127.0.0.1:{port}/smev/");
                http.Start();
                // Both are written on the server task and read only after server.Wait, so the
                // asserts see the stored values.
                string action = null, body = null;
                var server = Task.Run(() =>
                {
                    var context = http.GetContext();
                    action = context.Request.Headers["SOAPAction"];
                    using (var reader = new StreamReader(context.Request.InputStream))
                        body = reader.ReadToEnd();
                    var answer = Encoding.UTF8.GetBytes("<Envelope><Body><Answer>ok</Answer></Body></Envelope>");
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                });
                try
                {
                    Loggers.LogDirectory = logs;

                    var response = SoapRequestHelper.Request($"http://127.0.0.1:{port}/smev/", null, "CreateRequest", "<Envelope><Body><Ask/></Body></Envelope>");
                    // Waiting before the asserts makes sure action and body were filled in; a hang
                    // ends after 30 seconds and the asserts then fail.
                    server.Wait(30000);

                    Assert.Contains("<Answer>ok</Answer>", response);
                    Assert.Equal("\"CreateRequest\"", action);
                    Assert.Equal("<Envelope><Body><Ask/></Body></Envelope>", body);
                    // All subdirectories are searched, because only the endings of the file names
                    // are checked, not where under the log directory the files are put.
                    var files = Directory.GetFiles(logs, "*", SearchOption.AllDirectories).Select(Path.GetFileName).ToList();
                    Assert.Contains(files, f => f.EndsWith("_Log.log"));
                    Assert.Contains(files, f => f.EndsWith("_Request.xml"));
                    Assert.Contains(files, f => f.EndsWith("_Response.xml"));
                }
                finally
                {
                    // Loggers.LogDirectory is shared static state, so it is put back even when an
                    // assertion fails.
                    Loggers.LogDirectory = previous;
                    if (Directory.Exists(logs))
                        Directory.Delete(logs, true);
                }
            }
        }
    }
}
