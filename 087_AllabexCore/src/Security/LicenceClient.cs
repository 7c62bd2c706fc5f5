using System;
using System.IO;
using System.Net;
using System.Text;

namespace Allabex.Core.Security
{
    /// <summary>
    /// Asks the licence server whether the product may run: GET {ServerUrl}?product=N&amp;version=V
    /// answers 200 when a licence is granted, else the reason of the refusal.
    /// </summary>
    public static class LicenceClient
    {
        /// <summary>
        /// Address of the licence server; from the environment variable ALLABEX_LICENCE_SERVER,
        /// else the local server. A web host's LicensingService:Url sets it at the start (118
        /// AddHttpLicensingClient), so its start check and this client ask one server.
        /// </summary>
        public static string ServerUrl { get; set; } =
            Environment.GetEnvironmentVariable("ALLABEX_LICENCE_SERVER") ?? "http://127.0.0.1:8078/licence";

        /// <summary>
        /// Asks for a licence of the product; an unreachable server refuses too.
        /// </summary>
        public static LicenceReply Check(ApplicationContextState.ProjectNumbers product, string version)
        {
            var url = string.Format("{0}?product={1}&version={2}", ServerUrl, (int)product, Uri.EscapeDataString(version ?? string.Empty));
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                using (var response = (HttpWebResponse)request.GetResponse())
                    return new LicenceReply(true, ReadText(response));
            }
            catch (WebException ex)
            {
                var response = ex.Response as HttpWebResponse;
                if (response != null)
                {
                    using (response)
                        return new LicenceReply(false, ReadText(response));
                }
                return new LicenceReply(false, string.Format("Сервер лицензий {0} недоступен: {1}", ServerUrl, ex.Message));
            }
        }

        private static string ReadText(HttpWebResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }
    }
}
