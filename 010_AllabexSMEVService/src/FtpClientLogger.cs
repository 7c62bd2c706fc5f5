using System;
using BytesRoad.Net.Ftp;

namespace Allabex.SMEV.Service
{
    /// <summary>
    /// Класс, ведкющий запись всех действий по протоколу FTP.
    /// </summary>
    public class FtpClientLogger
    {
        private FtpClient    _ftpClient;
        private Action<string> _writer;

        /// <summary>
        /// Создание логера протокола FTP.
        /// </summary>
        /// <param name="ftpClient">FTP-клиент.</param>
        /// <param name="writer">Метод записи лога.</param>
        public FtpClientLogger(FtpClient ftpClient, Action<string> writer)
        {
            if (null == ftpClient) throw new ArgumentNullException("ftpClient");
            if (null == writer)    throw new ArgumentNullException("writer");

            _writer    = writer;
            _ftpClient = ftpClient;
            _ftpClient.CommandSent      += FtpClient_CommandSent;
            _ftpClient.ResponseReceived += FtpClient_ResponseReceived;
        }

        private void FtpClient_CommandSent(object sender, CommandSentEventArgs e)
        {
            // Every command is written as sent, except that the argument of PASS is masked.
            string command = e.Command;
            if (null != command && command.StartsWith("PASS", StringComparison.OrdinalIgnoreCase)) command = "PASS ****";
            _writer(command);
        }

        private void FtpClient_ResponseReceived(object sender, ResponseReceivedEventArgs e)
        {
            // Responses with no raw text are skipped, so the writer never receives null.
            if (null != e.Response.RawString) _writer(e.Response.RawString);
        }

        /// <summary>
        /// Закрывает логер.
        /// </summary>
        public void Close()
        {
            // Close must be called only once, because a second call dereferences the client after
            // it has been set to null.
            _writer     = null;
            _ftpClient.CommandSent      -= FtpClient_CommandSent;
            _ftpClient.ResponseReceived -= FtpClient_ResponseReceived;
            _ftpClient  = null;
        }
    }
}
