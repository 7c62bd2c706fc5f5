extern alias upload;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;
using Allabex.WCF.Common;
using Allabex.WCF.Services.Configuration;
using upload::Allabex.WCF.UploadService;
using Xunit;
using WcfUploadService = upload::Allabex.WCF.UploadService.UploadService;

namespace Allabex.UpdateService.Mono.Tests
{
    /// <summary>
    /// The WCF upload service's (040) client sessions, which no other test ran: Connect opens one and hands its id back
    /// as the response's cookie, Disconnect finds it by the request's cookie and closes it.
    /// </summary>
    public partial class WcfUploadServiceTests
    {
        [Fact]
        public void Client_ConnectsWithASessionCookieAndDisconnectsByIt()
        {
            var events = new List<ConnectionEventArgs>();
            ConnectionEventHandler onEvent = (s, e) => events.Add(e);
            WcfUploadService.ClientConnected += onEvent;
            WcfUploadService.ClientDisconnected += onEvent;
            var server = new UploadServiceServer();
            server.Start();
            var factory = new ChannelFactory<IUploadService>(new BasicHttpBinding(), "http://127.0.0.1:8340/UploadService");
            try
            {
                var channel = factory.CreateChannel();
                Assert.True(channel.Connect(new ClientInfo()));
                string cookie = ConnectionManager.Sessions.Single().SessionId;
                using (new OperationContextScope((IContextChannel)channel))
                {
                    var request = new HttpRequestMessageProperty();
                    request.Headers[HttpRequestHeader.Cookie] = cookie;
                    OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = request;
                    channel.Disconnect();
                }
                Assert.Empty(ConnectionManager.Sessions);
                Assert.Equal(new[] { ConnectionAction.Connect, ConnectionAction.Disconnect }, events.Select(e => e.Action).ToArray());
            }
            finally
            {
                factory.Abort();
                server.Stop();
                WcfUploadService.ClientConnected -= onEvent;
                WcfUploadService.ClientDisconnected -= onEvent;
            }
        }
    }

    /// <summary>
    /// The System.Web update service (034) watching its settings file, which no other test ran: a change to
    /// updateservice.config stops the service and ends the application (the web server starts it anew on the next request);
    /// and its WSDL written by hand, served as it is.
    /// </summary>
    public class UpdateServiceSettingsWatchTests
    {
        [Fact]
        public void SettingsFileChange_StopsTheServiceAndEndsTheApplication()
        {
            var site = new SiteFixture();
            try
            {
                var config = Path.Combine(site.Dir, "updateservice.config");
                File.WriteAllText(config, "<configuration />");
                var user = new[] { "Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("user:pw")) };
                Assert.Contains("\"App\"", site.Post("/updateservice.ashx/GetAppNames", "", user).Text);
                // a WSDL written by hand into the site's root is served instead of the generated one
                File.WriteAllText(Path.Combine(site.Dir, "updateservice.wsdl"), "<definitions name=\"handmade\" />");
                Assert.Equal("<definitions name=\"handmade\" />", site.Host.Send("GET", "/updateservice.ashx?wsdl", null, null, null).Text);

                var log = Path.Combine(site.Dir, "App_Data", "LOGS", "updateservice.log");
                Assert.DoesNotContain("Остановка сервиса", File.ReadAllText(log));
                File.WriteAllText(config, "<configuration><appSettings /></configuration>");
                for (int i = 0; i < 50 && !File.ReadAllText(log).Contains("Остановка сервиса"); i++)
                    Thread.Sleep(200);
                Assert.Contains("Остановка сервиса", File.ReadAllText(log));
            }
            finally
            {
                try
                {
                    site.Dispose();
                }
                catch (AppDomainUnloadedException)
                {
                    Directory.Delete(site.Dir, true);
                }
            }
        }
    }
}
