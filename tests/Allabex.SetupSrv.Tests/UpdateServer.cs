// In-test stand-in for the update server (SrvUpdateService/Update.mvc): an HttpListener on
// 127.0.0.1 that answers the routes the client calls from the files of a real folder.
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace Allabex.SetupSrv.Tests;

/// <summary>
/// Starts listening as soon as it is built, on a port picked at that moment. Tests fill Root
/// through Put and read InstallInfo afterwards. Dispose stops the listener and deletes Root.
/// </summary>
public sealed class UpdateServer : IDisposable
{
    private readonly HttpListener _listener = new();
    public string Root { get; } = Directory.CreateTempSubdirectory("setupsrv-").FullName;
    public string Url { get; }
    /// <summary>
    /// Holds one "guid:state:dbms" string per SaveInstallInfo call. It is filled on the listener's
    /// task and read by tests, so adds are made under a lock on the list itself.
    /// </summary>
    public List<string> InstallInfo { get; } = new();

    /// <summary>
    /// Without the code-page provider, Encoding.GetEncoding(1251) throws on .NET, and Put and
    /// GetPackageList depend on it.
    /// </summary>
    static UpdateServer() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

    public UpdateServer()
    {
        // Binding port 0 lets the OS choose a free port. The listener is then stopped so that
        // HttpListener can claim that port under a prefix ending in "/".
        var port = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        port.Start();
        Url = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/";
        port.Stop();
        _listener.Prefixes.Add(Url);
        _listener.Start();
        // Requests are handled one at a time on a background task. Each one is answered and closed
        // before the next is awaited.
        _ = Task.Run(async () =>
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                // GetContextAsync throws once Dispose closes the listener, and that ends the loop.
                try { ctx = await _listener.GetContextAsync(); } catch { return; }
                // A failure in Answer, such as a missing packages folder in GetPackageList, turns
                // into a 500. The response is still closed.
                try { Answer(ctx); } catch { ctx.Response.StatusCode = 500; }
                ctx.Response.Close();
            }
        });
    }

    /// <summary>
    /// Text is stored as code page 1251 bytes, the same encoding GetPackageList uses to read the
    /// ini files back.
    /// </summary>
    public void Put(string relativeName, string text) => Put(relativeName, Encoding.GetEncoding(1251).GetBytes(text));

    public void Put(string relativeName, byte[] data)
    {
        var path = Path.Combine(Root, relativeName);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllBytes(path, data);
    }

    /// <summary>
    /// Only GetXpksFileList maps its dbms name to a folder code. For example, dbmsType=postgre
    /// lists xpks/2, and an unknown value is used as the folder name unchanged. The other xpks
    /// routes use q["dbms"] as given.
    /// </summary>
    private static string Code(string dbms) => dbms switch { "mssql" => "0", "oracle" => "1", "postgre" => "2", _ => dbms };

    private void Answer(HttpListenerContext ctx)
    {
        var q = ctx.Request.QueryString;
        // Strips the service prefix so only the action name is left. Paths without the prefix
        // match no case, fall to null, and get a 404.
        var route = ctx.Request.Url!.AbsolutePath.Replace("/SrvUpdateService/Update.mvc/", "");
        string file(string p) => Path.Combine(Root, p);
        // Every route maps query values to a path under Root. Read yields null for a missing file,
        // which becomes a 404. Hash yields an empty body with status 200 instead. GetPackageList
        // joins the text of each setupsrv.ini containing both "packagetype=<packageType>" and
        // "dbmsType=<dbms>", separated by \x01.
        byte[]? body = route switch
        {
            "GetHash_New" => Hash(file($"packages/{q["guid"]}/{q["fileName"]}")),
            "GetFile_New" => Read(file($"packages/{q["guid"]}/{q["fileName"]}")),
            "GetPackageInfo" => Read(file($"packages/{q["guid"]}/setupsrv.ini")),
            "GetPackageList" => Encoding.GetEncoding(1251).GetBytes(string.Join("\x01",
                Directory.GetFiles(file("packages"), "setupsrv.ini", SearchOption.AllDirectories)
                    .Select(f => File.ReadAllText(f, Encoding.GetEncoding(1251)))
                    .Where(t => t.Contains($"packagetype={q["packageType"]}") && t.Contains($"dbmsType={q["dbms"]}")))),
            "GetProducts" => Read(file($"products{q["dbms"]}.txt")),
            "GetXpksFileList" => Encoding.GetEncoding(1251).GetBytes(string.Join("\n",
                Directory.GetFiles(file($"xpks/{Code(q["dbmsType"]!)}"), "*", SearchOption.AllDirectories)
                    .Select(f => Path.GetRelativePath(file($"xpks/{Code(q["dbmsType"]!)}"), f)))),
            "GetXpksHash" => Hash(file($"xpks/{q["dbms"]}/{q["fileName"]}")),
            "GetXPKSFile" => Read(file($"xpks/{q["dbms"]}/{q["fileName"]}")),
            "GetXPKSInfo" => Read(file($"xpks/{q["dbms"]}/{q["path"]}/xpksinfo.ini")),
            "GetSharedHashActual" => Hash(file($"shared/{q["fileName"]}")),
            "GetSharedFileActual" => Read(file($"shared/{q["fileName"]}")),
            "SaveInstallInfo" => Save($"{q["guid"]}:{q["state"]}:{q["dbms"]}"),
            _ => null
        };
        // Null means either an unknown route or a missing file, and both are answered the same
        // way.
        if (body == null)
        {
            ctx.Response.StatusCode = 404;
            body = Encoding.UTF8.GetBytes("{\"message\":\"not found: " + route + "\"}");
        }
        ctx.Response.ContentLength64 = body.Length;
        ctx.Response.OutputStream.Write(body);
    }

    private static byte[]? Read(string path) => File.Exists(path) ? File.ReadAllBytes(path) : null;

    /// <summary>
    /// Produces the 40-character uppercase hex SHA-1 of the file as ASCII bytes, or an empty body
    /// when the file is absent.
    /// </summary>
    private static byte[] Hash(string path) =>
        Encoding.ASCII.GetBytes(File.Exists(path) ? Convert.ToHexString(SHA1.HashData(File.ReadAllBytes(path))) : "");

    /// <summary>
    /// An empty array, not null, so SaveInstallInfo is answered with status 200 and zero length.
    /// </summary>
    private byte[] Save(string info)
    {
        lock (InstallInfo) InstallInfo.Add(info);
        return Array.Empty<byte>();
    }

    public void Dispose()
    {
        // Closing the listener makes the pending GetContextAsync throw, which stops the background
        // loop before Root is removed.
        _listener.Close();
        Directory.Delete(Root, true);
    }
}
