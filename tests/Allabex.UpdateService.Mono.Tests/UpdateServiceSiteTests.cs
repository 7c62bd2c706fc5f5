/*
 * Builds a deployed-looking System.Web update service site in a temp folder and tests its JSON,
 * SOAP, WSDL, monitor and administration answers. SiteFixture copies the assemblies and
 * SystemWebHost.exe into bin and adds one version file. It then writes either the tests' settings
 * or the shipped site files, picks a free port and builds a WebServer over the folder. Requests go
 * in process through Server.Host, or over HTTP to Server.Prefix for the shipped site. xUnit gives
 * each test class that asks for the fixture one shared instance, while the shipped-site test
 * builds and disposes its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using SystemWebHost;
using Xunit;

namespace Allabex.UpdateService.Mono.Tests
{
    /// <summary>
    /// A site folder of the System.Web update service (034) as it is deployed: Global.asax,
    /// web.config with the service's settings, handlers and forms authentication, and
    /// the storage App_Data/UPDATES with App/1.0.0.0/a.txt; served by the web server stand-in
    /// (stubs/SystemWebHost) over HTTP, and in process through its SiteHost.
    /// </summary>
    public sealed class SiteFixture : IDisposable
    {
        /// <summary>
        /// A GUID keeps each fixture's folder apart, so the shared and the shipped fixtures never
        /// share files.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "us034-" + Guid.NewGuid().ToString("N"));
        public readonly WebServer Server;

        /// <summary>
        /// The parameterless constructor is the one xUnit calls for the class fixture, giving the
        /// tests' own settings.
        /// </summary>
        public SiteFixture() : this(false)
        {
        }

        /// <summary>
        /// shipped: the site folder 034 ships (its web.config and Global.asax as they are), else the tests' settings.
        /// </summary>
        internal SiteFixture(bool shipped)
        {
            Directory.CreateDirectory(Path.Combine(Dir, "bin"));
            // The site's application domain loads assemblies from bin, so the DLLs and the host
            // executable are copied there.
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll").Concat(new[] { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemWebHost.exe") }))
                File.Copy(file, Path.Combine(Dir, "bin", Path.GetFileName(file)));
            Directory.CreateDirectory(Path.Combine(Dir, "App_Data", "UPDATES", "App", "1.0.0.0"));
            File.WriteAllText(Path.Combine(Dir, "App_Data", "UPDATES", "App", "1.0.0.0", "a.txt"), "hello world");
            if (shipped)
            {
                // Every file of site034 is copied to the site root, in place of the tests'
                // web.config and Global.asax. The storage with a.txt is created either way.
                foreach (var file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site034")))
                    File.Copy(file, Path.Combine(Dir, Path.GetFileName(file)));
            }
            else
            {
                File.WriteAllText(Path.Combine(Dir, "Global.asax"), "<%@ Application Inherits=\"Allabex.UpdateService.WebApplication\" Language=\"C#\" %>");
                // Mono's WebConfigurationManager ignores the file name of a mapped directory
                // (VirtualDirectoryMapping.ConfigFileBaseName) and reads its web.config, so under Mono the
                // settings that updateservice.config holds on Windows are read from web.config.
                File.WriteAllText(Path.Combine(Dir, "web.config"), @"<configuration><appSettings>
  <add key=""Storage.Location"" value=""" + Path.Combine(Dir, "App_Data", "UPDATES") + @""" />
  <add key=""Authorization.Basic"" value=""yes"" />
  <add key=""Authorization.Credentials"" value=""UserName=user;Password=pw"" />
  <add key=""Admin.Enabled"" value=""yes"" />
  <add key=""Admin.Credentials"" value=""UserName=admin;Password=secret"" />
  <add key=""Admin.LoginAttempts"" value=""3"" />
  <add key=""Admin.LockPeriod"" value=""60"" />
  <add key=""Wsdl.Enabled"" value=""yes"" />
</appSettings><system.web>
  <authentication mode=""Forms"" />
  <!-- ServiceRouter is the one entry point; MVC routes only name the actions. -->
  <httpModules><remove name=""UrlRoutingModule-4.0"" /></httpModules>
  <httpHandlers>
    <add verb=""*"" path=""updateservice.ashx"" type=""Allabex.UpdateService.ServiceRouter, Allabex.UpdateService"" />
    <add verb=""*"" path=""sm.ashx"" type=""Allabex.UpdateService.ServiceMonitorHandler, Allabex.UpdateService"" />
  </httpHandlers></system.web></configuration>");
            }
            // ASP.NET restarts an application whose web.config or Global.asax changes, so the files
            // settle before it starts.
            System.Threading.Thread.Sleep(2000);
            // Port 0 lets the system pick a free loopback port, released at once for the WebServer
            // to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The web server is built over the site folder at that host and port. Prefix and Host
            // both come from it.
            Server = new WebServer(Dir, "127.0.0.1", port);
        }

        public SiteHost Host
        {
            get { return Server.Host; }
        }

        public SiteHost.Response Post(string path, string form, params string[] headers)
        {
            var headerMap = new Dictionary<string, string>();
            // Headers come as name, value pairs, so their count must be even. For example,
            // "Cookie", cookie becomes one Cookie header, and a later pair with the same name
            // replaces an earlier one.
            for (int i = 0; i < headers.Length; i += 2)
                headerMap[headers[i]] = headers[i + 1];
            // Every Post is a UTF-8 form-encoded body, and an empty form gives an empty body.
            return Host.Send("POST", path, "application/x-www-form-urlencoded", Encoding.UTF8.GetBytes(form), headerMap);
        }

        public void Dispose()
        {
            // The server is disposed first, so the site's domain unloads before the folder is
            // removed.
            Server.Dispose();
            // The application's domain lets go of its folder (logs, temp files) as it unloads.
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    // The first nine IOExceptions are swallowed with a 500 ms pause each. The
                    // tenth is not caught and leaves Dispose with that exception.
                    Directory.Delete(Dir, true);
                    return;
                }
                catch (IOException) when (attempt < 10)
                {
                    System.Threading.Thread.Sleep(500);
                }
            }
        }
    }

    public class UpdateServiceSiteTests : IClassFixture<SiteFixture>
    {
        /// <summary>
        /// The same basic credentials user:pw the fixture's web.config accepts, in the pair form
        /// Post takes.
        /// </summary>
        private static readonly string[] User = { "Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("user:pw")) };
        private readonly SiteFixture site;

        public UpdateServiceSiteTests(SiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void Api_ListsApplicationsAndFiles()
        {
            Assert.Contains("\"App\"", site.Post("/updateservice.ashx/GetAppNames", "", User).Text);

            string files = site.Post("/updateservice.ashx/GetFiles", "appName=App&version=1.0.0.0&calcChecksum=true", User).Text;
            // The file list is JSON with these property names, and calcChecksum=true makes it
            // include the checksum.
            Assert.Contains("\"RelativeName\":\"a.txt\"", files);
            Assert.Contains("\"Checksum\":\"5eb63bbbe01eeed093cb22bb8f5acdc3\"", files);
        }

        /// <summary>
        /// The site folder 034 ships, served over HTTP by the web server stand-in as its README command starts it: the
        /// administrator's version packages are listed and served, and a deleted one is gone (its zip was kept and listed).
        /// </summary>
        [Fact]
        public void ShippedSite_TakesServesAndDeletesVersionsOverHttp()
        {
            // A fixture of its own over the shipped site files, disposed at the end of the test
            // along with the client.
            using (var shipped = new SiteFixture(true))
            using (var client = new HttpClient { BaseAddress = new Uri(shipped.Server.Prefix) })
            {
                // HttpClient's default handler keeps cookies, so the cookie from the later
                // successful login goes with the admin calls that follow.
                var wrong = client.PostAsync("updateservice.ashx/Admin/Login", Form("userName=admin&password=bad")).Result;
                Assert.Equal(HttpStatusCode.Forbidden, wrong.StatusCode);
                // The body must say "Attempts left: 2" after the one wrong attempt.
                Assert.Contains("Осталось попыток: 2", wrong.Content.ReadAsStringAsync().Result);
                // The shipped site accepts admin/admin as the administrator.
                Assert.Equal(HttpStatusCode.OK, client.PostAsync("updateservice.ashx/Admin/Login", Form("userName=admin&password=admin")).Result.StatusCode);
                foreach (var version in new[] { "2.0.0.0", "2.1.0.0" })
                {
                    var package = new MemoryStream();
                    // Each package holds one file under its version folder, with the version
                    // itself as its text.
                    using (var zip = new ZipArchive(package, ZipArchiveMode.Create, true))
                    using (var writer = new StreamWriter(zip.CreateEntry(version + "/b.txt").Open()))
                        writer.Write(version);
                    var content = new ByteArrayContent(package.ToArray());
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/zip");
                    Assert.Equal(HttpStatusCode.OK, client.PostAsync("updateservice.ashx/Admin/UploadVersion?appName=App&version=" + version, content).Result.StatusCode);
                }
                Assert.Equal(HttpStatusCode.OK, client.PostAsync("updateservice.ashx/Admin/DeleteVersion", Form("appName=App&version=2.0.0.0")).Result.StatusCode);

                // Client calls on the shipped site use update:update as basic credentials.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes("update:update")));
                // The names come as a JSON array in ascending order.
                Assert.Equal("[\"1.0.0.0\",\"2.1.0.0\"]", client.PostAsync("updateservice.ashx/GetVersionNames", Form("appName=App")).Result.Content.ReadAsStringAsync().Result);
                var served = client.PostAsync("updateservice.ashx/DownloadVersion", Form("appName=App&version=2.1.0.0")).Result.Content.ReadAsByteArrayAsync().Result;
                using (var zip = new ZipArchive(new MemoryStream(served)))
                    Assert.Equal("2.1.0.0", new StreamReader(zip.GetEntry("2.1.0.0/b.txt").Open()).ReadToEnd());
            }
        }

        private static HttpContent Form(string form)
        {
            // A UTF-8 form-encoded body for the HttpClient calls.
            return new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded");
        }

        [Fact]
        public void Api_WithoutCredentials_GetsBasicChallenge()
        {
            var response = site.Post("/updateservice.ashx/GetAppNames", "");

            // Without an Authorization header the service answers 401 with a basic challenge.
            Assert.Equal(401, response.Status);
            Assert.Equal("Basic realm=UserName:Password", response.Headers["WWW-Authenticate"]);
        }

        [Fact]
        public void Api_DownloadsZippedFileAndPart()
        {
            // zip=true returns the file gzip-compressed, so the body is read through GZipStream.
            var zipped = site.Post("/updateservice.ashx/DownloadFile", "appName=App&version=1.0.0.0&fileName=a.txt&zip=true", User);
            using (var gz = new GZipStream(new MemoryStream(zipped.Body), CompressionMode.Decompress))
                Assert.Equal("hello world", new StreamReader(gz).ReadToEnd());

            // Bytes 6 to 10 inclusive of "hello world" give "world".
            Assert.Equal("world", site.Post("/updateservice.ashx/DownloadFilePart", "appName=App&version=1.0.0.0&fileName=a.txt&beginByte=6&endByte=10", User).Text);
        }

        [Fact]
        public void Api_UnknownAction_IsNotFound()
        {
            // An action the router does not know answers 404, with the action's name in the text.
            var response = site.Post("/updateservice.ashx/NoSuchAction", "", User);

            Assert.Equal(404, response.Status);
            Assert.Contains("NoSuchAction", response.Text);
        }

        [Fact]
        public void Soap_ListsApplicationsAndDescribesService()
        {
            // A self-closing operation element, since GetApplicationNames takes no parameters.
            string envelope = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><GetApplicationNames xmlns=\"http://allabex.ru\" /></soap:Body></soap:Envelope>";
            var response = site.Host.Send("POST", "/updateservice.ashx", "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(envelope),
                new Dictionary<string, string> { { "SOAPAction", "\"http://allabex.ru/IUpdateService/GetApplicationNames\"" } });
            // The names come back as string elements, App among them.
            Assert.Contains(">App</string>", response.Text);

            // Wsdl.Enabled is yes in the fixture's web.config, and "?wsdl" asks the handler for
            // the service description.
            string wsdl = site.Host.Send("GET", "/updateservice.ashx?wsdl", null, null, null).Text;
            Assert.Contains("GetAvailableUpdateVersions", wsdl);
            Assert.Contains("http://schemas.xmlsoap.org/wsdl/", wsdl);
        }

        [Fact]
        public void Monitor_ReportsServiceState()
        {
            // The monitor handler answers without credentials.
            var response = site.Host.Send("GET", "/sm.ashx", null, null, null);

            Assert.Equal(200, response.Status);
            // The expected text means "The service is working normally."
            Assert.Contains("Сервис работает в штатном режиме.", response.Text);
        }

        [Fact]
        public void Admin_LogsInAndCreatesApplication()
        {
            // Admin.LoginAttempts is 3 and this shared fixture sees no other wrong admin login, so
            // one miss leaves 2 attempts.
            var wrong = site.Post("/updateservice.ashx/Admin/Login", "userName=admin&password=bad");
            Assert.Equal(403, wrong.Status);
            Assert.Contains("Осталось попыток: 2", wrong.Text);

            var login = site.Post("/updateservice.ashx/Admin/Login", "userName=admin&password=secret");
            // The name=value part of Set-Cookie is sent back as the Cookie header of the next
            // call.
            string cookie = login.Headers["Set-Cookie"].Split(';')[0];
            site.Post("/updateservice.ashx/Admin/CreateApp", "appName=NewApp", "Cookie", cookie);

            Assert.True(Directory.Exists(Path.Combine(site.Dir, "App_Data", "UPDATES", "NewApp")));
            // Without the cookie forms authentication sends the caller to its login page.
            Assert.Equal(302, site.Post("/updateservice.ashx/Admin/DeleteApp", "appName=NewApp").Status);
            // The redirected request must have left the folder in place.
            Assert.True(Directory.Exists(Path.Combine(site.Dir, "App_Data", "UPDATES", "NewApp")));
        }
    }
}
