/*
 * Listens on a free loopback port and runs a minimal SMTP dialogue per connection. It answers 250
 * to every command except DATA and QUIT, and collects each DATA body into Messages for tests to
 * parse.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Allabex.Services.Tests;

/// <summary>Stands in for the SMTP server on 127.0.0.1: accepts every message and keeps its text.</summary>
sealed class SmtpListener : IDisposable
{
    /// <summary>
    /// Port 0 lets the OS pick a free port; Port reads the one it assigned.
    /// </summary>
    readonly TcpListener m_listener = new(IPAddress.Loopback, 0);
    public readonly ConcurrentQueue<string> Messages = new();
    public int Port => ((IPEndPoint)m_listener.LocalEndpoint).Port;

    public SmtpListener()
    {
        m_listener.Start();
        // The accept loop is started and not awaited; it runs until Dispose stops the listener.
        _ = AcceptAsync();
    }

    async Task AcceptAsync()
    {
        // Each client is handled without awaiting, so connections are served concurrently.
        // Stopping the listener makes the accept throw one of the two caught exceptions, which
        // ends the loop quietly.
        try { while (true) _ = Handle(await m_listener.AcceptTcpClientAsync()); }
        catch (ObjectDisposedException) { }
        catch (SocketException) { }
    }

    async Task Handle(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            // AutoFlush sends every reply at once, and the CRLF line ending is what SMTP requires.
            var writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
            await writer.WriteLineAsync("220 localhost");
            string line;
            while ((line = await reader.ReadLineAsync()) != null)
            {
                // The verb is the first space-separated token, compared case-insensitively.
                var verb = line.Split(' ')[0].ToUpperInvariant();
                if (verb == "QUIT") { await writer.WriteLineAsync("221 bye"); return; }
                if (verb == "DATA")
                {
                    await writer.WriteLineAsync("354 go on");
                    var data = new StringBuilder();
                    // Reads up to the lone "." line. A line starting with ".." loses one dot,
                    // which undoes SMTP dot-stuffing, and lines are joined again with CRLF.
                    while ((line = await reader.ReadLineAsync()) != null && line != ".")
                        data.Append(line.StartsWith("..") ? line[1..] : line).Append("\r\n");
                    Messages.Enqueue(data.ToString());
                    await writer.WriteLineAsync("250 queued");
                }
                else
                    await writer.WriteLineAsync("250 ok");
            }
        }
    }

    public void Dispose() => m_listener.Stop();
}
