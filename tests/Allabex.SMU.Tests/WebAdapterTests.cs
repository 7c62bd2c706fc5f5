/*
 * Runs KSWebAdapter's GET and its form POST against an HttpListener on a free loopback port that
 * serves exactly three requests. /old is redirected to /new, any other GET answers with the
 * Accept-Language header it received, and a POST echoes its body and content type. The assertions
 * show that the GET follows the redirect and reports the new address, and that the POST sends its
 * form data URL-encoded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Allabex.SMU.DomainObjects.Web;
using Xunit;

namespace Allabex.SMU.Tests
{
    // The SMU web requests (KSWebAdapter) against a small HTTP server on 127.0.0.1.
    public class WebAdapterTests
    {
        [Fact]
        public void KSWebAdapter_FollowsARedirectAndPostsAForm()
        {
            // Port 0 gives a free port; stopping the TcpListener frees it for the HttpListener.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var prefix = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            using (var http = new HttpListener())
            {
                http.Prefixes.Add(prefix);
                http.Start();
                var server = Task.Run(() =>
                {
                    // The three requests are GET /old, the followed GET /new and the POST to
                    // /form; a fourth would never be answered.
                    for (var i = 0; i < 3; i++)
                    {
                        var context = http.GetContext();
                        if (context.Request.Url.AbsolutePath == "/old")
                        {
                            // The Location is the absolute /new address, which page.RedirectUri
                            // must equal.
                            context.Response.Redirect(prefix + "new");
                            context.Response.Close();
                            continue;
                        }
                        var body = context.Request.HttpMethod == "POST"
                            ? new StreamReader(context.Request.InputStream).ReadToEnd() + ";" + context.Request.ContentType
                            : "page:" + context.Request.Headers["Accept-Language"];
                        var bytes = Encoding.UTF8.GetBytes(body);
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                });

                var page = KSWebAdapter.DownloadString(new KSWebRequest { Address = new Uri(prefix + "old"), AcceptLanguage = "en" });
                var posted = KSWebAdapter.UploadStringPOST(new KSWebRequest { Address = new Uri(prefix + "form"), PostData = new Dictionary<string, string> { { "a b", "1&2" } } });

                Assert.True(page.Redirected);
                Assert.Equal(prefix + "new", page.RedirectUri);
                Assert.Equal("page:en", page.Response.String);
                Assert.False(posted.Redirected);
                // Key "a b" and value "1&2" become a%20b and 1%262, so neither the space nor the
                // ampersand splits the pair; the part after the semicolon is the content type the
                // server received.
                Assert.Equal("a%20b=1%262;application/x-www-form-urlencoded", posted.Response.String);
                Assert.True(server.Wait(30000));
            }
        }
    }
}
