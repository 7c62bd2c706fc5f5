/*
 * Exercises the hosted update service over HTTP and through the objects in its container, with one
 * UpdateServiceHost shared by the whole class. Requests mostly go through a freshly logged-in
 * client. Json checks for status 200 before parsing, so a failing call reports its status. Because
 * the store, the locks, the admin state and the cache are shared, tests that change them either
 * undo the change (locking, the Pkg app) or use keys of their own.
 */
using Xunit;
using System.IO.Compression;
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using Allabex.UpdateService.Caching;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.UpdateService.Tests;

public class UpdateServiceTests : IClassFixture<UpdateServiceHost>
{
    private readonly UpdateServiceHost host;

    public UpdateServiceTests(UpdateServiceHost host) => this.host = host;

    private static JsonElement Json(HttpResponseMessage response)
    {
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return JsonDocument.Parse(response.Content.ReadAsStringAsync().Result).RootElement;
    }

    /// <summary>
    /// Each call logs in with a new client, so one Get costs two requests.
    /// </summary>
    private JsonElement Get(string url) => Json(host.Client().GetAsync(url).Result);

    [Fact]
    public void Applications_AreListedWithVersionsAndImage()
    {
        // Only the App folder counts as an application; App.png and the zip are not listed as
        // applications.
        Assert.Equal("[\"App\"]", Get("api/GetAppNames").GetRawText());
        var app = Get("updateservice.ashx/GetApplications")[0];
        // The zip App_1.1.zip adds version 1.1, which sorts between the two folder versions.
        Assert.Equal(new[] { "1.0.0.0", "1.1", "2.0.0.0" }, app.GetProperty("versions").EnumerateArray().Select(v => v.GetProperty("version").GetString()));
        Assert.Equal(3, Get("api/GetAppInfo?appName=App").GetProperty("versions").GetArrayLength());
        var image = host.Client().GetAsync("api/GetAppImage?appName=App").Result;
        Assert.Equal("image/png", image.Content.Headers.ContentType.MediaType);
        // The served image is App.png's four bytes, sent as image/png.
        Assert.Equal(4, image.Content.ReadAsByteArrayAsync().Result.Length);
    }

    [Fact]
    public void Versions_FromFolderAndZip()
    {
        Assert.Equal("[\"1.0.0.0\",\"1.1\",\"2.0.0.0\"]", Get("api/GetVersionNames?appName=App").GetRawText());
        var versions = Get("api/GetVersions?appName=App");
        Assert.Equal(3, versions[0].GetProperty("filesCount").GetInt32());
        var zipped = Get("api/GetVersionInfo?appName=App&version=1.1");
        Assert.Equal(1, zipped.GetProperty("filesCount").GetInt32());
        // The total size 6 is the length of "zipped", the only file in the zipped version.
        Assert.Equal(6, zipped.GetProperty("totalSize").GetInt64());
    }

    [Fact]
    public void Files_AreListedWithChecksumsMatchingTheGeneratedDescription()
    {
        // Counting the three expected names checks that all are listed, whatever other entries
        // appear.
        Assert.Equal(3, Get("api/GetFileNames?appName=App&version=1.0.0.0").EnumerateArray().Count(f => f.GetString() is "a.txt" or "sub/b.txt" or "~updateDescription.json"));
        var files = Get("api/GetFiles?appName=App&version=1.0.0.0&calcChecksum=true");
        // A checksum is the lower-case hex MD5 of the file's bytes, which Md5 reproduces.
        Assert.Equal(Md5("hello update"), files.EnumerateArray().Single(f => f.GetProperty("relativeName").GetString() == "a.txt").GetProperty("checksum").GetString());
        // The file of a zipped version is found by its name inside the version, without the zip's
        // 1.1 folder.
        var info = Get("api/GetFileInfo?appName=App&version=1.1&fileName=c.txt&calcChecksum=true");
        Assert.Equal(Md5("zipped"), info.GetProperty("checksum").GetString());
    }

    [Fact]
    public void Files_NotInTheDescription_FailTheList()
    {
        var response = host.Client().GetAsync("api/GetFiles?appName=App&version=2.0.0.0").Result;
        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        Assert.Contains("extra.txt", response.Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void Download_FilePlainAndGzip_PartAndWholeVersion()
    {
        var client = host.Client();
        Assert.Equal("0123456789", client.GetStringAsync("api/DownloadFile?appName=App&version=1.0.0.0&fileName=sub/b.txt&zip=false").Result);
        var gz = client.GetAsync("api/DownloadFile?appName=App&version=1.1&fileName=c.txt&zip=true").Result;
        // With zip=true the body is gzip-compressed and the response says so in Content-Encoding.
        Assert.Contains("gzip", gz.Content.Headers.ContentEncoding);
        using (var reader = new StreamReader(new GZipStream(gz.Content.ReadAsStream(), CompressionMode.Decompress)))
            Assert.Equal("zipped", reader.ReadToEnd());
        // Byte range 3 to 5 of "0123456789", inclusive, gives "345".
        Assert.Equal("345", client.GetStringAsync("api/DownloadFilePart?appName=App&version=1.0.0.0&fileName=sub/b.txt&beginByte=3&endByte=5").Result);
        var package = client.GetAsync("api/DownloadVersion?appName=App&version=1.0.0.0").Result;
        // The whole version comes back as one zip archive.
        using var zip = new ZipArchive(new MemoryStream(package.Content.ReadAsByteArrayAsync().Result));
        // the version's folder, as a version package is unpacked into its application's folder
        Assert.Equal("0123456789", new StreamReader(zip.GetEntry("1.0.0.0/sub/b.txt").Open()).ReadToEnd());
    }

    [Fact]
    public void UnknownAppOrVersion_AnswersNotFoundBadRequestOrError()
    {
        var client = host.Client();
        // An unknown version and an unknown application both give 404.
        Assert.Equal(HttpStatusCode.NotFound, client.GetAsync("api/DownloadFile?appName=App&version=9.9&fileName=a.txt").Result.StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, client.GetAsync("api/DownloadVersion?appName=Nope&version=1.0").Result.StatusCode);
        // A version name that is not a version number gives 400.
        Assert.Equal(HttpStatusCode.BadRequest, client.GetAsync("api/GetVersionInfo?appName=App&version=abc").Result.StatusCode);
        // A file name that climbs out of the version folder gives 400.
        Assert.Equal(HttpStatusCode.BadRequest, client.GetAsync("api/GetFileInfo?appName=App&version=1.0.0.0&fileName=../x").Result.StatusCode);
        var begin = client.PostAsync("api/UpdateBegin", UpdateServiceHost.Form(("appName", "App"), ("version", "9.9"))).Result;
        // Beginning an update of an unknown version gives a 500 whose text says it was not found.
        Assert.Equal(HttpStatusCode.InternalServerError, begin.StatusCode);
        Assert.Contains("не найдена", begin.Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void UpdateBeginEnd_LockTheVersionFilesCountingCalls()
    {
        var client = host.Client();
        // A fresh form body for each post.
        var form = () => UpdateServiceHost.Form(("appName", "App"), ("version", "1.1"));
        Assert.Equal(HttpStatusCode.OK, client.PostAsync("api/UpdateBegin", form()).Result.StatusCode);
        client.PostAsync("api/UpdateBegin", form()).Wait();
        client.PostAsync("api/UpdateEnd", form()).Wait();
        // Two begins and one end leave the files still locked: calls are counted, not just
        // flagged.
        Assert.True(host.Service.IsFileLocked("App", "1.1", "c.txt"));
        // The second end balances the count and releases the lock, leaving the shared store as it
        // was.
        Assert.Equal(HttpStatusCode.OK, client.PostAsync("api/UpdateEnd", form()).Result.StatusCode);
        Assert.False(host.Service.IsFileLocked("App", "1.1", "c.txt"));
    }

    [Fact]
    public void LoginLogout_GateTheApi()
    {
        var client = host.Client(login: false);
        var refused = client.GetAsync("api/GetAppNames").Result;
        Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
        // The refusal carries a Basic challenge.
        Assert.StartsWith("Basic", refused.Headers.WwwAuthenticate.ToString());
        // The right user name with the password in the wrong case is refused with 403: passwords
        // are compared exactly.
        Assert.Equal(HttpStatusCode.Forbidden, client.PostAsync("api/Login", UpdateServiceHost.Form(("userName", "upd"), ("password", "SECRET"))).Result.StatusCode);

        var request = new HttpRequestMessage(HttpMethod.Get, "api/GetAppNames");
        // Basic credentials sent with this one request pass without any login session.
        request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes("upd:secret")));
        Assert.Equal(HttpStatusCode.OK, client.SendAsync(request).Result.StatusCode);

        client = host.Client();
        Assert.Equal(HttpStatusCode.OK, client.GetAsync("api/GetAppNames").Result.StatusCode);
        // Logout ends the session, so the same client is refused afterwards.
        client.GetAsync("api/Logout").Wait();
        Assert.Equal(HttpStatusCode.Unauthorized, client.GetAsync("api/GetAppNames").Result.StatusCode);
    }

    [Fact]
    public void ServiceInfo_DateVersionDefaultPageAndMonitor()
    {
        // These information endpoints answer without a login.
        var client = host.Client(login: false);
        var date = Json(client.GetAsync("api/GetServerDateTime").Result).GetDateTime();
        // The server's time must be within a minute of local time.
        Assert.True(Math.Abs((DateTime.Now - date).TotalMinutes) < 1);
        string version = Json(client.PostAsync("updateservice.ashx/GetServiceVersion", null).Result).GetString();
        // The default page shows the service version.
        Assert.Contains(version, client.GetStringAsync("/").Result);
        Assert.Equal(version, client.GetStringAsync("sm.ashx/GetServiceVersion").Result);
        // The monitor page reports that the service works normally.
        Assert.Contains("Сервис работает в штатном режиме.", client.GetStringAsync("sm.ashx").Result);
    }

    [Fact]
    public void AdminLogin_LocksAfterTheAllowedWrongPasswords()
    {
        // The config allows two wrong admin attempts and then locks for 600 seconds. No other test
        // logs in as admin, so this state is not disturbed.
        var admin = host.Factory.Services.GetRequiredService<IAdminManager>();
        Assert.False(admin.TryAdminLogin("nobody", "x", out _));
        Assert.False(admin.TryAdminLogin("admin", "x", out string error));
        // The unknown user's failure did not count: after one wrong admin password, one attempt is
        // left.
        Assert.EndsWith("Осталось попыток: 1", error);
        Assert.False(admin.IsAdminLocked(out _));
        // An upper-case name still counts against the admin, so the second wrong password locks
        // the login.
        Assert.False(admin.TryAdminLogin("ADMIN", "y", out _));
        Assert.True(admin.IsAdminLocked(out error));
        Assert.StartsWith("Вход администратора заблокирован.", error);
    }

    [Fact]
    public void FileStore_CreatesAppSetsUpPackageAndDeletes()
    {
        var service = host.Service;
        service.CreateApp("Pkg");
        var package = new MemoryStream();
        // leaveOpen keeps the stream usable after the archive is written; the entry sits under the
        // version's folder 3.0.
        using (var zip = new ZipArchive(package, ZipArchiveMode.Create, true))
        using (var writer = new StreamWriter(zip.CreateEntry("3.0/~history.txt").Open()))
            writer.Write("news");
        package.Position = 0;
        service.SetupVersionPackage("Pkg", "3.0", package);
        Assert.Equal(new[] { "3.0" }, service.GetVersionNames("Pkg"));
        Assert.Equal("news", Encoding.UTF8.GetString(service.GetVersionHistory("Pkg", "3.0").FileContent));
        service.DeleteVersion("Pkg", "3.0");
        // After the version is deleted, the application remains with no versions.
        Assert.Empty(service.GetVersionNames("Pkg"));
        service.DeleteApp("Pkg");
        // Deleting Pkg restores the shared store to its single application.
        Assert.Equal(new[] { "App" }, service.GetAppNames());
    }

    [Fact]
    public void Cache_ReplacesTheValueOfAKey()
    {
        var cache = host.Service.Config.Cache;
        // The key includes the fixture's Root so it does not clash with other keys in the shared
        // cache.
        cache.Insert("k-" + host.Root, "first");
        // A second insert with an expiry replaces the value stored without one.
        cache.Insert("k-" + host.Root, "second", TimeSpan.FromMinutes(1));
        Assert.Equal("second", cache.Get("k-" + host.Root));
    }

    [Fact]
    public void Download_SendsTheFileContentType()
    {
        var file = host.Client().GetAsync("api/DownloadFile?appName=App&version=1.0.0.0&fileName=a.txt&zip=false").Result;
        // a.txt is served as text/plain.
        Assert.Equal("text/plain", file.Content.Headers.ContentType?.MediaType);
    }

    [Fact]
    public void ConfigFile_ARepeatedKeyTakesTheLaterValue()
    {
        string file = Path.Combine(host.Root, "repeated.config");
        // The two keys differ only in case.
        File.WriteAllText(file, "<configuration><appSettings><add key=\"Storage.Location\" value=\"a\" /><add key=\"storage.location\" value=\"b\" /></appSettings></configuration>");
        var settings = new Allabex.UpdateService.Configuration.ConfigFileConfigurationProvider(file);
        settings.Load();
        Assert.True(settings.TryGet("Storage.Location", out string location));
        // The later value wins, so keys are matched regardless of case.
        Assert.Equal("b", location);
    }

    /// <summary>
    /// Lower-case hex of the MD5 of the UTF-8 text, the form the service's checksums take.
    /// </summary>
    private static string Md5(string text) =>
        Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text)));
}
