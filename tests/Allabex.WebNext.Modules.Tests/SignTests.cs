/*
 * Exercises the signing endpoints of the web host against a DSS server started in-process and a
 * test database seeded with three documents. InitializeAsync starts the server on a free port and
 * writes its address and client credentials into the database settings. Each test then starts its
 * own TestHost, either over that database or over a temporary web root, and drives the endpoints
 * with JSON posts. Results are checked from the answers and from rows in dbo.sign_signatures.
 * xUnit builds a new instance for each test, so every test gets its own server and database.
 * FolderImagesListProvider serves attachments from a folder for the test that signs files.
 */
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using Allabex.Services.Common.SslPolicy;
using Allabex.WebNext.Crypto.WebSigner;
using Allabex.Core.WebNext.Models.Providers.ImageListProviders;
using Allabex.WCF.UploadService.Common;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Npgsql;

namespace Allabex.WebNext.Modules.Tests;

public partial class SignTests : IAsyncLifetime
{
    /// <summary>
    /// Started in InitializeAsync and stopped in DisposeAsync; its bound address is written into
    /// the database settings, so the host reaches it through them.
    /// </summary>
    private WebApplication m_dss;
    /// <summary>
    /// Disposed in DisposeAsync before the DSS server is stopped.
    /// </summary>
    private TestDatabase m_db;

    public async Task InitializeAsync()
    {
        // Without this registration, Encoding.GetEncoding(1251) and the "1251" code page that the
        // signature check uses fail on .NET, because that code page is not built in.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); // as the hosts do at start
        // The second user in --Users must confirm each signing with code 4321, and the --Client
        // pair must match the client id and secret written to the settings below.
        m_dss = DssServerStub.DssServer.Create(["--Users", "ivanov:secret,petrov:pass", "--Confirm", "petrov", "--ConfirmCode", "4321", "--Client", "webnext:s1"]);
        // Port 0 lets Kestrel pick a free port; the real address can only be read from Urls after
        // StartAsync.
        m_dss.Urls.Add("http://127.0.0.1:0");
        await m_dss.StartAsync();
        var dss = m_dss.Urls.First();
        m_db = await TestDatabase.CreateAsync("046_AllabexWebNext/sql/sign.sql");
        // The DSS URLs are the server address with fixed suffixes. The inserted rows are what the
        // tests read: 101 for XML signing, 102 as plain text, and 103 as the row carrying the file
        // path scans/103.pdf.
        await m_db.ExecuteAsync("""
            select dbo.set_val('NASTR_DSS_AUTH_URL', 'CHAR_VALUE', @dss || '/oauth/token');
            select dbo.set_val('NASTR_DSS_SIGN_URL', 'CHAR_VALUE', @dss || '/api');
            select dbo.set_val('NASTR_DSS_CLIENT_ID', 'CHAR_VALUE', 'webnext');
            select dbo.set_val('NASTR_DSS_CLIENT_SECRET', 'CHAR_VALUE', 's1');
            select dbo.set_val('NASTR_SERVICE_EDS', 'CHAR_VALUE', @dss);
            insert into dbo.sign_documents values ('PAY', '101', '<doc id="101"><sum>100</sum></doc>', 'Платеж 101 на 100 руб.', true, null),
                ('PAY', '102', 'Платеж 102 на 200 руб.', null, false, null), ('PAY', '103', null, 'Скан', false, 'scans/103.pdf');
            """, new NpgsqlParameter("dss", dss));
    }

    public async Task DisposeAsync()
    {
        await m_db.DisposeAsync();
        await m_dss.StopAsync();
    }

    /// <summary>
    /// Gives one-line JSON so that an item can be spliced into a raw request body.
    /// </summary>
    private static string Item(JToken item) => item.ToString(Newtonsoft.Json.Formatting.None);

    /// <summary>
    /// The versions 1.9.0 and 1.10.2 are chosen so that GetVersion must compare them by number: as
    /// plain strings "1.9.0" sorts after "1.10.2", but numerically 10 &gt; 9.
    /// </summary>
    [Fact]
    public async Task Crypto_module_newest_build_is_found_and_its_file_served()
    {
        // The whole temporary root is removed in the finally block even when an assert fails.
        var root = Directory.CreateTempSubdirectory("webroot").FullName;
        try
        {
            Directory.CreateDirectory(Path.Combine(root, "CryptoModules"));
            foreach (var version in new[] { "1.9.0", "1.10.2" })
                File.WriteAllText(Path.Combine(root, "CryptoModules", $"Allabex.CryptoModule_{version}_win_x64.exe"), version);
            // This host has no database and serves only files under the given web root.
            await using var host = await TestHost.StartAsync(null, "--webroot", root);

            // The os, arch and ext values pick out names of the form
            // Allabex.CryptoModule_{version}_win_x64.exe.
            var found = JObject.Parse(await host.PostAsync("CryptoModule/GetVersion", """{"os":"win","arch":"x64","ext":"exe"}"""));
            // The request names the file with a leading "../", yet the test expects the content of
            // the 1.9.0 file inside CryptoModules, so only the file-name part of the request
            // decides which file is served.
            var file = await host.PostAsync("CryptoModule/GetFile", """{"fileName":"../Allabex.CryptoModule_1.9.0_win_x64.exe"}""");

            Assert.Equal(("1.10.2", true), ((string)found["version"], (bool)found["fileExist"]));
            Assert.Equal("1.9.0", file);

            // A newer name the version pattern does not fit (no third number) is passed over.
            File.WriteAllText(Path.Combine(root, "CryptoModules", "Allabex.CryptoModule_2.0_win_x64.exe"), "2.0");
            var newest = JObject.Parse(await host.PostAsync("CryptoModule/GetVersion", """{"os":"win","arch":"x64","ext":"exe"}"""));
            Assert.Equal("1.10.2", (string)newest["version"]);
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public async Task String_signed_through_DSS_checks_as_valid_and_altered_data_does_not()
    {
        await using var host = await TestHost.StartAsync(m_db);
        // Signing in with the user's password must come before DssSign; the answer is the bare
        // text true.
        Assert.Equal("true", await host.PostAsync("Sign/DssAuth", """{"user":"ivanov","password":"secret","isAllowRenew":true}"""));

        // The signature comes back as the answer text and is reused by every Check call below.
        var signature = await host.PostAsync("Sign/DssSign", """{"user":"ivanov","data":"Платежное поручение №1","signParams":{"CertInclude":2}}""");

        // These static settings hold for the whole test process and stay set after this test ends.
        CustomSettings<SystemSettings, PlatformConfigSection>.Config.AuthorizationAccountLogin = m_db.Settings.UserName;
        CustomSettings<SystemSettings, PlatformConfigSection>.Config.AuthorizationAccountPassword = m_db.Settings.Password;
        var settings = new SettingsAdapter(new AdapterContext(new DataSource(m_db.Settings), new DbAccessProvider()));
        // Each call checks the same signature against different data, decoded with code page 1251,
        // and gives the result as a string dictionary.
        Task<Dictionary<string, string>> Check(string data) => CheckDataSign.CheckDataSignAsync(settings, new LocalDomainProxy(), new SqlClientSettings(m_db.Settings),
            new Dictionary<string, string> { ["data"] = data, ["signature"] = signature, ["codePage"] = "1251" }, new ServerCertificateValidator());
        // The subject is the one the DSS server puts in its certificate for this user.
        Assert.Equal(("True", "CN=ivanov, O=DSS stand-in"), ((await Check("Платежное поручение №1"))["IsValid"], (await Check("Платежное поручение №1"))["Subject"]));
        // Changing one character of the data turns IsValid to "False", so the check compares the
        // signature with the data rather than only parsing it.
        Assert.Equal("False", (await Check("Платежное поручение №2"))["IsValid"]);
    }

    [Fact]
    public async Task Signing_a_user_must_confirm_is_finished_by_the_confirmation_code()
    {
        await using var host = await TestHost.StartAsync(m_db);
        // This user is configured with --Confirm, so signing does not finish at DssSign.
        await host.PostAsync("Sign/DssAuth", """{"user":"petrov","password":"pass"}""");

        // Instead of a signature, the answer holds a transactionToken and a refId, and both must
        // be passed back to DssOperation.
        var waiting = JObject.Parse(await host.PostAsync("Sign/DssSign", """{"user":"petrov","data":"Акт","isSimple":true,"signParams":{}}"""));
        // The post goes through the raw HttpClient so that its status code can be read; 0000 is
        // not the configured code.
        var wrong = await host.Client.PostAsync("Sign/DssOperation", new StringContent($$"""{"user":"petrov","type":"confirm","transactionToken":"{{waiting["transactionToken"]}}","refId":"{{waiting["refId"]}}","code":"0000"}""", Encoding.UTF8, "application/json"));
        // 4321 matches --ConfirmCode, so this answer is the finished signature text.
        var signed = await host.PostAsync("Sign/DssOperation", $$"""{"user":"petrov","type":"confirm","transactionToken":"{{waiting["transactionToken"]}}","refId":"{{waiting["refId"]}}","code":"4321"}""");

        Assert.Equal(HttpStatusCode.InternalServerError, wrong.StatusCode);
        // The finished signature is base64 of exactly 64 bytes.
        Assert.Equal(64, Convert.FromBase64String(signed).Length);
    }

    [Fact]
    public async Task DSS_signing_needs_the_users_sign_in_and_refuses_a_wrong_password()
    {
        await using var host = await TestHost.StartAsync(m_db);

        // DssSign before any DssAuth gives a JSON error rather than a signature.
        var notSignedIn = JObject.Parse(await host.PostAsync("Sign/DssSign", """{"user":"ivanov","data":"x","signParams":{}}"""));

        // The message key is tried in both casings, whichever the serializer wrote.
        Assert.Contains("не вошел", (string)notSignedIn["message"] ?? (string)notSignedIn["Message"]);
        // A wrong password gives the text false rather than an error status.
        Assert.Equal("false", await host.PostAsync("Sign/DssAuth", """{"user":"ivanov","password":"wrong"}"""));
    }

    [Fact]
    public async Task Xml_document_is_signed_by_its_SignedInfo_carrying_the_signers_hash()
    {
        await using var host = await TestHost.StartAsync(m_db);
        // Plays the signer on the client side; the service only receives its hash and its
        // signature.
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);

        // Start names the next step through its module, method and controller fields, and its data
        // array holds the document items.
        var start = JObject.Parse(await host.PostAsync("SignXmlDoc/Start", """{"objCode":"PAY","links":["101"],"settings":{"ObjCode":"PAY"}}"""));
        var item = (JObject)start["data"]![0]!;
        // The client hashes the decoded item data with SHA-256 and sends the result back as base64
        // in the item.
        var hash = Convert.ToBase64String(SHA256.HashData(Convert.FromBase64String((string)item["data"])));
        item["hash"] = hash;
        // The certificate object carries only the public-key algorithm id.
        item["certificate"] = new JObject { ["pubkeyalgoid"] = "1.2.840.10045.2.1" };
        // The answer nests the items one level deeper, under data.data.
        var put = JObject.Parse(await host.PostAsync("SignXmlDoc/PutHashToSignedInfo", $$"""{"objCode":"PAY","data":[{{Item(item)}}]}"""));
        item = (JObject)put["data"]!["data"]![0]!;
        var signedInfo = Encoding.UTF8.GetString(Convert.FromBase64String((string)item["data"]));
        // What gets signed is the SignedInfo XML the service built, not the document itself.
        item["signature"] = Convert.ToBase64String(key.SignData(Encoding.UTF8.GetBytes(signedInfo), HashAlgorithmName.SHA256));
        var saved = JObject.Parse(await host.PostAsync("SignXmlDoc/SaveSignaturesToDb", $$"""{"objCode":"PAY","data":[{{Item(item)}}]}"""));

        Assert.Equal(("SignHash", "PutHashToSignedInfo", "SignXmlDoc"), ((string)start["module"], (string)start["method"], (string)start["controller"]));
        // The reference is built as objCode, a dash and the link, so PAY and 101 give #PAY-101.
        Assert.Contains($"<ds:Reference URI=\"#PAY-101\">", signedInfo);
        Assert.Contains($"<ds:DigestValue>{hash}</ds:DigestValue>", signedInfo);
        Assert.Equal(("SignSimple", "SaveSignaturesToDb", 0), ((string)put["module"], (string)put["method"], (int)saved["result"]));
        // The stored row records signed_info_type 5 for this document.
        Assert.Equal(5, await m_db.ScalarAsync("select signed_info_type from dbo.sign_signatures where link = '101'"));
    }

    [Fact]
    public async Task Plain_document_is_hashed_and_signed_while_unsigned_and_file_items_are_left_out()
    {
        await using var host = await TestHost.StartAsync(m_db);

        // Start is asked for 102 and 103, and its items are found under data.data.
        var start = JObject.Parse(await host.PostAsync("Sign/Start", """{"objCode":"PAY","links":["102","103"],"settings":{"ObjCode":"PAY"}}"""));
        var items = (JArray)start["data"]!["data"]!;
        // The answer is an array in the order of the items sent; the test expects SHA-256 of each
        // item's data.
        var hashed = JArray.Parse(await host.PostAsync("Sign/GetDownloadedHash", $$"""{"hashAlgOid":"2.16.840.1.101.3.4.2.1","data":{{items.ToString(Newtonsoft.Json.Formatting.None)}}}"""));
        // Only the first item gets a signature, which gives the count of one of two in the saved
        // result.
        hashed[0]!["signature"] = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes("stand-in signature")));
        var saved = JObject.Parse(await host.PostAsync("Sign/Sign", $$"""{"settings":{"ObjCode":"PAY"},"data":{{hashed.ToString(Newtonsoft.Json.Formatting.None)}}}"""));

        // Item data is the document text encoded in code page 1251, then base64.
        Assert.Equal(("SignSimple", "Платеж 102 на 200 руб."), ((string)start["module"], Encoding.GetEncoding(1251).GetString(Convert.FromBase64String((string)items[0]!["data"]))));
        Assert.Equal(Convert.ToBase64String(SHA256.HashData(Convert.FromBase64String((string)items[0]!["data"]))), (string)hashed[0]!["hash"]);
        // Item 103 has a file path instead of text, so it is marked isOD, keeps the path as data
        // and gets no hash.
        Assert.Equal(("scans/103.pdf", true, null), ((string)hashed[1]!["data"], (bool)hashed[1]!["isOD"], (string)hashed[1]!["hash"]));
        Assert.Equal(1, (int)saved["result"]);
        // The count of two takes in the file item as well, though only one signature was stored.
        Assert.Contains("Подписано документов: 1 из 2", (string)saved["htmlBody"]);
        Assert.Equal(1L, await m_db.ScalarAsync("select count(*) from dbo.sign_signatures"));
    }

    [Fact]
    public async Task Plain_document_with_images_is_signed_with_the_hash_of_its_attached_file()
    {
        var storage = Directory.CreateTempSubdirectory("images").FullName;
        Directory.CreateDirectory(Path.Combine(storage, "scans"));
        File.WriteAllText(Path.Combine(storage, "scans", "103.pdf"), "%PDF-103");
        // This static hook puts the folder provider into the hosts started after it; the finally
        // block clears it so that later hosts do not get it.
        TestAppBuilder.Services = services => services.AddSingleton<IImagesListProvider>(new FolderImagesListProvider(storage));
        try
        {
            await using var host = await TestHost.StartAsync(m_db);
            var prepared = JObject.Parse(await host.PostAsync("SignPlainDocWithImages/PrepareDataForShowAndHash", """{"objCode":"PAY","data":{"data":[{"Link":"102"},{"Link":"103"}]}}"""));
            var items = (JArray)prepared["data"]!["data"]!;
            // Item 104 names a file that does not exist under the storage folder.
            items.Add(new JObject { ["Link"] = "104", ["IsOD"] = true, ["Data"] = "scans/104.pdf" });
            // For file items, data becomes the base64 SHA-256 of the file bytes, and file becomes
            // the bare file name.
            var hashed = JArray.Parse(await host.PostAsync("SignPlainDocWithImages/DownloadHash", $$"""{"hashAlgOid":"2.16.840.1.101.3.4.2.1","data":{{Item(items)}}}"""));
            hashed[1]!["signature"] = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes("stand-in signature")));
            // Only item 103 is sent to be saved.
            var saved = JObject.Parse(await host.PostAsync("SignPlainDocWithImages/SaveSignaturesToDb", $$"""{"objCode":"PAY","data":{{Item(new JArray(hashed[1]!))}}}"""));

            Assert.Equal(("SignSimple", true), ((string)prepared["module"], (bool)items[1]!["isOD"]));
            Assert.Equal((Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes("%PDF-103"))), "103.pdf"), ((string)hashed[1]!["data"], (string)hashed[1]!["file"]));
            // The item whose file is missing gets this error instead of a hash.
            Assert.Equal("Нет данных для подписи", (string)hashed[2]!["error"]);
            Assert.Equal(0, (int)saved["result"]);
            Assert.Equal(1L, await m_db.ScalarAsync("select count(*) from dbo.sign_signatures where link = '103'"));
        }
        finally
        {
            TestAppBuilder.Services = null;
            Directory.Delete(storage, true);
        }
    }
}

/// <summary>
/// The attachments storage as a folder: relative paths are files under it.
/// </summary>
public class FolderImagesListProvider(string root) : IImagesListProvider
{
    /// <summary>
    /// The relative path is joined under the root, and FileName keeps only the last segment, so
    /// scans/103.pdf gives 103.pdf. The returned stream is left open for the caller. A missing file
    /// makes File.OpenRead throw from the call itself, since the method is not async and no faulted
    /// task is returned.
    /// </summary>
    public Task<Tuple<Stream, TransferFileInfo>> DownloadFileAsync(string relFilePath, bool isCalcCheckSum = false, bool supressError = false, CancellationToken cancellationToken = default)
    {
        var file = Path.Combine(root, relFilePath);
        return Task.FromResult(Tuple.Create<Stream, TransferFileInfo>(File.OpenRead(file), new TransferFileInfo { FileName = Path.GetFileName(file) }));
    }
}
