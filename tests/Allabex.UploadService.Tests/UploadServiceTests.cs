/*
 * Drives the upload web service end to end through UploadHost. It covers sign-in by cookie and by
 * Basic header with lockout, the info routes, whole and gzip uploads, part uploads that resume,
 * ranged and compressed downloads, the draft deletion rule, calls passed to the crypto module,
 * temp cleanup, the validator and PostgreSQL storage. Each test builds its own host, so storage
 * folders and attempt counters are not shared between tests. Routes are reached both under api/
 * and under the uploadservice.ashx alias. Links come back as JSON strings and go back into queries
 * through Q.
 */
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Json;
using Allabex.CryptoModule.Lib;
using Allabex.UploadWebService;
using Npgsql;

namespace Allabex.UploadService.Tests;

public class UploadServiceTests
{
    private static string Q(string link) => Uri.EscapeDataString(link);

    [Fact]
    public async Task Login_signs_in_by_cookie_and_logout_signs_out()
    {
        using var host = new UploadHost();
        var client = host.CreateClient();
        // A wrong password gets 403 from Login. The alias route then accepts ADMIN in upper case,
        // so the name is matched without regard to case.
        Assert.Equal(HttpStatusCode.Forbidden, (await client.PostAsync("api/Login?userName=admin&password=bad", null)).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("uploadservice.ashx/Login?userName=ADMIN&password=admin", null)).StatusCode);
        // This client has no Authorization header, so the answer rests on the login cookie; the
        // file is absent, hence false.
        Assert.Equal("false", await client.GetStringAsync("api/FileExist?fileLink=UPLOADS/a.txt"));
        await client.GetAsync("api/Logout");
        // After Logout the cookie no longer signs in, and the same request gets 401.
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("api/FileExist?fileLink=UPLOADS/a.txt")).StatusCode);
    }

    [Fact]
    public async Task Basic_login_is_locked_after_failed_attempts()
    {
        // With two attempts allowed, the first bad password reports one attempt left and the
        // second locks the login. A new client with the right password is then refused too, so the
        // lock holds for the login and not for one client.
        using var host = new UploadHost(("AuthorizationLoginAttempts", "2"));
        var bad = host.Basic("admin:bad");
        Assert.Contains("Осталось попыток: 1", await (await bad.GetAsync("api/FileExist?fileLink=a.txt")).Content.ReadAsStringAsync());
        var locked = await bad.GetAsync("api/FileExist?fileLink=a.txt");
        Assert.Equal(HttpStatusCode.Unauthorized, locked.StatusCode);
        Assert.Contains("заблокирован", await locked.Content.ReadAsStringAsync());
        var good = await host.Basic().GetAsync("api/FileExist?fileLink=a.txt");
        Assert.Equal(HttpStatusCode.Unauthorized, good.StatusCode);
        Assert.Contains("Превышено число ошибочных попыток", await good.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Info_routes_tell_version_storage_size_and_time()
    {
        using var host = new UploadHost(("MaxUploadFileSize", "1048576"));
        var client = host.CreateClient();
        var version = ServiceVersion.Current.Version;
        // The version route answers a JSON string, hence the quotes. sm.ashx/GetServiceVersion
        // answers plain text without them.
        Assert.Equal($"\"{version}\"", await client.GetStringAsync("api/GetServiceVersion"));
        Assert.Equal("\"FileSystem\"", await client.GetStringAsync("uploadservice.ashx/GetStorageType"));
        Assert.Equal("1048576", await client.GetStringAsync("api/MaxUploadFileSize"));
        // The server time only has to fall within a minute of local time.
        Assert.True(DateTime.Now - JsonSerializer.Deserialize<DateTime>(await client.GetStringAsync("api/GetServerDateTime")) < TimeSpan.FromMinutes(1));
        Assert.Contains("Сервис работает в штатном режиме.", await client.GetStringAsync("sm.ashx"));
        Assert.Equal(version, await client.GetStringAsync("sm.ashx/GetServiceVersion"));
        Assert.Contains(version, await client.GetStringAsync("/"));
    }

    [Fact]
    public async Task UploadFile_stores_a_stream_and_a_gzip_stream()
    {
        using var host = new UploadHost();
        var client = host.Basic();
        var link = await UploadHost.Upload(client, "u1", "a.txt", "hello", "&Checksum=5d41402abc4b2a76b9719d911017c592");
        // The checksum given in the query becomes the stored name's prefix. The link is UPLOADS,
        // the user, the day as yyyyMMdd, then checksum_name, joined with backslashes.
        Assert.Equal($@"UPLOADS\u1\{DateTime.Today:yyyyMMdd}\5d41402abc4b2a76b9719d911017c592_a.txt", link);
        var info = JsonDocument.Parse(await client.GetStringAsync($"api/GetFileInfo?fileLink={Q(link)}")).RootElement;
        Assert.Equal(5, info.GetProperty("Size").GetInt64());
        Assert.Equal("5d41402abc4b2a76b9719d911017c592", info.GetProperty("Checksum").GetString());

        var zipped = new MemoryStream();
        // Disposing the GZipStream writes its last block before ToArray. leaveOpen keeps zipped
        // usable.
        using (var gzip = new GZipStream(zipped, CompressionMode.Compress, true)) gzip.Write(Encoding.UTF8.GetBytes("zipped"));
        var content = new ByteArrayContent(zipped.ToArray());
        // The gzip Content-Encoding header makes the service unpack the body. Size=6 is the
        // unpacked length of "zipped", and the download gives back the plain text.
        content.Headers.ContentEncoding.Add("gzip");
        var response = await client.PostAsync("api/UploadFile?filePrefix=u1&FileName=b.txt&Size=6", content);
        var zipLink = JsonSerializer.Deserialize<string>(await response.Content.ReadAsStringAsync());
        Assert.Equal("zipped", await client.GetStringAsync($"api/DownloadFile?fileLink={Q(zipLink)}"));
    }

    [Fact]
    public async Task UploadFileContent_assembles_parts_and_resumes_from_the_stored_size()
    {
        using var host = new UploadHost();
        var client = host.Basic();
        // A part sent with IsFinal=false answers an empty body, and the service keeps its five
        // bytes as an unfinished upload.
        var first = await client.PostAsync("api/UploadFileContent?filePrefix=u2&FileName=b.txt&Size=10&IsFinal=false", new StringContent("01234"));
        Assert.Equal("", await first.Content.ReadAsStringAsync());
        // The unfinished info reports 5 of the 10 announced bytes, which is the offset a client
        // resumes from.
        var uncompleted = JsonDocument.Parse(await client.GetStringAsync("api/GetUploadUncompletedFileInfo?filePrefix=u2&fileName=b.txt")).RootElement;
        Assert.Equal(5, uncompleted.GetProperty("Size").GetInt64());
        // The final part completes the 10 bytes and returns the link. After that, the unfinished
        // info is the JSON null.
        var last = await client.PostAsync("api/UploadFileContent?filePrefix=u2&FileName=b.txt&Size=10&IsFinal=true", new StringContent("56789"));
        var link = JsonSerializer.Deserialize<string>(await last.Content.ReadAsStringAsync());
        Assert.Equal("0123456789", await client.GetStringAsync($"api/DownloadFile?fileLink={Q(link)}"));
        Assert.Equal("null", await client.GetStringAsync("api/GetUploadUncompletedFileInfo?filePrefix=u2&fileName=b.txt"));
    }

    [Fact]
    public async Task DownloadFile_and_ViewFile_give_whole_file_range_and_gzip()
    {
        using var host = new UploadHost();
        var client = host.Basic();
        var link = await UploadHost.Upload(client, "u3", "c.txt", "hello world");
        // beginByte and endByte are both inclusive: bytes 6 to 10 of "hello world" are "world".
        Assert.Equal("world", await client.GetStringAsync($"api/DownloadFile?fileLink={Q(link)}&beginByte=6&endByte=10"));
        var zipped = await client.GetStreamAsync($"api/DownloadFile?fileLink={Q(link)}&zip=true");
        Assert.Equal("hello world", await new StreamReader(new GZipStream(zipped, CompressionMode.Decompress)).ReadToEndAsync());
        // A missing file gives 404.
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/DownloadFile?fileLink=UPLOADS/none.txt")).StatusCode);

        // ViewFile refuses the client with the Basic header. A client signed in by cookie through
        // Login gets the file.
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync($"ViewFile?fileLink={Q(link)}")).StatusCode);
        var browser = host.CreateClient();
        await browser.PostAsync("api/Login?userName=admin&password=admin", null);
        var view = await browser.GetAsync($"ViewFile?fileLink={Q(link)}");
        // The file is served as text/plain with no Content-Disposition header, so a browser shows
        // it instead of saving it.
        Assert.Equal("text/plain", view.Content.Headers.ContentType.MediaType);
        Assert.Null(view.Content.Headers.ContentDisposition);
        Assert.Equal("hello world", await view.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Only_drafts_may_be_deleted_and_a_saved_draft_becomes_an_upload()
    {
        using var host = new UploadHost();
        var client = host.Basic();
        var link = await UploadHost.Upload(client, "u4", "d.txt", "upload");
        var denied = await client.PostAsync($"api/DeleteFile?fileLink={Q(link)}", null);
        // Deleting a file under UPLOADS gives 500 with the message that only drafts may be
        // deleted.
        Assert.Equal(HttpStatusCode.InternalServerError, denied.StatusCode);
        Assert.Contains("Удаление файлов кроме черновиков запрещено.", await denied.Content.ReadAsStringAsync());

        var draft = await UploadHost.Upload(client, "u4", "e.txt", "draft", "&draft=true");
        Assert.StartsWith(@"DRAFTS\u4\", draft);
        var saved = JsonSerializer.Deserialize<string>(await (await client.PostAsync($"api/SaveDraftFile?fileLink={Q(draft)}", null)).Content.ReadAsStringAsync());
        // Saving a draft swaps only the top folder, DRAFTS for UPLOADS, and keeps the rest of the
        // path.
        Assert.Equal("UPLOADS" + draft.Substring("DRAFTS".Length), saved);
        var second = await UploadHost.Upload(client, "u4", "f.txt", "draft 2", "&draft=true");
        // A draft can be removed by HTTP DELETE, after which FileExist answers false.
        Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"api/DeleteFile?fileLink={Q(second)}")).StatusCode);
        Assert.Equal("false", await client.GetStringAsync($"api/FileExist?fileLink={Q(second)}"));
    }

    [Fact]
    public async Task Crypto_calls_check_signatures_and_hash_through_the_module()
    {
        using var host = new UploadHost();
        var client = host.Basic();
        var link = await UploadHost.Upload(client, "u5", "doc.txt", "signed data");
        var signature = SignatureModule.Sign(Encoding.UTF8.GetBytes("signed data"));
        var signContent = new ByteArrayContent(Convert.FromBase64String(signature));
        // The decoded bytes of the Base64 signature are uploaded as their own .sig file with no
        // Size in the query. signLink names that file.
        var signLink = JsonSerializer.Deserialize<string>(await (await client.PostAsync("api/UploadFile?filePrefix=u5&FileName=doc.sig", signContent)).Content.ReadAsStringAsync());

        async Task<string> Post(string url, object body) =>
            await (await client.PostAsync(url, new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync();
        // The signature comes either by link or in the JSON body, and IsValid comes back as the
        // string "True" or "False". Checking the signature file's own bytes against the signature
        // fails.
        Assert.Contains("\"IsValid\":\"True\"", await Post($"api/CheckFileSign?fileLink={Q(link)}&signLink={Q(signLink)}", new { }));
        Assert.Contains("\"IsValid\":\"False\"", await Post($"api/CheckFileSign?fileLink={Q(signLink)}", new { signature }));
        // The signature is made over the code page 1251 bytes of the text, and it validates, so
        // the service checks the string in that encoding.
        var text = Encoding.GetEncoding(1251).GetBytes("строка");
        Assert.Contains("\"IsValid\":\"True\"", await Post("api/CheckDataSign", new { data = "строка", signature = SignatureModule.Sign(text) }));
        // With this OID the answer is the lowercase hex of a SHA-256 hash of the file bytes, as a
        // JSON string.
        Assert.Equal("\"" + Convert.ToHexStringLower(System.Security.Cryptography.SHA256.HashData(Encoding.UTF8.GetBytes("signed data"))) + "\"",
            await client.GetStringAsync($"api/GetFileHash?fileLink={Q(link)}&hashAlgOid=1.2.643.7.1.1.2.2"));
        Assert.Contains("SignatureWOCert", await client.GetStringAsync("api/GetFeatureList"));
        // StringContent defaults to text/plain, so a body without application/json gets 415.
        Assert.Equal(HttpStatusCode.UnsupportedMediaType, (await client.PostAsync("api/CheckDataSign", new StringContent("{}"))).StatusCode);
    }

    [Fact]
    public async Task Cert_info_and_signature_assembly_go_through_the_module()
    {
        using var host = new UploadHost();
        var client = host.Basic();
        var link = await UploadHost.Upload(client, "u7", "s.sig", "sig");
        async Task<string> Post(string url, string json) =>
            await (await client.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync();
        // GetCertInfo reads the signature from the body and GetCertInfoFile reads it from the
        // stored file. Both answers carry the module's key text.
        Assert.Contains("CryptoModule stand-in key", await Post("api/GetCertInfo", "{\"signature\":\"QUJD\"}"));
        Assert.Contains("CryptoModule stand-in key", await Post($"api/GetCertInfoFile?fileLink={Q(link)}", "{}"));
        // The answer is the cert, a newline and the signature in Base64, all encoded as Base64
        // again. The signature comes from the stored file when a link is given and from the body
        // otherwise.
        Assert.Equal("{\"signature\":\"" + Convert.ToBase64String(Encoding.UTF8.GetBytes("me\nc2ln")) + "\"}",
            await Post($"api/AssembleSignature?fileLink={Q(link)}", "{\"cert\":\"me\"}"));
        Assert.Equal("{\"signature\":\"" + Convert.ToBase64String(Encoding.UTF8.GetBytes("me\nQUJD")) + "\"}",
            await Post("api/AssembleSignature", "{\"signature\":\"ABC\",\"cert\":\"me\"}"));
    }

    [Fact]
    public async Task DeleteTempFiles_removes_an_unfinished_upload_and_GetHash_hashes_in_debug()
    {
        using var host = new UploadHost();
        var client = host.Basic();
        await client.PostAsync("api/UploadFileContent?filePrefix=u8&FileName=t.txt&Size=10&IsFinal=false&Checksum=abc", new StringContent("01234"));
        Assert.Single(Directory.GetFiles(Path.Combine(host.Dir, "TEMP", "u8")));
        Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("api/DeleteTempFiles?filePrefix=u8&fileName=t.txt&fileChecksum=abc", null)).StatusCode);
        Assert.Empty(Directory.GetFiles(Path.Combine(host.Dir, "TEMP", "u8")));
        // GetHash works because UploadHost turns DebugEnabled on. With it off, the next test gets
        // 403.
        Assert.EndsWith("Не забудьте отключить DebugMode", await client.GetStringAsync("api/GetHash?password=x"));
    }

    [Fact]
    public async Task GetHash_outside_debug_is_forbidden()
    {
        using var host = new UploadHost(("DebugEnabled", "false"));
        Assert.Equal(HttpStatusCode.Forbidden, (await host.Basic().GetAsync("api/GetHash?password=x")).StatusCode);
    }

    [Fact]
    public void UploadValidator_rejects_empty_traversal_and_pipe()
    {
        Assert.False(UploadValidator.ValidateFileLink(" ", out var error));
        // A blank link fails with the empty-link message, which names fileLink as the parameter.
        Assert.Equal("Ссылка на файл пуста. (Parameter 'fileLink')", error.Message);
        // A parent step is refused even after UPLOADS, while a plain link passes with a null
        // error. A prefix with two dots inside a name is accepted.
        Assert.False(UploadValidator.ValidateFileLink(@"UPLOADS\..\x", out _));
        Assert.False(UploadValidator.ValidateFileLink("../..", out _));
        Assert.True(UploadValidator.ValidateFileLink(@"UPLOADS\u\a.txt", out error));
        Assert.Null(error);
        Assert.True(UploadValidator.ValidateFilePrefix("a..b", out _));
        Assert.False(UploadValidator.ValidateFileChecksum("a|b", out error));
        // A pipe in a checksum is refused, and the message quotes the character.
        Assert.Contains("'|'", error.Message);
    }

    [Fact]
    public async Task Upload_rules_extension_size_limit_and_link()
    {
        using var host = new UploadHost(("MaxUploadFileSize", "1048576"));
        var client = host.Basic();
        // A .exe name gets 400. A declared Size of 9 against one byte sent fails with a message
        // naming the 9 bytes.
        var badExt = await client.PostAsync("api/UploadFile?filePrefix=u6&FileName=x.exe&Size=1", new StringContent("x"));
        Assert.Equal(HttpStatusCode.BadRequest, badExt.StatusCode);
        Assert.StartsWith("Недопустимое расширение файла", await badExt.Content.ReadAsStringAsync());
        var badSize = await client.PostAsync("api/UploadFile?filePrefix=u6&FileName=x.txt&Size=9", new StringContent("x"));
        Assert.Contains("не совпадает с размером исходного файла (9 байт)", await badSize.Content.ReadAsStringAsync());
        // The limit is reported in megabytes: 1048576 bytes is 1 MB, and 2000000 exceeds it.
        Assert.Equal("Превышен максимально допустимый размер файла: 1 МБайт.",
            JsonSerializer.Deserialize<string>(await client.GetStringAsync("api/CheckBeforeUploadFile?filePrefix=u6&FileName=x.txt&Size=2000000")));
        // The query arrives decoded as ../../x and is refused with 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync("api/FileExist?fileLink=..%2F..%2Fx")).StatusCode);
        // None of the refused requests leaves a file in TEMP.
        Assert.Empty(Directory.GetFiles(Path.Combine(host.Dir, "TEMP"), "*", SearchOption.AllDirectories));
    }

    [Fact]
    public async Task Database_storage_keeps_files_in_postgresql()
    {
        // PGHOST, PGUSER and PGPASSWORD override the local defaults. The user must be allowed to
        // create databases.
        var admin = new NpgsqlConnectionStringBuilder
        {
            Host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1",
            Username = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres",
            Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres",
            Database = "postgres"
        };
        // A new database per run keeps runs apart. The GUID in "N" form has no dashes, so the name
        // is a valid unquoted identifier.
        var db = "upload_test_" + Guid.NewGuid().ToString("N");
        await using (var conn = new NpgsqlConnection(admin.ConnectionString))
        {
            await conn.OpenAsync();
            await new NpgsqlCommand($"create database {db}", conn).ExecuteNonQueryAsync();
        }
        // Pooling is off so no idle pooled connection holds the database open. The drop in finally
        // uses force for any that remain.
        var store = new NpgsqlConnectionStringBuilder(admin.ConnectionString) { Database = db, Pooling = false }.ConnectionString;
        try
        {
            await using (var conn = new NpgsqlConnection(store))
            {
                await conn.OpenAsync();
                var sql = await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "../../../../../079_Allabex/sql/upload_file.sql"));
                await new NpgsqlCommand(sql, conn).ExecuteNonQueryAsync();
            }
            // In Database mode, StorageLocation holds the connection string instead of a folder.
            using var host = new UploadHost(("StorageType", "Database"), ("StorageLocation", store));
            var client = host.Basic();
            var link = await UploadHost.Upload(client, "u7", "db.txt", "in the database");
            // Links here parse as whole numbers rather than paths, so they go into the query
            // unescaped.
            Assert.True(long.TryParse(link, out _));
            Assert.Equal("true", await client.GetStringAsync($"api/FileExist?fileLink={link}"));
            // Ranges work as on disk: bytes 7 to 14 of "in the database" are "database".
            Assert.Equal("database", await client.GetStringAsync($"api/DownloadFile?fileLink={link}&beginByte=7&endByte=14"));
            Assert.Equal("in the database", await client.GetStringAsync($"api/DownloadFile?fileLink={link}"));
            Assert.Equal(HttpStatusCode.InternalServerError, (await client.PostAsync($"api/DeleteFile?fileLink={link}", null)).StatusCode);
        }
        finally
        {
            await using var conn = new NpgsqlConnection(admin.ConnectionString);
            await conn.OpenAsync();
            await new NpgsqlCommand($"drop database if exists {db} with (force)", conn).ExecuteNonQueryAsync();
            // The u7 folder that may appear under Allabex.UploadService in the system temp path is
            // removed. Its parent is removed only when empty.
            var temp = Path.Combine(Path.GetTempPath(), "Allabex.UploadService");
            if (Directory.Exists(Path.Combine(temp, "u7"))) Directory.Delete(Path.Combine(temp, "u7"), true);
            if (Directory.Exists(temp) && !Directory.EnumerateFileSystemEntries(temp).Any()) Directory.Delete(temp);
        }
    }
}
