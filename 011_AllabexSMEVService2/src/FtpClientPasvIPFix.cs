/*
 * Rewrites the address in PASV replies so the data connection targets the host named in the given
 * URI rather than the one the server advertised. The CommandSent handler records whether the last
 * command was PASV. The ResponseReceived handler rewrites a reply only when that flag is set, and
 * stores the result back into the event's response object. Close unsubscribes both handlers.
 */
using BytesRoad.Net.Ftp;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace Allabex.SMEV.Service2;

public class FtpClientPasvIPFix
{
    private const string PASV = "PASV";

    private FtpClient _ftpClient;
    /// <summary>
    /// Reset on every sent command, so only replies following an exact, case-insensitive "PASV" are
    /// altered.
    /// </summary>
    private bool _isPasvCommand;
    private readonly Uri _ftpUri;

    public FtpClientPasvIPFix(FtpClient ftpClient, Uri ftpUri)
    {
        if (ftpUri == null) throw new ArgumentNullException(nameof(ftpUri));
        _ftpUri = ftpUri;
        _ftpClient = ftpClient ?? throw new ArgumentNullException(nameof(ftpClient));
        _ftpClient.CommandSent += FtpClient_CommandSent;
        _ftpClient.ResponseReceived += FtpClient_ResponseReceived;
    }

    private void FtpClient_CommandSent(object sender, CommandSentEventArgs e)
    {
        _isPasvCommand = PASV.Equals(e.Command, StringComparison.OrdinalIgnoreCase);
    }

    private void FtpClient_ResponseReceived(object sender, ResponseReceivedEventArgs e)
    {
        if (!_isPasvCommand) return;
        var newResponse = ReplacePasvIP(e.Response.RawString, _ftpUri.DnsSafeHost);
        BytesRoadHelper.SetResponse(e.Response, newResponse);
    }

    private static string ReplacePasvIP(string pasvResponse, string host)
    {
        // Matches a 227 reply with six comma-separated numbers, for example "227 Entering Passive
        // Mode (10,0,0,5,195,80)".
        var pasvRegex = new Regex(@"^227.*[^\d](?<a1>\d{1,3}) *, *(?<a2>\d{1,3}) *, *(?<a3>\d{1,3}) *, *(?<a4>\d{1,3}) *, *(?<p1>\d{1,3}) *, *(?<p2>\d{1,3}).*");
        var ipRegex = new Regex(@"^(?<a1>\d{1,3})\.(?<a2>\d{1,3})\.(?<a3>\d{1,3})\.(?<a4>\d{1,3})$");

        // Считываем IP адрес.
        var m = pasvRegex.Match(pasvResponse);
        if (!m.Success) throw new Exception($"Строка \"{pasvResponse}\" не является строкой ответа PASV.");

        // Преобразуем адрес указанного хоста
        var ips = Dns.GetHostAddresses(host);
        // Prefers the first IPv4 address. Otherwise it takes the first address, which then fails
        // the IPv4 check below.
        var ip = Array.Find(ips, x => x.AddressFamily == AddressFamily.InterNetwork) ?? ips[0];
        var ipString = ip.ToString();
        m = ipRegex.Match(ipString);
        if (!m.Success) throw new Exception($"Адрес \"{ipString}\" не является IPv4.");

        var groupNames = new[] { "a1", "a2", "a3", "a4" };
        foreach (var gn in groupNames)
        {
            pasvResponse = BytesRoadHelper.ReplaceGroup(pasvRegex, pasvResponse, gn, m.Groups[gn].Value);
        }

        return pasvResponse;
    }

    public void Close()
    {
        _ftpClient.CommandSent -= FtpClient_CommandSent;
        _ftpClient.ResponseReceived -= FtpClient_ResponseReceived;
        _ftpClient = null;
    }
}
