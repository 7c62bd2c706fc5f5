/*
 * Runs a minimal SMTP server on a loopback port the system picks, so tests can send mail and then
 * read what arrived. The constructor starts listening and launches the accept loop without
 * awaiting it. The loop serves one connection at a time, answers each command and, when a DATA
 * block ends, adds a recipients-and-body pair to Messages under a lock on the list itself.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// A mail server on 127.0.0.1 that takes every message (SMTP without extensions) and keeps its
    /// recipients and text.
    /// </summary>
    public sealed class SmtpSink : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port, which Port reads back once Start has run.
        /// </summary>
        readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);

        public List<(List<string> To, string Data)> Messages { get; } = new();

        public int Port => ((IPEndPoint)m_listener.LocalEndpoint).Port;

        public SmtpSink()
        {
            m_listener.Start();
            _ = AcceptAsync();
        }

        async Task AcceptAsync()
        {
            while (true)
            {
                using var client = await m_listener.AcceptTcpClientAsync();
                using var stream = client.GetStream();
                using var reader = new StreamReader(stream, Encoding.ASCII);
                using var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                await writer.WriteLineAsync("220 sink");
                var to = new List<string>();
                string line;
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    var command = line.ToUpperInvariant();
                    // The command is compared in upper case, but the address is cut from the
                    // original line, so its case stays: "rcpt to: <x>" gives "x".
                    if (command.StartsWith("RCPT TO:"))
                        to.Add(line.Substring(8).Trim(' ', '<', '>'));
                    if (command == "DATA")
                    {
                        await writer.WriteLineAsync("354 go on");
                        var data = new StringBuilder();
                        while ((line = await reader.ReadLineAsync()) != ".")
                            data.AppendLine(line);
                        lock (Messages)
                            Messages.Add((to, data.ToString()));
                        // Each message gets a new list, so the list already stored is not filled
                        // by the next transaction's RCPT lines.
                        to = new List<string>();
                    }
                    else if (command == "QUIT")
                    {
                        await writer.WriteLineAsync("221 bye");
                        break;
                    }
                    // Every other command gets 250, and so does DATA once its body is stored; QUIT
                    // has already left the loop by this point.
                    await writer.WriteLineAsync("250 ok");
                }
            }
        }

        public void Dispose() => m_listener.Stop();
    }
}
