using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Builder;

namespace Allabex.SMEV.Service.Tests;

/// <summary>
/// The SMEV 3 exchange stand-in (stubs/Smev3Server) on a free 127.0.0.1 port, with its file storage
/// folder (shared with the FTP stand-in the service uses).
/// </summary>
public sealed class Exchange : IAsyncDisposable
{
    private readonly WebApplication m_app;

    private Exchange(WebApplication app)
    {
        m_app = app;
    }

    public string ServiceUri => m_app.Urls.First() + "/smev3/ws";

    public static async Task<Exchange> StartAsync(string ftpRoot)
    {
        Directory.CreateDirectory(ftpRoot);
        var app = Smev3ServerStub.Smev3ServerApp.Build(new[]
        {
            "--Urls", "http://127.0.0.1:0", "--Version", "1.2", "--FtpRoot", ftpRoot,
            "--FtpUser", "smev", "--FtpPassword", "smev", "--RedeliverySeconds", "600"
        });
        await app.StartAsync();
        return new Exchange(app);
    }

    public async ValueTask DisposeAsync()
    {
        await m_app.StopAsync();
        await m_app.DisposeAsync();
    }
}

/// <summary>
/// A signing certificate (ECDSA P-256 with its key, as the GOST stand-in signs) in the current
/// user's personal store, where the service looks for it on this system; removed on dispose.
/// </summary>
public sealed class TestCertificate : IDisposable
{
    public TestCertificate()
    {
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var request = new CertificateRequest("CN=smev-service-test-" + Guid.NewGuid().ToString("N")[..8], key, HashAlgorithmName.SHA256);
        using var created = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        Certificate = X509CertificateLoader.LoadPkcs12(created.Export(X509ContentType.Pfx), null, X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.Exportable);
        using var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
        store.Open(OpenFlags.ReadWrite);
        store.Add(Certificate);
    }

    public X509Certificate2 Certificate { get; }

    public string Serial => Certificate.SerialNumber;

    public void Dispose()
    {
        using var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
        store.Open(OpenFlags.ReadWrite);
        store.Remove(Certificate);
        Certificate.Dispose();
    }
}
