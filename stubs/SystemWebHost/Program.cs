using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Mono.Unix;
using Mono.Unix.Native;

namespace SystemWebHost
{
    /// <summary>
    /// Stand-in for the web server (xsp4) of a System.Web site: serves the site folder over HTTP until Ctrl+C or kill.
    /// SystemWebHost.exe [--root DIR] [--address 127.0.0.1] [--port 8034]; the root is the site beside the program.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "--root", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site") }, { "--address", "127.0.0.1" }, { "--port", "8034" }
            };
            for (int i = 0; i + 1 < args.Length; i += 2)
                options[args[i]] = args[i + 1];

            using (var server = new WebServer(Path.GetFullPath(options["--root"]), options["--address"], int.Parse(options["--port"])))
            {
                Console.WriteLine("Serving {0} at {1}; Ctrl+C (or kill) stops.", server.Root, server.Prefix);
                UnixSignal.WaitAny(new[] { new UnixSignal(Signum.SIGINT), new UnixSignal(Signum.SIGTERM) });
            }
        }
    }

    /// <summary>
    /// Hands each request of an HttpListener to the site's application domain and its answer back. When the
    /// application ends (a changed web.config or settings file), the next request starts it anew, as xsp does.
    /// </summary>
    public sealed class WebServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private SiteHost host;

        public WebServer(string root, string address, int port)
        {
            Root = root;
            Prefix = string.Format("http://{0}:{1}/", address, port);
            host = SiteHost.Create(root);
            listener.Prefixes.Add(Prefix);
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public string Root { get; private set; }
        public string Prefix { get; private set; }
        public SiteHost Host { get { return host; } }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                var body = new MemoryStream();
                request.InputStream.CopyTo(body);
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string name in request.Headers)
                    headers[name] = request.Headers[name];

                SiteHost.Response answer;
                var current = host;
                try
                {
                    answer = current.Send(request.HttpMethod, request.RawUrl, request.ContentType, body.ToArray(), headers);
                }
                catch (AppDomainUnloadedException)
                {
                    lock (listener)
                    {
                        if (host == current)
                            host = SiteHost.Create(Root);
                    }
                    answer = host.Send(request.HttpMethod, request.RawUrl, request.ContentType, body.ToArray(), headers);
                }

                response.StatusCode = answer.Status;
                foreach (var header in answer.Headers)
                {
                    if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        response.ContentType = header.Value;
                    else if (!header.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase) && !header.Key.Equals("Transfer-Encoding", StringComparison.OrdinalIgnoreCase))
                        response.AddHeader(header.Key, header.Value);
                }
                response.ContentLength64 = answer.Body.Length;
                response.OutputStream.Write(answer.Body, 0, answer.Body.Length);
            }
            catch (Exception error)
            {
                Console.Error.WriteLine(error);
                response.Abort();
                return;
            }
            response.Close();
        }

        /// <summary>
        /// Stops listening and ends the application (Application_End), unloading its domain.
        /// </summary>
        public void Dispose()
        {
            listener.Close();
            var unloading = new SiteHost.Signal();
            try
            {
                host.Stop(unloading);
            }
            catch (AppDomainUnloadedException)
            {
                return;
            }
            // The domain unloads on Mono's "Domain unloader" thread once the application has ended: waits for that
            // thread to come and go, so the program ends after the application. A call into the domain while it
            // unloads crashes the runtime now and then, so none is made.
            unloading.Event.WaitOne(TimeSpan.FromSeconds(10));
            for (int i = 0; i < 200 && !UnloaderRuns(); i++)
                Thread.Sleep(10);
            for (int i = 0; i < 1000 && UnloaderRuns(); i++)
                Thread.Sleep(10);
        }

        private static bool UnloaderRuns()
        {
            foreach (var thread in Directory.GetDirectories("/proc/self/task"))
            {
                try
                {
                    if (File.ReadAllText(Path.Combine(thread, "comm")).Trim() == "Domain unloader")
                        return true;
                }
                catch (IOException)
                {
                }
            }
            return false;
        }
    }
}
