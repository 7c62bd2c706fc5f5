using System;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using BytesRoad.Net.Ftp;

namespace Allabex.SMEV.Service
{
    /// <summary>
    /// Действие при подключении FTP клиента в пассивном режиме, сопровождающееся ответом с локальным IPv4.
    /// </summary>
    public class FtpClientPasvIPFix
    {
        private const string PASV = "PASV";
        private FtpClient       _ftpClient;
        private bool            _isPasvCommand;
        private readonly Uri    _ftpUri;

        /// <summary>
        /// Создание обработчика PASV.
        /// </summary>
        /// <param name="ftpClient">FTP-клиент.</param>
        /// <param name="ftpUri">Адрес подключения.</param>
        public FtpClientPasvIPFix(FtpClient ftpClient, Uri ftpUri)
        {
            if (null == ftpClient) throw new ArgumentNullException("ftpClient");
            if (null == ftpUri)    throw new ArgumentNullException("ftpUri");

            _ftpUri    = ftpUri;
            _ftpClient = ftpClient;
            _ftpClient.CommandSent      += FtpClient_CommandSent;
            _ftpClient.ResponseReceived += FtpClient_ResponseReceived;
        }

        private void FtpClient_CommandSent(object sender, CommandSentEventArgs e)
        {
            // Every command overwrites the flag, so only the response that directly follows a PASV
            // command gets rewritten.
            _isPasvCommand = PASV.Equals(e.Command, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// This handler must run before any other reader of PASV responses, since it edits the
        /// response in place.
        /// </summary>
        private void FtpClient_ResponseReceived(object sender, ResponseReceivedEventArgs e)
        {
            if (_isPasvCommand)
            {
                var rawResponce = ReplacePasvIP(e.Response.RawString, _ftpUri.DnsSafeHost);
                e.Response.SetResponse(rawResponce);
            }
        }

        /// <summary>
        /// Замена в PASV-ответе IP-адреса node.
        /// </summary>
        /// <param name="pasvResponse">Строка PASV-ответа.</param>
        /// <param name="host">Хост подключения.</param>
        /// <returns>Строка PASV-ответа с заменённым IP-адресом node.</returns>
        private static string ReplacePasvIP(string pasvResponse, string host)
        {
            // Пример строки PASV-ответа:
            // 227 Entering Passive Mode (10,36,8,75,116,208).
            var pasvRegex    = new Regex(@"^227.*[^\d](?<a1>\d{1,3}) *, *(?<a2>\d{1,3}) *, *(?<a3>\d{1,3}) *, *(?<a4>\d{1,3}) *, *(?<p1>\d{1,3}) *, *(?<p2>\d{1,3}).*");
            var ipRegex      = new Regex(@"^(?<a1>\d{1,3})\.(?<a2>\d{1,3})\.(?<a3>\d{1,3})\.(?<a4>\d{1,3})$");

            var pasvResult   = pasvRegex.Match(pasvResponse);
            if (!pasvResult.Success) throw new Exception($@"Строка ""{pasvResponse}"" не является строкой ответа PASV.");

            // The first resolved IPv4 address is used. If there is none, the ipRegex check
            // below throws.
            var ipv4Addrs    = Dns.GetHostAddresses(host);
            var ipv4Addr     = (Array.Find(ipv4Addrs, a => a.AddressFamily == AddressFamily.InterNetwork) ?? ipv4Addrs[0]).ToString();
            var ipResult     = ipRegex.Match(ipv4Addr);
            if (!ipResult.Success) throw new Exception($@"Адрес ""{ipv4Addr}"" не является IPv4.");

            var groupNames   = new[] {"a1", "a2", "a3", "a4"};
            var newPasv      = pasvResponse;

            foreach (var name in groupNames)
            {
                newPasv = pasvRegex.ReplaceGroup(newPasv, name, ipResult.Groups[name].Value);
            }
            return newPasv;
        }


        /// <summary>
        /// Отключает обработчик PASV.
        /// </summary>
        public void Close()
        {
            // Close must be called only once, because it sets the client to null and a second call
            // would throw.
            _ftpClient.CommandSent      -= FtpClient_CommandSent;
            _ftpClient.ResponseReceived -= FtpClient_ResponseReceived;
            _ftpClient = null;
        }
    }
}
