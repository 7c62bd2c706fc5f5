using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using Xunit;

namespace Allabex.SMEV.Service.Tests;

/// <summary>
/// The periodic self-restart, the proxy of the SMEV 3 calls, an incoming
/// request loaded from a file.
/// </summary>
public sealed class RestartProxyAndFileLoadTests : IDisposable
{
    private readonly SmevDb m_db = new();
    private readonly ServiceRun m_run = new();

    public void Dispose()
    {
        m_run.Dispose();
        m_db.Dispose();
    }

    // The first pass only counts; the next, a minute later, stops the workers, starts the program anew
    // through the configured dotnet and ends this process with code 0.
    [Fact]
    public async Task Terminate_AfterItsIntervalStartsTheProgramAnewAndExits()
    {
        var script = Path.Combine(m_run.Folder, "dotnet.sh");
        var started = Path.Combine(m_run.Folder, "started.txt");
        File.WriteAllText(script, $"#!/bin/sh\necho \"$@\" > {started}\n");
        File.SetUnixFileMode(script, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        File.WriteAllText(Path.Combine(m_run.AppData, "appsettings.json"), JsonSerializer.Serialize(new
        {
            SmevServiceSettings = new
            {
                DbConnectionSettings = new[] { ServiceRun.Connection("SmevConnectionString", m_db) },
                MaintenanceServiceSettings = new { TerminateInterval = 1, EnableLogging = true, DotnetPath = script },
                Smev3Settings = Array.Empty<object>()
            }
        }));

        Assert.Equal(0, await m_run.RunAsync());

        Assert.Equal("Allabex.SMEV.Service2.dll", File.ReadAllText(started).Trim());
        Assert.Contains("Ожидание завершения потоков: потоки завершены", m_run.MainLog);
    }

    // A consumer whose settings name a proxy asks the exchange (its WSDL first) through that proxy.
    [Fact]
    public async Task Proxy_SmevCallsGoThroughTheConfiguredProxy()
    {
        using var certificate = new TestCertificate();
        m_db.SetExchange("http://smev3.test/ws", certificate.Serial, "ftp://127.0.0.1:2121");
        var proxy = new TcpListener(IPAddress.Loopback, 0);
        proxy.Start();
        var smev3 = ServiceRun.Smev3("SmevConnectionString", true, false, false);
        smev3["Proxy"] = new { Enabled = true, Host = "127.0.0.1", Port = ((IPEndPoint)proxy.LocalEndpoint).Port };
        m_run.WriteSettings(new[] { ServiceRun.Connection("SmevConnectionString", m_db) }, new[] { smev3 });
        m_run.Start();

        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(60));
        using var client = await proxy.AcceptTcpClientAsync(timeout.Token);
        var line = await new StreamReader(client.GetStream()).ReadLineAsync(timeout.Token);
        proxy.Stop();

        Assert.StartsWith("GET http://smev3.test/ws", line);
    }

    // A GetRequest reply kept in a file is stored as an incoming request of the given environment and processed
    // by its format (here the stove-heating request, saved by its procedure).
    [Fact]
    public async Task LoadSmev3Message_IncomingRequestFromTheFileIsStoredAndProcessed()
    {
        m_run.WriteSettings(new[] { ServiceRun.Connection("SmevConnectionString", m_db) }, Array.Empty<object>());
        var file = Path.Combine(m_run.Folder, "request.xml");
        File.WriteAllText(file, $@"<soap:Envelope xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/""><soap:Body>
<GetRequestResponse xmlns=""urn://x-artefacts-smev-gov-ru/services/message-exchange/types/1.2""><RequestMessage><Request Id=""SIGNED_BY_SMEV"">
<SenderProvidedRequestData Id=""SIGNED_BY_CONSUMER""><MessageID>{Guid.NewGuid()}</MessageID>
<MessagePrimaryContent xmlns=""urn://x-artefacts-smev-gov-ru/services/message-exchange/types/basic/1.2""><StoveHeatingRequest xmlns=""urn://x-artefacts-allabex-ru/stove-heating/1.0.1"" RequestID=""R1"" OKTMO=""45000000"" ISC=""I1""/></MessagePrimaryContent>
</SenderProvidedRequestData><ReplyTo>reply</ReplyTo></Request></RequestMessage></GetRequestResponse></soap:Body></soap:Envelope>");

        Assert.Equal(0, await m_run.RunAsync("load-smev3-message", "-f", file, "-e", "Prod"));

        Assert.Equal(new object?[] { 2, "reply" }, m_db.Query("select env_type, reply_to from dbo.smev_3_in_request").Single());
        Assert.Equal("R1", m_db.Scalar("select req_id from dbo.stove_heating3_request"));
    }
}
