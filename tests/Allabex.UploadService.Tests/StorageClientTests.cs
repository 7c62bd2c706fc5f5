/*
 * Exercises FileStorageClient and FileLoaderGrpc against StorageServer from StorageServiceStub on
 * a local address. The tests cover uploads, lookups, downloads with numbered names on repeats,
 * token and checksum checks, a service under a path base, TLS with a self-signed certificate, and
 * reuse of cached copies. Start records the running server so DisposeAsync can stop it. Client
 * builds a client by hand instead of taking one from the provider, so each test picks its own
 * address, token and hash calculator. All files live under one folder per instance: "server" holds
 * the stored data, "local" holds client downloads, and "cache" is used by the loader.
 */
using Allabex.Images.FileLoader.Exceptions;
using Allabex.Images.FileLoader.Grpc;
using Allabex.Images.FileLoader.Settings;
using Allabex.Services.Common.SslPolicy;
using Allabex.StorageService.Client;
using Allabex.StorageService.Client.ClientFactory;
using Allabex.StorageService.Client.Configuration;
using Allabex.StorageService.Client.Exceptions;
using Allabex.StorageService.Client.Utils;
using Allabex.StorageService.Common.Interfaces;
using Allabex.WCF.UploadService.Common;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using StorageServiceStub;

namespace Allabex.UploadService.Tests;

/// <summary>
/// 030's gRPC client and 070's file loader against the storage stand-in on 127.0.0.1.
/// </summary>
public sealed class StorageClientTests : IAsyncLifetime
{
    /// <summary>
    /// Field initializers run once per test, because xUnit creates a new instance for each one.
    /// </summary>
    private readonly string dir = Directory.CreateTempSubdirectory("storage").FullName;
    private readonly ServiceProvider services = new ServiceCollection().AddLogging().ConfigureStorageServiceClient().BuildServiceProvider();
    private Microsoft.AspNetCore.Builder.WebApplication server;

    /// <summary>
    /// Returns the address the server reports; when pathBase is given, the caller appends the
    /// subpath to that address itself.
    /// </summary>
    private async Task<string> Start(string token = null, string pathBase = "")
    {
        var (app, address) = await StorageServer.StartAsync(Path.Combine(dir, "server"), token, pathBase);
        server = app;
        return address;
    }

    /// <summary>
    /// Each call makes a new client with its own settings. DownloadAsync writes under the "local"
    /// folder set as TempFileLocation, and the hash calculator is LightHashCalculator unless one is
    /// passed.
    /// </summary>
    private FileStorageClient Client(string address, string token, IHashCalculator hashCalculator = null) => new(
        services.GetRequiredService<ILogger<FileStorageClient>>(), hashCalculator ?? new LightHashCalculator(),
        services.GetRequiredService<StorageGrpcClientFactory>(), new FileStorageClientSettingsProvider())
    {
        FileStorageClientSettings = new() { Address = address, Schema = "Bearer", Token = token, TempFileLocation = Path.Combine(dir, "local") }
    };

    /// <summary>
    /// Files are written at the root of the test folder, so their plain names, such as a.txt,
    /// become the names they are stored under.
    /// </summary>
    private string LocalFile(string name, string text)
    {
        var path = Path.Combine(dir, name);
        File.WriteAllText(path, text);
        return path;
    }

    [Fact]
    public async Task Client_uploads_finds_downloads_and_deletes()
    {
        var client = Client(await Start(), "t");
        var id = await client.UploadAsync(LocalFile("a.txt", "stored text"));
        var found = await client.FindAsync(id);
        Assert.Equal("a.txt", found.Files[0].FileInfo.Name);
        // 11 is the byte length of "stored text", eleven single-byte characters.
        Assert.Equal(11, found.Files[0].FileInfo.Size);
        var local = await client.DownloadAsync(id);
        Assert.Equal(Path.Combine(dir, "local", "a.txt"), local);
        // The second download of the same id finds a.txt already present and writes a(1).txt,
        // leaving the first copy in place.
        Assert.Equal(Path.Combine(dir, "local", "a(1).txt"), await client.DownloadAsync(id));
        Assert.Equal("stored text", await new StreamReader(await client.DownloadStreamAsync(id)).ReadToEndAsync());
        Assert.True(await client.DeleteAsync(id));
        // After the delete, FindAsync returns an empty Files list instead of throwing.
        Assert.Empty((await client.FindAsync(id)).Files);
    }

    /// <summary>
    /// A storage service published in a subdirectory (behind a proxy) is reached at its address
    /// written with the closing slash: the method path was joined to it with two.
    /// </summary>
    [Fact]
    public async Task Client_reaches_a_service_in_a_subdirectory()
    {
        // Start returns the root address; the test itself appends "/storage/" with its closing
        // slash.
        var client = Client(await Start(pathBase: "/storage") + "/storage/", null);
        var id = await client.UploadAsync(LocalFile("d.txt", "in a folder"));
        Assert.Equal("in a folder", await new StreamReader(await client.DownloadStreamAsync(id)).ReadToEndAsync());
    }

    /// <summary>
    /// A file stored under a full path as its name is downloaded into the temp folder by its name alone, not to that path.
    /// </summary>
    [Fact]
    public async Task Client_downloads_a_file_named_by_a_full_path_into_its_temp_folder()
    {
        var client = Client(await Start(), "t");
        var source = LocalFile("e.txt", "named by path");
        await using var stream = File.OpenRead(source);
        // The stream overload is given the file's full path as its name, so the stored name is
        // that full path.
        var id = await client.UploadAsync(stream, source);
        Assert.Equal(Path.Combine(dir, "local", "e.txt"), await client.DownloadAsync(id));
    }

    /// <summary>
    /// A downloaded file is closed before its checksum is read: Windows opens no file for reading while a handle
    /// still writes it, which the calculator here stands in for by opening the file unshared.
    /// </summary>
    [Fact]
    public async Task Client_closes_the_downloaded_file_before_checking_it()
    {
        var address = await Start();
        var id = await Client(address, "t").UploadAsync(LocalFile("f.txt", "closed first"));
        // A second client with SoleReaderHashCalculator downloads the file; the download succeeds
        // only if the client has released its own handle on the file before hashing it.
        Assert.Equal(Path.Combine(dir, "local", "f.txt"), await Client(address, "t", new SoleReaderHashCalculator()).DownloadAsync(id));
    }

    /// <summary>
    /// Disposes the stream it is handed and reopens the file by name with FileShare.None, which
    /// fails while any other handle on the file is open; it then hashes through
    /// LightHashCalculator. The cast assumes the stream is a FileStream and throws for any other
    /// stream.
    /// </summary>
    private sealed class SoleReaderHashCalculator : IHashCalculator
    {
        public async Task<string> HashAsync(Stream dataStream, string algorithm, CancellationToken cancellationToken = default)
        {
            var path = ((FileStream)dataStream).Name;
            await dataStream.DisposeAsync();
            await using var alone = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None);
            return await new LightHashCalculator().HashAsync(alone, algorithm, cancellationToken);
        }
    }

    [Fact]
    public async Task Client_sends_the_token_and_checks_the_downloaded_hash()
    {
        var address = await Start("Bearer right");
        // The server expects "Bearer right", so a client holding "wrong" fails at upload with a
        // FileStorageClientException that carries the server's message.
        var error = await Assert.ThrowsAsync<FileStorageClientException>(() => Client(address, "wrong").UploadAsync(LocalFile("b.txt", "x")));
        Assert.Equal("Неверный токен.", error.Message);
        var client = Client(address, "right");
        var id = await client.UploadAsync(LocalFile("c.txt", "original"));
        // Overwrites the stored data file directly, named by the id plus ".data" in the server
        // folder, so its content no longer matches the checksum recorded at upload.
        File.WriteAllText(Path.Combine(dir, "server", id + ".data"), "tampered");
        error = await Assert.ThrowsAsync<FileStorageClientException>(() => client.DownloadStreamAsync(id));
        Assert.Equal("Контрольные суммы загруженного файла не соответствуют заявленным", error.Message);
        await Assert.ThrowsAsync<FileStorageClientException>(() => client.DownloadAsync(id));
        // Both the stream download and the file download fail, and neither leaves a file behind in
        // the local folder.
        Assert.Empty(Directory.GetFiles(Path.Combine(dir, "local")));
    }

    [Fact]
    public async Task Hash_calculator_and_token_provider_rules()
    {
        var hash = new LightHashCalculator();
        using var data = new MemoryStream("abc"u8.ToArray());
        // The second call names its algorithm by a dotted identifier instead of a name; an unknown
        // name throws a plain Exception whose message names it.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", await hash.HashAsync(data, "MD5"));
        Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", await hash.HashAsync(data, "1.3.14.3.2.2"));
        Assert.Equal("Hash function 'gost' not supported", (await Assert.ThrowsAsync<Exception>(() => hash.HashAsync(data, "gost"))).Message);
        var settings = new FileStorageClientSettingsProvider();
        settings.SetSettings(new() { Schema = "Bearer", Token = "t" });
        // TokenProvider joins Schema and Token with a space; with no settings set, it returns an
        // empty string.
        Assert.Equal("Bearer t", new TokenProvider(settings).GetToken(default));
        Assert.Equal("", new TokenProvider(new FileStorageClientSettingsProvider()).GetToken(default));
    }

    [Fact]
    public async Task FileLoaderGrpc_uploads_describes_and_downloads_into_its_cache()
    {
        var address = await Start("Bearer t");
        var loader = new FileLoaderGrpc(services.GetRequiredService<StorageGrpcClientFactory>(), services.GetRequiredService<FileStorageClient>(),
            null, new ServerCertificateValidator(), services.GetRequiredService<ILoggerFactory>());
        // A plain ImagesSettings object is not a GrpcStorageImagesSettings, and Initialize rejects
        // it with ImgStorageConfiguringException.
        Assert.Throws<ImgStorageConfiguringException>(() => loader.Initialize(new ImagesSettings()));
        loader.Initialize((ImagesSettings)new GrpcStorageImagesSettings
        {
            // FileMaxSize 100 is what makes the 101-byte upload at the end of this test return
            // null.
            StorageAddress = address, Schema = "Bearer", AccessToken = "t", PrimaryImagesDirectoryPath = Path.Combine(dir, "cache"), FileMaxSize = 100
        });
        Assert.True(await loader.StorageExistsAsync());
        var id = await loader.UploadAsync(LocalFile("scan.pdf", "pdf body"));
        var info = await loader.GetFileInfoAsync(id, true);
        // 8 is the length of "pdf body".
        Assert.Equal(("scan.pdf", 8L), (info.FileName, info.Size));
        var (path, cut, downloaded) = await loader.DownloadAsync(id);
        // The copy goes into the cache under its stored name, with the middle item false for this
        // 8-byte file, and it is left read-only.
        Assert.Equal((Path.Combine(dir, "cache", "scan.pdf"), false, true), (path, cut, downloaded));
        Assert.True(new FileInfo(path).IsReadOnly);
        // An unknown id returns null instead of throwing.
        Assert.Null(await loader.GetFileInfoAsync(Guid.NewGuid().ToString("N"), true));
        Assert.Null(await loader.UploadFileStreamAsync(new TransferFileInfo { FileName = "big.pdf", Size = 101 }, Stream.Null, true));
    }

    [Fact]
    public async Task FileLoaderGrpc_uploads_a_named_file_and_streams_it_back()
    {
        var address = await Start("Bearer t");
        var loader = new FileLoaderGrpc(services.GetRequiredService<StorageGrpcClientFactory>(), services.GetRequiredService<FileStorageClient>(),
            null, new ServerCertificateValidator(), services.GetRequiredService<ILoggerFactory>());
        // No cache folder is set here, because this test only streams.
        loader.Initialize((ImagesSettings)new GrpcStorageImagesSettings { StorageAddress = address, Schema = "Bearer", AccessToken = "t", FileMaxSize = 100 });
        // FileName holds the full local path, which is the file the loader uploads; the returned
        // link's FileName is then passed as the id to stream back.
        var link = await loader.UploadFileContentAsync(new TransferFileInfo { FileName = LocalFile("note.txt", "note body"), Size = 9 }, null);
        Assert.Equal("note body", await new StreamReader(await loader.DownloadStreamAsync(link.FileName)).ReadToEndAsync());
    }

    /// <summary>
    /// A file named as another one already in the cache (a numbered copy, generateNameIfExists as 045's
    /// DownloadFileAsync asks) is found again under the number the client gave it, not downloaded anew.
    /// </summary>
    [Fact]
    public async Task FileLoaderGrpc_reuses_the_numbered_copy_of_a_file_named_as_another()
    {
        var address = await Start("Bearer t");
        var loader = new FileLoaderGrpc(services.GetRequiredService<StorageGrpcClientFactory>(), services.GetRequiredService<FileStorageClient>(),
            null, new ServerCertificateValidator(), services.GetRequiredService<ILoggerFactory>());
        loader.Initialize((ImagesSettings)new GrpcStorageImagesSettings { StorageAddress = address, Schema = "Bearer", AccessToken = "t", PrimaryImagesDirectoryPath = Path.Combine(dir, "cache") });
        // Stored with MD5 checksums, which the loader compares its cached copies with.
        var client = Client(address, "t");
        // Both uploads use the same name, scan.pdf, with different content, and both store MD5
        // checksums.
        var first = await client.UploadAsync(LocalFile("scan.pdf", "first"), "md5", address, "Bearer t", null);
        var second = await client.UploadAsync(LocalFile("scan.pdf", "second"), "md5", address, "Bearer t", null);
        await loader.DownloadAsync(first, generateNameIfExists: true);
        // The first download takes scan.pdf in the cache, so the second one is written under a
        // numbered name, which path holds.
        var (path, _, _) = await loader.DownloadAsync(second, generateNameIfExists: true);

        var again = await loader.DownloadAsync(second, generateNameIfExists: true);

        // The third call returns that same numbered path with downloaded false, and the cache
        // still holds only two files, so the copy was found instead of being fetched again.
        Assert.Equal((path, false), (again.Item1, again.Item3));
        Assert.Equal(2, Directory.GetFiles(Path.Combine(dir, "cache")).Length);
    }

    /// <summary>
    /// A storage over TLS with a certificate of its own (self-signed, another host name) is reached: the loader trusts
    /// its address and the storage client's channels ask the host's validator (they took the default check and failed).
    /// </summary>
    [Fact]
    public async Task FileLoaderGrpc_trusts_the_certificate_of_its_storage()
    {
        // Builds a self-signed certificate for CN=storage, valid from a day ago to a day ahead,
        // which does not match the local address.
        using var rsa = System.Security.Cryptography.RSA.Create(2048);
        var request = new System.Security.Cryptography.X509Certificates.CertificateRequest("CN=storage", rsa,
            System.Security.Cryptography.HashAlgorithmName.SHA256, System.Security.Cryptography.RSASignaturePadding.Pkcs1);
        using var selfSigned = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        // The certificate is exported to PFX and loaded again from that PKCS#12 data, so the
        // server gets it together with its private key.
        using var certificate = System.Security.Cryptography.X509Certificates.X509CertificateLoader.LoadPkcs12(
            selfSigned.Export(System.Security.Cryptography.X509Certificates.X509ContentType.Pfx), null);
        var (app, address) = await StorageServer.StartAsync(Path.Combine(dir, "server"), "Bearer t", "", certificate);
        server = app;
        // A separate provider registers ServerCertificateValidator as a singleton
        // IServerCertificateValidator, so the storage client built from it and the loader use the
        // same validator.
        await using var host = new ServiceCollection().AddLogging().AddSingleton<IServerCertificateValidator, ServerCertificateValidator>()
            .ConfigureStorageServiceClient().BuildServiceProvider();
        var loader = new FileLoaderGrpc(host.GetRequiredService<StorageGrpcClientFactory>(), host.GetRequiredService<FileStorageClient>(),
            null, host.GetRequiredService<IServerCertificateValidator>(), host.GetRequiredService<ILoggerFactory>());
        loader.Initialize((ImagesSettings)new GrpcStorageImagesSettings { StorageAddress = address, Schema = "Bearer", AccessToken = "t" });

        var id = await loader.UploadAsync(LocalFile("tls.txt", "over tls"));

        // The address is https because a certificate was passed to StartAsync.
        Assert.StartsWith("https://", address);
        Assert.Equal("over tls", await new StreamReader(await loader.DownloadStreamAsync(id)).ReadToEndAsync());
    }

    public Task InitializeAsync() => Task.CompletedTask;

    public async Task DisposeAsync()
    {
        // The finally block deletes the temporary folder even when stopping the server or
        // disposing the provider throws.
        try
        {
            if (server != null) await server.DisposeAsync();
            await services.DisposeAsync();
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}
