// Stands in for the outside share service: the HTTP server that 004 Allabex.ShareService.Client calls at
// {base}/api/{Share|File|Directory}/{action}. Each subfolder of the folder given by the setting Root is one
// share; UseShare checks the settings Login and Password and binds the share to a session cookie. Bound to
// 127.0.0.1 on the setting Port. Settings come from the command line (--Root DIR --Port N --Login L
// --Password P [--EncryptionKey K]) or the environment.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var cfg = builder.Configuration;
var root = Path.GetFullPath(cfg["Root"] ?? "share-root");
var login = cfg["Login"] ?? "share";
var password = cfg["Password"] ?? "share";
// The key of the stand-in for server-side file encryption (File.Encrypt/Decrypt).
var key = SHA256.HashData(Encoding.UTF8.GetBytes(cfg["EncryptionKey"] ?? Convert.ToBase64String(RandomNumberGenerator.GetBytes(32))));
Directory.CreateDirectory(root);

var app = builder.Build();
app.Urls.Add($"http://127.0.0.1:{cfg["Port"] ?? "8040"}");
var sessions = new ConcurrentDictionary<string, string>();
var json = new JsonSerializerOptions { Converters = { new MsDateConverter() } };

app.Run(async ctx =>
{
    // The client may put the service under a base path: only the last three segments count.
    var seg = ctx.Request.Path.Value!.Trim('/').Split('/');
    if (seg.Length < 3 || !seg[^3].Equals("api", StringComparison.OrdinalIgnoreCase))
    {
        ctx.Response.StatusCode = 404;
        return;
    }
    var route = seg[^2].ToLowerInvariant() + "/" + seg[^1].ToLowerInvariant();
    var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : null;
    string P(string name) => ctx.Request.Query.ContainsKey(name) ? ctx.Request.Query[name].ToString() : form?[name].ToString();
    async Task<string> Body() => await new StreamReader(ctx.Request.Body, Encoding.UTF8).ReadToEndAsync();
    Encoding Enc() => Encoding.GetEncoding(int.Parse(P("codepage")));
    Task Json(object value) { ctx.Response.ContentType = "application/json; charset=utf-8"; return ctx.Response.WriteAsync(JsonSerializer.Serialize(value, json)); }
    Task Text(string text) { ctx.Response.ContentType = "text/plain; charset=utf-8"; return ctx.Response.WriteAsync(text, new UTF8Encoding(false)); }
    Task Bytes(byte[] data) { ctx.Response.ContentType = "application/octet-stream"; return ctx.Response.Body.WriteAsync(data).AsTask(); }

    try
    {
        if (route == "share/getnames")
        {
            await Json(Directory.GetDirectories(root).Select(Path.GetFileName).OrderBy(n => n).ToArray());
            return;
        }
        if (route == "share/use")
        {
            var name = P("shareName") ?? "";
            if (name.Length == 0 || name.IndexOfAny(['/', '\\']) >= 0 || name == ".." || !Directory.Exists(Path.Combine(root, name)))
                throw new DirectoryNotFoundException($"Share \"{name}\" not found.");
            if (P("login") != login || P("password") != password)
                throw new UnauthorizedAccessException("Wrong login or password.");
            var id = Guid.NewGuid().ToString("N");
            sessions[id] = Path.Combine(root, name);
            ctx.Response.Cookies.Append("ShareSession", id);
            return;
        }
        if (route == "share/unuse")
        {
            if (ctx.Request.Cookies.TryGetValue("ShareSession", out var old))
                sessions.TryRemove(old, out _);
            return;
        }

        if (!ctx.Request.Cookies.TryGetValue("ShareSession", out var sid) || !sessions.TryGetValue(sid, out var share))
        {
            ctx.Response.StatusCode = 401;
            await Text("No share in use: call api/Share/Use first.");
            return;
        }
        // Share-relative path in, full path out; a path may not leave its share.
        string F(string name)
        {
            var full = Path.GetFullPath(Path.Combine(share, (P(name) ?? "").Replace('\\', '/').TrimStart('/')));
            if (full != share && !full.StartsWith(share + Path.DirectorySeparatorChar))
                throw new UnauthorizedAccessException($"Path \"{P(name)}\" is outside the share.");
            return full;
        }
        string Rel(string full) { var r = Path.GetRelativePath(share, full).Replace('\\', '/'); return r == "." ? "" : r; }
        object FileDto(string full, bool checksum)
        {
            var fi = new FileInfo(full);
            return new
            {
                Attributes = fi.Exists ? Attributes(full) : 0,
                CreationTime = fi.CreationTimeUtc, DirectoryName = Rel(fi.DirectoryName!), fi.Exists, fi.Extension,
                FullName = Rel(full), fi.IsReadOnly, LastAccessTime = fi.LastAccessTimeUtc, LastWriteTime = fi.LastWriteTimeUtc,
                Length = fi.Exists ? fi.Length : 0, fi.Name,
                Checksum = fi.Exists && checksum ? Convert.ToHexStringLower(MD5.HashData(File.ReadAllBytes(full))) : null,
            };
        }
        object DirDto(string full)
        {
            var di = new DirectoryInfo(full);
            return new
            {
                Attributes = di.Exists ? di.Attributes : 0, CreationTime = di.CreationTimeUtc, di.Exists, di.Extension,
                FullName = Rel(full), LastAccessTime = di.LastAccessTimeUtc, LastWriteTime = di.LastWriteTimeUtc, di.Name,
            };
        }
        SearchOption Opt() => Enum.Parse<SearchOption>(P("searchOption") ?? "TopDirectoryOnly");
        string Pattern() => string.IsNullOrEmpty(P("searchPattern")) ? "*" : P("searchPattern");

        switch (route)
        {
            case "file/fileinfo": await Json(FileDto(F("path"), bool.Parse(P("calcChecksum") ?? "false"))); break;
            case "file/appendalllines": File.AppendAllLines(F("path"), (await Body()).Split('\n'), Enc()); break;
            case "file/appendalltext": File.AppendAllText(F("path"), await Body(), Enc()); break;
            case "file/copy": File.Copy(F("sourceFileName"), F("destFileName"), bool.Parse(P("overwrite") ?? "false")); break;
            case "file/move": File.Move(F("sourceFileName"), F("destFileName")); break;
            case "file/replace":
                File.Replace(F("sourceFileName"), F("destFileName"), string.IsNullOrEmpty(P("backupFileName")) ? null : F("backupFileName"),
                    bool.Parse(P("ignoreMetadataErrors") ?? "false"));
                break;
            case "file/delete": File.Delete(F("path")); break;
            case "file/exists": await Json(File.Exists(F("path"))); break;
            case "file/encrypt": Crypt(F("path"), true); break;
            case "file/decrypt": Crypt(F("path"), false); break;
            // Answered as the enum's text, not JSON: the client parses it with Enum.Parse.
            case "file/getattributes": await Text(Attributes(F("path")).ToString()); break;
            case "file/getcreationtime": await Json(File.GetCreationTimeUtc(F("path"))); break;
            case "file/getlastaccesstime": await Json(File.GetLastAccessTimeUtc(F("path"))); break;
            case "file/getlastwritetime": await Json(File.GetLastWriteTimeUtc(F("path"))); break;
            case "file/openread":
            case "file/opentext":
                using (var fs = File.OpenRead(F("path")))
                {
                    ctx.Response.ContentType = route == "file/opentext" ? "text/plain" : "application/octet-stream";
                    ctx.Response.ContentLength = fs.Length;
                    await fs.CopyToAsync(ctx.Response.Body);
                }
                break;
            case "file/openwrite":
                using (var fs = File.Create(F("path")))
                    await ctx.Request.Body.CopyToAsync(fs);
                break;
            case "file/readbytes":
                using (var fs = File.OpenRead(F("path")))
                {
                    var begin = long.Parse(P("beginByte"));
                    var count = Math.Max(0, Math.Min(fs.Length - begin, string.IsNullOrEmpty(P("lenght")) ? long.MaxValue : long.Parse(P("lenght"))));
                    var data = new byte[count];
                    fs.Position = begin;
                    fs.ReadExactly(data);
                    await Bytes(data);
                }
                break;
            case "file/readallbytes": await Bytes(File.ReadAllBytes(F("path"))); break;
            // Lines travel joined by '\n'; text always goes back as UTF-8 whatever the file's code page.
            case "file/readalllines": await Text(string.Join('\n', File.ReadAllLines(F("path"), Enc()))); break;
            case "file/readalltext": await Text(File.ReadAllText(F("path"), Enc())); break;
            case "file/writeallbytes":
                using (var fs = File.Create(F("path")))
                    await ctx.Request.Body.CopyToAsync(fs);
                break;
            case "file/writealllines": File.WriteAllLines(F("path"), (await Body()).Split('\n'), Enc()); break;
            case "file/writealltext": File.WriteAllText(F("path"), await Body(), Enc()); break;

            case "directory/directoryinfo": await Json(DirDto(F("path"))); break;
            case "directory/createdirectory": await Json(DirDto(Directory.CreateDirectory(F("path")).FullName)); break;
            case "directory/delete": Directory.Delete(F("path"), bool.Parse(P("recursive") ?? "false")); break;
            case "directory/exists": await Json(Directory.Exists(F("path"))); break;
            case "directory/getcreationtime": await Json(Directory.GetCreationTimeUtc(F("path"))); break;
            case "directory/getlastaccesstime": await Json(Directory.GetLastAccessTimeUtc(F("path"))); break;
            case "directory/getlastwritetime": await Json(Directory.GetLastWriteTimeUtc(F("path"))); break;
            case "directory/getdirectories": await Json(Directory.GetDirectories(F("path"), Pattern(), Opt()).Select(Rel).ToArray()); break;
            case "directory/getdirectoryinfos": await Json(Directory.GetDirectories(F("path"), Pattern(), Opt()).Select(DirDto).ToArray()); break;
            case "directory/getfiles": await Json(Directory.GetFiles(F("path"), Pattern(), Opt()).Select(Rel).ToArray()); break;
            case "directory/getfileinfos":
                var sums = bool.Parse(P("calcChecksum") ?? "false");
                await Json(Directory.GetFiles(F("path"), Pattern(), Opt()).Select(f => FileDto(f, sums)).ToArray());
                break;
            case "directory/move": Directory.Move(F("sourceDirName"), F("destDirName")); break;
            default: ctx.Response.StatusCode = 404; await Text($"No action {route}."); break;
        }
    }
    catch (Exception e) when (!ctx.Response.HasStarted)
    {
        ctx.Response.StatusCode = e switch
        {
            FileNotFoundException or DirectoryNotFoundException => 404,
            UnauthorizedAccessException => 403,
            ArgumentException or FormatException => 400,
            IOException => 409,
            _ => 500,
        };
        await Text(e.GetType().Name + ": " + e.Message);
    }
});

app.Run();

// Stand-in for server-side file encryption (NTFS EFS, which Linux lacks): the file is AES-encrypted in
// place with the stub's key behind a marker, and reported with FileAttributes.Encrypted until decrypted.
FileAttributes Attributes(string full)
{
    // The Encrypted flag is read from the file's first bytes rather than from file-system
    // metadata, so any file whose content starts with Marker is reported as encrypted, even if
    // file/encrypt never touched it.
    var a = File.GetAttributes(full);
    return IsEncrypted(full) ? a | FileAttributes.Encrypted : a;
}

bool IsEncrypted(string full)
{
    using var fs = File.OpenRead(full);
    var head = new byte[Marker.Length];
    return fs.Read(head) == head.Length && head.AsSpan().SequenceEqual(Marker);
}

void Crypt(string full, bool encrypt)
{
    if (IsEncrypted(full) == encrypt)
        return;
    using var aes = Aes.Create();
    aes.Key = key;
    var data = File.ReadAllBytes(full);
    // Unlike File.Encrypt on NTFS, where the owner goes on reading plain content, the file's bytes
    // themselves are replaced by Marker, the 16-byte IV and the CBC ciphertext, so every read
    // route returns those bytes until file/decrypt runs.
    if (encrypt)
    {
        aes.GenerateIV();
        File.WriteAllBytes(full, [.. Marker, .. aes.IV, .. aes.EncryptCbc(data, aes.IV)]);
    }
    else
    {
        var iv = data.AsSpan(Marker.Length, 16).ToArray();
        File.WriteAllBytes(full, aes.DecryptCbc(data.AsSpan(Marker.Length + 16), iv));
    }
}

partial class Program
{
    static readonly byte[] Marker = "ENCRYPTED-BY-SHARE-STUB\n"u8.ToArray();
}

// Writes dates as JavaScriptSerializer reads them: "\/Date(milliseconds since 1970 UTC)\/".
class MsDateConverter : JsonConverter<DateTime>
{
    public override DateTime Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options) => throw new NotSupportedException();

    public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options) =>
        writer.WriteRawValue($"\"\\/Date({new DateTimeOffset(value.ToUniversalTime()).ToUnixTimeMilliseconds()})\\/\"", true);
}
