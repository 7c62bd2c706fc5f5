/*
 * Hosts the WCF update service inside a System.Web application domain built over a temp site
 * folder and calls it over basicHttpBinding. The test first writes the site folder: assemblies in
 * bin, Global.asax, a web.config with the storage location, and one version file. It then creates
 * the domain, whose WcfSite starts the application with one request, waits for the application's
 * default update service and opens a ServiceHost on a free port. The finally blocks abort the
 * channel, close the host, unload the domain and delete the folder with retries.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using Allabex.WCF.UpdateService;
using Xunit;

namespace Allabex.UpdateService.Mono.Tests
{
    /// <summary>
    /// The WCF update service of 034 (Allabex.WCF.UpdateService.UpdateService, PerCall), which no test ran. As a .svc of
    /// the site would, it is opened in the application domain of the System.Web site, whose start builds the update
    /// service every call binds to, and is called through its own contract over basicHttpBinding.
    /// </summary>
    public class SiteWcfUpdateServiceTests
    {
        [Fact]
        public void WcfService_ServesTheApplicationsVersionsAndFilesOfTheSite()
        {
            var dir = Path.Combine(Path.GetTempPath(), "us034wcf-" + Guid.NewGuid().ToString("N"));
            var updates = Path.Combine(dir, "App_Data", "UPDATES");
            Directory.CreateDirectory(Path.Combine(dir, "bin"));
            // The new application domain loads its assemblies from the site's bin folder,
            // WcfSite's among them.
            foreach (var dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                File.Copy(dll, Path.Combine(dir, "bin", Path.GetFileName(dll)));
            Directory.CreateDirectory(Path.Combine(updates, "App", "1.0.0.0"));
            File.WriteAllText(Path.Combine(updates, "App", "1.0.0.0", "a.txt"), "hello world");
            File.WriteAllText(Path.Combine(dir, "Global.asax"), "<%@ Application Inherits=\"Allabex.UpdateService.WebApplication\" Language=\"C#\" %>");
            File.WriteAllText(Path.Combine(dir, "web.config"), @"<configuration><appSettings>
  <add key=""Storage.Location"" value=""" + updates + @""" />
</appSettings><system.web>
  <httpModules><remove name=""UrlRoutingModule-4.0"" /></httpModules>
  <httpHandlers><add verb=""*"" path=""sm.ashx"" type=""Allabex.UpdateService.ServiceMonitorHandler, Allabex.UpdateService"" /></httpHandlers>
</system.web></configuration>");
            // Lets the freshly written web.config and Global.asax settle before the application
            // starts, as SiteFixture does.
            Thread.Sleep(2000);

            // Port 0 gives a free loopback port, released at once for the ServiceHost to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/UpdateService";
            listener.Stop();

            // Creates an application domain rooted at dir and returns a proxy to a WcfSite living
            // in it, so Open and Close run inside the site's domain.
            var site = (WcfSite)ApplicationHost.CreateApplicationHost(typeof(WcfSite), "/", dir);
            try
            {
                site.Open(address);
                var factory = new ChannelFactory<IUpdateService>(new BasicHttpBinding(), address);
                try
                {
                    var service = factory.CreateChannel();
                    Assert.Equal(new[] { "App" }, service.GetApplicationNames());
                    Assert.Equal(new[] { "1.0.0.0" }, service.GetAvailableUpdateVersions("App"));
                    var file = service.GetUpdateFile("App", new Version(1, 0, 0, 0), "a.txt", false);
                    Assert.Equal("hello world", Encoding.UTF8.GetString(file.Content));
                    // Bytes 6 to 10 of "hello world", both ends inclusive, are "world".
                    Assert.Equal("world", Encoding.UTF8.GetString(service.GetFilePart("App", new Version(1, 0, 0, 0), "a.txt", 6, 10)));
                }
                finally
                {
                    factory.Abort();
                }
            }
            finally
            {
                site.Close();
                // The unloading domain may still hold files in the folder, so deletion is tried up
                // to 10 times 500 ms apart. After the tenth failure the loop ends and the folder
                // stays, without an exception.
                for (int attempt = 1; attempt <= 10; attempt++)
                {
                    try
                    {
                        Directory.Delete(dir, true);
                        break;
                    }
                    catch (IOException)
                    {
                        Thread.Sleep(500);
                    }
                }
            }
        }

        /// <summary>
        /// The site's application domain: its first request starts the application, then the WCF service is opened.
        /// </summary>
        public sealed class WcfSite : MarshalByRefObject
        {
            private ServiceHost host;

            public void Open(string address)
            {
                // A request to the monitor handler is the domain's first request, which starts the
                // application. Its output goes to a discarded writer.
                HttpRuntime.ProcessRequest(new SimpleWorkerRequest("sm.ashx", "", new StringWriter()));
                // Waits up to about 30 seconds for the application's start to set DefaultInstance.
                // If it stays null, the host is opened anyway.
                for (int i = 0; i < 300 && Allabex.UpdateService.UpdateService.DefaultInstance == null; i++)
                    Thread.Sleep(100);
                // The host is given the service type rather than an instance, so WCF creates the
                // service objects itself.
                host = new ServiceHost(typeof(Allabex.WCF.UpdateService.UpdateService));
                host.AddServiceEndpoint(typeof(IUpdateService), new BasicHttpBinding(), address);
                host.Open();
            }

            public void Close()
            {
                if (host != null)
                    host.Close();
                // Unloads the site's domain after the host has closed.
                HttpRuntime.UnloadAppDomain();
            }

            public override object InitializeLifetimeService()
            {
                // Null gives the remote object no lease, so the proxy held by the test stays
                // usable however long the test runs.
                return null;
            }
        }
    }
}
