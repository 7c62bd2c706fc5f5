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
        /// The route to <paramref name="host"/> as <see cref="TracertAsync"/> gives it, for the hops
        /// <paramref name="firstHop"/> to <paramref name="maxHops"/>, waiting <paramref name="timeout"/> ms for
        /// each answer and asking a silent hop up to <paramref name="attempts"/> times; <paramref name="ip"/>:
        /// the host's address (null when it cannot be resolved). The caller passes two flags and two further
        /// values (true, false, null, null); what they stand for is shown in no file, so the route is traced
        /// the same way whatever they are.
        /// </summary>
        public static string Tracert(string host, out string ip, int firstHop, int maxHops, int timeout, bool flag1, bool flag2,
            int attempts, object value1, object value2)
        {
            var trace = new StringBuilder();
            IPAddress address;
            try
            {
                address = Dns.GetHostAddresses(host).First();
            }
            catch (Exception ex)
            {
                ip = null;
                return $"Не удалось определить адрес {host}: {ex.Message}";
            }

            ip = address.ToString();
            trace.AppendLine($"Трассировка маршрута к {host} [{address}]");
            using var ping = new Ping();
            var buffer = new byte[32];
            for (var ttl = firstHop; ttl <= maxHops; ttl++)
            {
                PingReply reply = null;
                try
                {
                    for (var attempt = 0; attempt < Math.Max(attempts, 1); attempt++)
                    {
                        reply = ping.Send(address, timeout, buffer, new PingOptions(ttl, true));
                        if (reply.Status == IPStatus.Success || reply.Status == IPStatus.TtlExpired)
                            break;
                    }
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
            return trace.ToString();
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
