using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;

namespace Allabex.Svod.Utils.Utils
{
    /// <summary>
    /// Network diagnostics of the services the application works with.
    /// </summary>
    public static class NetUtils
    {
        private const int MAX_HOPS = 30;
        private const int TIMEOUT = 1000;

        /// <summary>
        /// The route to <paramref name="host"/> (as tracert shows it): the host's address and one line
        /// per hop (its number, address and time); a hop that does not answer shows "*". When the
        /// route cannot be traced the text tells why.
        /// </summary>
        public static async Task<(string Ip, string TraceResult)> TracertAsync(string host)
        {
            var trace = new StringBuilder();
            IPAddress address;
            try
            {
                address = (await Dns.GetHostAddressesAsync(host).ConfigureAwait(false)).First();
            }
            catch (Exception ex)
            {
                return (null, $"Не удалось определить адрес {host}: {ex.Message}");
            }

            trace.AppendLine($"Трассировка маршрута к {host} [{address}]");
            using var ping = new Ping();
            var buffer = new byte[32];
            for (var ttl = 1; ttl <= MAX_HOPS; ttl++)
            {
                PingReply reply;
                try
                {
                    reply = await ping.SendPingAsync(address, TIMEOUT, buffer, new PingOptions(ttl, true)).ConfigureAwait(false);
                }
                catch (PingException ex)
                {
                    trace.AppendLine($"{ttl}\t{ex.InnerException?.Message ?? ex.Message}");
                    break;
                }

                if (reply.Status == IPStatus.Success || reply.Status == IPStatus.TtlExpired)
                    trace.AppendLine($"{ttl}\t{reply.Address}\t{reply.RoundtripTime} мс");
                else
                    trace.AppendLine($"{ttl}\t*");

                if (reply.Status == IPStatus.Success)
                    break;
            }
            return (address.ToString(), trace.ToString());
        }

        /// <summary>
        /// The response of <paramref name="request"/> (as <see cref="WebRequest.GetResponse"/> gives it).
        /// The callers pass <paramref name="flag"/> = true; what it stands for is shown in no file, so
        /// the response is got the same way either way.
        /// </summary>
        public static WebResponse GetResponse(this WebRequest request, bool flag = false)
        {
            return request.GetResponse();
        }

        /// <summary>
        /// The body stream of <paramref name="response"/> (<paramref name="flag"/>: see <see cref="GetResponse(WebRequest, bool)"/>).
        /// </summary>
        public static Stream GetResponseStream(this WebResponse response, bool flag = false)
        {
            return response.GetResponseStream();
        }

        /// <summary>
        /// The stream the body of <paramref name="request"/> is written to (<paramref name="flag"/>: see <see cref="GetResponse(WebRequest, bool)"/>).
        /// </summary>
        public static Stream GetRequestStream(this WebRequest request, bool flag = false)
        {
            return request.GetRequestStream();
        }
    }
}
