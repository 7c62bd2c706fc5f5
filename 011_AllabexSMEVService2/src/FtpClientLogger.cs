/*
 * Sends an FtpClient's command and reply text to a caller-supplied writer by subscribing to its
 * CommandSent and ResponseReceived events in the constructor. Close detaches both handlers and
 * drops the references, so the instance can't be used afterwards.
 */
using BytesRoad.Net.Ftp;
using System;

namespace Allabex.SMEV.Service2;

public class FtpClientLogger
{
    private FtpClient _ftpClient;
    private Action<string> _writer;

    public FtpClientLogger(FtpClient ftpClient, Action<string> writer)
    {
        _writer = writer ?? throw new ArgumentNullException(nameof(writer));
        _ftpClient = ftpClient ?? throw new ArgumentNullException(nameof(ftpClient));
        _ftpClient.CommandSent += FtpClient_CommandSent;
        _ftpClient.ResponseReceived += FtpClient_ResponseReceived;
    }

    private void FtpClient_CommandSent(object sender, CommandSentEventArgs e)
    {
        // Every command is written as sent, except that the argument of PASS is masked.
        string command = e.Command;
        // The prefix test ignores case, so "pass x" is masked too. A null command reaches the
        // writer unchanged.
        if (null != command && command.StartsWith("PASS", StringComparison.OrdinalIgnoreCase)) command = "PASS ****";
        _writer(command);
    }

    private void FtpClient_ResponseReceived(object sender, ResponseReceivedEventArgs e)
    {
        // Replies without raw text are skipped.
        if (e.Response.RawString != null) _writer(e.Response.RawString);
    }

    public void Close()
    {
        _writer = null;
        _ftpClient.CommandSent -= FtpClient_CommandSent;
        _ftpClient.ResponseReceived -= FtpClient_ResponseReceived;
        _ftpClient = null;
    }
}
