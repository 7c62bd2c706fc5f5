/*
 * Moves SMEV 3 attachments to and from an FTP server. Each public call opens its own connection
 * through GetFtpClientAsync and then logs in. Uploads log in with the configured FTP credentials
 * and put each file into a directory named after its UUID. Downloads log in with the user name and
 * password carried by the attachment itself and save the file under the given local folder. A
 * rejected login on download becomes a failed result instead of an exception.
 */
using BytesRoad.Net.Ftp;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.WS.Smev3.Wrapper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3
{
    public class Smev3FileStorageFtp : Smev3FileStorageBase
    {
        /// <summary>
        /// Timeouts are in milliseconds: 10 s for connect, login and commands, 5 minutes for
        /// transferring a file.
        /// </summary>
        private const int FTP_CONNECT_TIMEOUT = 10000;
        private const int FTP_LOGIN_TIMEOUT = 10000;
        private const int FTP_CMD_TIMEOUT = 10000;
        private const int FTP_FILE_TIMEOUT = 300000;
        /// <summary>
        /// Only the FTP reply code this class handles itself is listed; other codes are rethrown by
        /// GetAttachmentAsync.
        /// </summary>
        private enum FtpCode
        {
            UnableToLogin = 530
        }

        public Smev3FileStorageFtp(Smev3FileStorageSettings settings) : base(settings)
        {
            // When both login and password are blank, the anonymous credentials are written into
            // the shared settings object, so any other user of the same settings instance also
            // sees them.
            if (string.IsNullOrWhiteSpace(Settings.ConnectionSettings.Ftp.Login) && string.IsNullOrWhiteSpace(Settings.ConnectionSettings.Ftp.Password))
            {
                Settings.ConnectionSettings.Ftp.Login = "anonymous";
                Settings.ConnectionSettings.Ftp.Password = "guest";
            }
        }

        public override Smev3FileStorageType FileStorageType
        {
            get
            {
                return Smev3FileStorageType.FTP;
            }
        }

        public async override Task PutAttachmentsAsync(IEnumerable<Smev3SendAttachment> attachments, CancellationToken ct)
        {
            // The client is already connected but not logged in, so login must come before any
            // directory or file command.
            using (var ftpClient = await GetFtpClientAsync(ct).ConfigureAwait(false))
            {
                await BytesRoadHelper.LoginAsync(ftpClient, FTP_LOGIN_TIMEOUT, Settings.ConnectionSettings.Ftp.Login, Settings.ConnectionSettings.Ftp.Password).ConfigureAwait(false);

                // Each attachment ends up at "UUID/Name" relative to the login directory, for
                // example "abc/report.pdf" for UUID "abc" and name "report.pdf".
                foreach (var attachment in attachments)
                {
                    Settings.Logger.Info($"Загрузка файла {attachment.UUID}/{attachment.Name} в FTP хранилище {Settings.ConnectionSettings.Ftp.Uri}.");

                    await BytesRoadHelper.CreateDirectoryAsync(ftpClient, FTP_CMD_TIMEOUT, attachment.UUID).ConfigureAwait(false);
                    // The directory is entered by a relative name, and the parent is entered again
                    // after the upload so the next attachment resolves against the same directory.
                    await BytesRoadHelper.ChangeDirectoryAsync(ftpClient, FTP_CMD_TIMEOUT, attachment.UUID).ConfigureAwait(false);
                    await BytesRoadHelper.PutFileAsync(ftpClient, FTP_FILE_TIMEOUT, attachment.Name, attachment.Data).ConfigureAwait(false);
                    await BytesRoadHelper.ChangeDirectoryAsync(ftpClient, FTP_CMD_TIMEOUT, "..").ConfigureAwait(false);
                }

                // The disconnect runs only after every upload succeeds; if one fails, the
                // exception leaves the loop and the using block still disposes the client.
                await BytesRoadHelper.DisconnectAsync(ftpClient, FTP_CMD_TIMEOUT).ConfigureAwait(false);
            }
        }

        public override async Task<GetAttachmentResult> GetAttachmentAsync(int linkUp, Smev3FSAttachment fsAttachment, string destPath, CancellationToken ct)
        {
            try
            {
                Settings.Logger.Info($"Получение файла {fsAttachment.Uuid}/{fsAttachment.FileName} из FTP хранилища {Settings.ConnectionSettings.Ftp.Uri}.");

                // The download logs in with credentials from the attachment, not with
                // Settings.ConnectionSettings.Ftp.
                var attachment = await GetFileAsync(linkUp, fsAttachment, destPath, ct).ConfigureAwait(false);
                return new GetAttachmentResult() { Success = true, Attachment = attachment};
            }
            catch (FtpErrorException ex)
            {
                // Only reply 530 (login refused) is turned into a result with Success false and
                // the message. Other FTP errors, and exceptions of other types, reach the caller.
                if (ex.Code == (int)FtpCode.UnableToLogin)
                {
                    var errorMessage = $"Ошибка входа в файловое хранилище СМЭВ ({ex.Code} {ex.Message}). Файл '{fsAttachment.FileName}' (UUID: {fsAttachment.Uuid}) недоступен.";
                    Settings.Logger.Error(errorMessage, ex);

                    return new GetAttachmentResult() { Success = false, ErrorMessage = errorMessage };
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Opens a connection, logs in and downloads, and always tries to disconnect afterwards,
        /// whether or not the download succeeded.
        /// </summary>
        private async Task<Smev3SaveAttachment> GetFileAsync(int linkUp, Smev3FSAttachment fsAttachment, string destPath, CancellationToken ct)
        {
            using (var ftpClient = await GetFtpClientAsync(ct).ConfigureAwait(false))
            {
                try
                {
                    await BytesRoadHelper.LoginAsync(ftpClient, FTP_LOGIN_TIMEOUT, fsAttachment.UserName, fsAttachment.Password).ConfigureAwait(false);

                    var attachment = await GetFileAsync(ftpClient, linkUp, fsAttachment, destPath, ct).ConfigureAwait(false);
                    return attachment;
                }
                finally
                {
                    try
                    {
                        await BytesRoadHelper.DisconnectAsync(ftpClient, FTP_CMD_TIMEOUT).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        // Disconnect errors are only logged, so they can neither replace the
                        // exception from the download nor discard its result.
                        Settings.Logger.Error("Ошибка отключения от FTP сервера.", ex);
                    }
                }
            }
        }

        private static async Task<Smev3SaveAttachment> GetFileAsync(BytesRoad.Net.Ftp.FtpClient ftpClient, int linkUp, Smev3FSAttachment fsAttachment, string destPath, CancellationToken ct)
        {   
            // Guid.Parse throws FormatException before any transfer when the UUID is not a valid
            // GUID.
            var attachmentUuid = Guid.Parse(fsAttachment.Uuid);

            // The local name drops the remote directory part. For example, "/dir/report.pdf" is
            // requested from the server as given but saved as destPath\report.pdf.
            var attachmentFileName = Path.GetFileName(fsAttachment.FileName);
            var destFile = Path.Combine(destPath, attachmentFileName);

            // The download uses the same file timeout as uploads.
            await BytesRoadHelper.GetFileAsync(ftpClient, FTP_FILE_TIMEOUT, destFile, fsAttachment.FileName).ConfigureAwait(false);

            var attachment = new Smev3SaveAttachment()
            {
                LinkUp = linkUp,
                Uuid = attachmentUuid,
                FileName = attachmentFileName,
                TempFile = destFile
            };

            return attachment;
        }

        /// <summary>
        /// Returns a client that is connected but not logged in. The caller owns it and must
        /// dispose it.
        /// </summary>
        private async Task<BytesRoad.Net.Ftp.FtpClient> GetFtpClientAsync(CancellationToken ct)
        {
            if (string.IsNullOrEmpty(Settings.ConnectionSettings.Ftp.Uri))
                throw new Exception("Не указан адрес файлового хранилища FTP СМЭВ3.");

            var ftpClient = new BytesRoad.Net.Ftp.FtpClient { PassiveMode = true };

            // If the URI names no port, Uri.Port gives the scheme's default, which is 21 for ftp.
            var uri = new Uri(Settings.ConnectionSettings.Ftp.Uri);

            if (Settings.FtpPasvIPFixEnabled)
            {
                // The object is created with the client and is not stored here; anything it does
                // must act through the client it was given.
                new FtpClientPasvIPFix(ftpClient, uri);
            }

            if (Settings.FtpLoggingEnabled)
            {
                new FtpClientLogger(ftpClient, (string msg) => Settings.Logger.Info(msg));
            }

            Settings.Logger.Info($"Соединение с FTP сервером {uri.Scheme}://{uri.Host}:{uri.Port}.");
            await BytesRoadHelper.ConnectAsync(ftpClient, FTP_CONNECT_TIMEOUT, uri.Host, uri.Port).ConfigureAwait(false);

            return ftpClient;
        }
    }
}
