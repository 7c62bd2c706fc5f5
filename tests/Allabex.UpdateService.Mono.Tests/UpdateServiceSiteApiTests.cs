/*
 * Drives the JSON, administration and SOAP operations of the System.Web update service through the
 * in-process host of a SiteFixture shared by this class's tests. The constructor adds an
 * application image and a version history file before each test. Api and Soap post a request and
 * require status 200, and the JSON calls carry the basic credentials user:pw that the fixture's
 * web.config accepts. Because the fixture is shared, tests that lock a version or create an
 * application release or delete it before they end, so later tests see the same storage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using Xunit;

namespace Allabex.UpdateService.Mono.Tests
{
    /// <summary>
    /// The jobs of the System.Web update service (034) that the site tests leave out: the JSON API's
    /// application, version and file descriptions, the session, locking, administration and the SOAP operations.
    /// </summary>
    public class UpdateServiceSiteApiTests : IClassFixture<SiteFixture>
    {
        /// <summary>
        /// A header name followed by its value, in the pair form SiteFixture.Post takes. The base64
        /// text encodes "user:pw".
        /// </summary>
        private static readonly string[] User = { "Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("user:pw")) };
        private readonly SiteFixture site;

        public UpdateServiceSiteApiTests(SiteFixture site)
        {
            this.site = site;
            // xUnit makes a new instance for each test, so these writes run before every test and
            // overwrite the earlier copies.
            File.WriteAllBytes(Path.Combine(site.Dir, "App_Data", "UPDATES", "App", "App.png"), new byte[] { 1, 2, 3, 4 });
            File.WriteAllText(Path.Combine(site.Dir, "App_Data", "UPDATES", "App", "1.0.0.0", "history.txt"), "fixed");
        }

        private string Api(string action, string form)
        {
            // Each action is a path segment after updateservice.ashx, with a form-encoded body.
            var response = site.Post("/updateservice.ashx/" + action, form, User);
            Assert.Equal(200, response.Status);
            return response.Text;
        }

        private string Soap(string operation, string body)
        {
            // The operation element sits in the service's namespace. The SOAPAction header carries
            // that namespace, the contract and the operation, in quotes.
            string envelope = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><" + operation + " xmlns=\"http://allabex.ru\">" + body + "</" + operation + "></soap:Body></soap:Envelope>";
            var response = site.Host.Send("POST", "/updateservice.ashx", "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(envelope),
                new Dictionary<string, string> { { "SOAPAction", "\"http://allabex.ru/IUpdateService/" + operation + "\"" } });
            Assert.Equal(200, response.Status);
            return response.Text;
        }

        [Fact]
        public void Api_DescribesApplicationsVersionsAndFiles()
        {
            Assert.Contains("\"App\"", Api("GetApplications", ""));
            Assert.Contains("\"App\"", Api("GetAppInfo", "appName=App"));
            var image = site.Post("/updateservice.ashx/GetAppImage", "appName=App", User);
            // The body is the 4 bytes the constructor wrote to App.png.
            Assert.Equal(4, image.Body.Length);
            // Only one version folder exists, so the list is exactly that one name.
            Assert.Equal("[\"1.0.0.0\"]", Api("GetVersionNames", "appName=App"));
            Assert.Contains("1.0.0.0", Api("GetVersions", "appName=App"));
            Assert.Contains("1.0.0.0", Api("GetVersionInfo", "appName=App&version=1.0.0.0"));
            Assert.Contains("\"a.txt\"", Api("GetFileNames", "appName=App&version=1.0.0.0"));
            // The checksum text expected for the 11-byte a.txt. The SOAP and site tests expect the
            // same value.
            Assert.Contains("5eb63bbbe01eeed093cb22bb8f5acdc3", Api("GetFileInfo", "appName=App&version=1.0.0.0&fileName=a.txt&calcChecksum=true"));
            var package = site.Post("/updateservice.ashx/DownloadVersion", "appName=App&version=1.0.0.0", User);
            using (var zip = new ZipArchive(new MemoryStream(package.Body)))
                Assert.Equal("hello world", new StreamReader(zip.GetEntry("1.0.0.0/a.txt").Open()).ReadToEnd());
        }

        [Fact]
        public void Api_DescribesAVersionOverGet()
        {
            // The same action as a GET with query parameters, with the credentials sent as one
            // header.
            var response = site.Host.Send("GET", "/updateservice.ashx/GetVersionInfo?appName=App&version=1.0.0.0", null, null, new Dictionary<string, string> { { User[0], User[1] } });
            Assert.Equal(200, response.Status);
            Assert.Contains("1.0.0.0", response.Text);
        }

        [Fact]
        public void Api_ListsVersionNamesOverGet()
        {
            var response = site.Host.Send("GET", "/updateservice.ashx/GetVersionNames?appName=App", null, null, new Dictionary<string, string> { { User[0], User[1] } });
            Assert.Equal(200, response.Status);
            Assert.Equal("[\"1.0.0.0\"]", response.Text);
        }

        [Fact]
        public void Api_ServiceInfoAndFormsSession()
        {
            // A GET on the handler root, without credentials, returns the service info text, which
            // begins "Update service, version:".
            Assert.Contains("Сервис обновлений, версия:", site.Host.Send("GET", "/updateservice.ashx", null, null, null).Text);
            // Only the year of the local date must appear in the answer, which needs no
            // credentials.
            Assert.Contains(DateTime.Now.Year.ToString(), site.Post("/updateservice.ashx/GetServerDateTime", "").Text);
            // The version comes back as a JSON string, so it starts with a quote.
            Assert.StartsWith("\"", site.Post("/updateservice.ashx/GetServiceVersion", "").Text);

            // A wrong password gives 403 and no session cookie.
            Assert.Equal(403, site.Post("/updateservice.ashx/Login", "userName=user&password=bad").Status);
            // The part of Set-Cookie before the first ';' is the name=value pair to send back. For
            // example, "X=abc; path=/" gives "X=abc".
            string cookie = site.Post("/updateservice.ashx/Login", "userName=user&password=pw").Headers["Set-Cookie"].Split(';')[0];
            Assert.Equal(200, site.Post("/updateservice.ashx/GetAppNames", "", "Cookie", cookie).Status);
            // Logout answers with the same cookie name and an empty value, which clears the
            // session cookie.
            Assert.StartsWith(cookie.Split('=')[0] + "=;", site.Post("/updateservice.ashx/Logout", "", "Cookie", cookie).Headers["Set-Cookie"]);
        }

        [Fact]
        public void Api_UpdateBeginLocksTheVersionUntilUpdateEnd()
        {
            string file = Path.Combine(site.Dir, "App_Data", "UPDATES", "App", "1.0.0.0", "a.txt");
            // While the version is locked, opening a.txt for writing must fail with IOException.
            Api("UpdateBegin", "appName=App&version=1.0.0.0");
            Assert.Throws<IOException>(() => File.OpenWrite(file).Dispose());
            // UpdateEnd releases the lock, so the write open succeeds and the shared fixture's
            // file stays writable for later tests.
            Api("UpdateEnd", "appName=App&version=1.0.0.0");
            File.OpenWrite(file).Dispose();
        }

        [Fact]
        public void Admin_UploadsAndDeletesVersionsAndApplications()
        {
            // The admin login uses the fixture's admin credentials and answers with its own forms
            // cookie.
            string cookie = site.Post("/updateservice.ashx/Admin/Login", "userName=admin&password=secret").Headers["Set-Cookie"].Split(';')[0];
            // The page must contain the word "administration".
            Assert.Contains("администрирование", site.Host.Send("GET", "/updateservice.ashx/Admin/DefaultPage", null, null, new Dictionary<string, string> { { "Cookie", cookie } }).Text);
            // A version package holds its version's folder, as DownloadVersion gives it.
            var package = new MemoryStream();
            // leaveOpen true keeps the MemoryStream usable after disposing the archive writes its
            // central directory.
            using (var zip = new ZipArchive(package, ZipArchiveMode.Create, true))
            using (var writer = new StreamWriter(zip.CreateEntry("2.0.0.0/b.txt").Open()))
                writer.Write("packed");
            string pkg = Path.Combine(site.Dir, "App_Data", "UPDATES", "Pkg");
            // The application is created before a version is uploaded into it.
            site.Post("/updateservice.ashx/Admin/CreateApp", "appName=Pkg", "Cookie", cookie);
            // The package goes as a raw application/zip body, with the application and version in
            // the query string.
            var upload = site.Host.Send("POST", "/updateservice.ashx/Admin/UploadVersion?appName=Pkg&version=2.0.0.0", "application/zip", package.ToArray(), new Dictionary<string, string> { { "Cookie", cookie } });

            Assert.Equal(200, upload.Status);
            Assert.Equal("packed", File.ReadAllText(Path.Combine(pkg, "2.0.0.0", "b.txt")));
            site.Post("/updateservice.ashx/Admin/DeleteVersion", "appName=Pkg&version=2.0.0.0", "Cookie", cookie);
            Assert.False(Directory.Exists(Path.Combine(pkg, "2.0.0.0")));
            // Deleting the application removes its folder, so the shared storage is back to App
            // alone.
            site.Post("/updateservice.ashx/Admin/DeleteApp", "appName=Pkg", "Cookie", cookie);
            Assert.False(Directory.Exists(pkg));
            site.Post("/updateservice.ashx/Admin/Logout", "", "Cookie", cookie);
        }

        [Fact]
        public void Soap_ServesVersionsItemsHistoryAndFiles()
        {
            // System.Version as the data contract serializer writes it: its private fields in the
            // System namespace, in alphabetical order. This one is 1.0.0.0.
            const string v1 = "<version xmlns:v=\"http://schemas.datacontract.org/2004/07/System\"><v:_Build>0</v:_Build><v:_Major>1</v:_Major><v:_Minor>0</v:_Minor><v:_Revision>0</v:_Revision></version>";
            Assert.Contains("true", Soap("Connect", ""));
            Assert.Contains("UpdateService", Soap("ServiceInfo", ""));
            Assert.Contains(">1.0.0.0<", Soap("GetAvailableUpdateVersions", "<appName>App</appName>"));
            // Byte arrays come back as base64 text, so the expected contents are encoded the same
            // way.
            Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("fixed")), Soap("GetVersionHistory", "<appName>App</appName>" + v1 + "<search>false</search>"));
            Assert.Contains("5eb63bbbe01eeed093cb22bb8f5acdc3", Soap("GetUpdateItems", "<appName>App</appName>" + v1));
            Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("hello world")), Soap("GetUpdateFile", "<appName>App</appName>" + v1 + "<fileName>a.txt</fileName><zip>false</zip>"));
            // Bytes 6 to 10 inclusive of "hello world" are "world".
            Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("world")), Soap("GetFilePart", "<appName>App</appName>" + v1 + "<fileName>a.txt</fileName><beginByte>6</beginByte><endByte>10</endByte>"));
            Soap("UpdateDownloadingBegin", "<appName>App</appName>" + v1);
            Assert.Throws<IOException>(() => File.OpenWrite(Path.Combine(site.Dir, "App_Data", "UPDATES", "App", "1.0.0.0", "a.txt")).Dispose());
            // Ending the download releases the lock UpdateDownloadingBegin took, so later tests on
            // the shared fixture can write a.txt.
            Soap("UpdateDownloadingEnd", "<appName>App</appName>" + v1);
        }
    }
}
