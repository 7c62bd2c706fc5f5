/*
 * Moves SMEV 3 attachments to and from an S3-compatible service, always in the single bucket
 * "attachment". Each public call builds its own client from the configured service URL and proxy.
 * Uploads sign in with the configured S3 login and store each file under the key "UUID/Name".
 * Downloads sign in with the credentials carried by the attachment and write the object to a file
 * in the given folder. Unlike the FTP storage, every failure propagates as an exception.
 */
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Amazon.S3.Transfer;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Allabex.Security.Crypto;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3
{
    public class Smev3FileStorageS3 : Smev3FileStorageBase
    {
        /// <summary>
        /// The same bucket name is used for uploads and downloads, so both sides must point at a
        /// server that has this bucket.
        /// </summary>
        private const string BUCKET_NAME = "attachment";

        public Smev3FileStorageS3(Smev3FileStorageSettings settings) : base(settings)
        {
        
        }

        public override Smev3FileStorageType FileStorageType
        {
            get
            {
                return Smev3FileStorageType.S3;
            }
        }

        public override async Task PutAttachmentsAsync(IEnumerable<Smev3SendAttachment> attachments, CancellationToken ct)
        {
            using (var client = await GetS3ClientAsync(ct).ConfigureAwait(false))
            {
                foreach (var attachment in attachments)
                {
                    await PutAttachmentAsync(client, attachment, ct).ConfigureAwait(false);
                }
            }
        }

        private async Task PutAttachmentAsync(AmazonS3Client client, Smev3SendAttachment attachment, CancellationToken ct)
        {
            // Leading slashes and backslashes are stripped from the name so the key has a single
            // separator. For example, UUID "abc" with name "/doc.pdf" gives the key "abc/doc.pdf".
            var objectKey = attachment.UUID + "/" + attachment.Name.TrimStart('\\', '/');
            await PutAttachmentAsync(client, objectKey, attachment.Data, attachment.MimeType, ct).ConfigureAwait(false);
        }

        private async Task PutAttachmentAsync(AmazonS3Client client, string objectKey, byte[] data, string mimeType, CancellationToken ct)
        {
            Settings.Logger.Info($"Загрузка файла {BUCKET_NAME}/{objectKey} в S3 хранилище {client.Config.ServiceURL}.");

            using (var dataStream = new MemoryStream(data))
            {
                // The checksum is computed over the same byte array that the stream wraps, so it
                // matches the uploaded content.
                var putRequest = new PutObjectRequest()
                {
                    BucketName = BUCKET_NAME,
                    Key = objectKey,
                    InputStream = dataStream,
                    ContentType = mimeType,
                    ChecksumSHA256 = CryptoManager.ComputeSHA256HashBase32(data)
                };

                await client.PutObjectAsync(putRequest, ct).ConfigureAwait(false);
            }
        }

        public override async Task<GetAttachmentResult> GetAttachmentAsync(int linkUp, Smev3FSAttachment fsAttachment, string destPath, CancellationToken ct)
        {
            // Success is always true here; a missing object, a refused login or a network error
            // comes out as an exception, not as a failed result.
            var attachment = await GetFileAsync(linkUp, fsAttachment, destPath, ct).ConfigureAwait(false);
            return new GetAttachmentResult() { Success = true, Attachment = attachment };
        }

        private async Task<Smev3SaveAttachment> GetFileAsync(int linkUp, Smev3FSAttachment fsAttachment, string destPath, CancellationToken ct)
        {
            // The client for a download signs in with the credentials from the attachment, not
            // with the configured S3 login.
            using (var client = await GetS3ClientAsync(fsAttachment.UserName, fsAttachment.Password, ct).ConfigureAwait(false))
            {
                var attachment = await GetFileAsync(client, linkUp, fsAttachment, destPath, ct).ConfigureAwait(false);
                return attachment;
            }
        }

        private async Task<Smev3SaveAttachment> GetFileAsync(AmazonS3Client client, int linkUp, Smev3FSAttachment fsAttachment, string destPath, CancellationToken ct)
        {
            // The UUID is parsed before any request, so a malformed value fails without contacting
            // the server.
            var attachmentUuid = Guid.Parse(fsAttachment.Uuid);

            var attachmentFileName = Path.GetFileName(fsAttachment.FileName);
            var destFile = Path.Combine(destPath, attachmentFileName);

            // The object key is the full remote file name minus leading separators, while the
            // local file keeps only the last path segment. For example, "/abc/doc.pdf" is fetched
            // as key "abc/doc.pdf" and saved as destPath\doc.pdf.
            var objectKey = fsAttachment.FileName?.TrimStart('\\', '/');
            await GetFileAsync(client, objectKey, destFile, ct).ConfigureAwait(false);

            var attachment = new Smev3SaveAttachment()
            {
                LinkUp = linkUp,
                Uuid = attachmentUuid,
                FileName = attachmentFileName,
                TempFile = destFile
            };

            return attachment;
        }

        private async Task GetFileAsync(AmazonS3Client client, string objectKey, string destFilePath, CancellationToken ct)
        {           
            Settings.Logger.Info($"Получение файла {BUCKET_NAME}/{objectKey} из S3 хранилища {client.Config.ServiceURL}.");

            using (var transferUtility = new TransferUtility(client))
            {
                var request = new TransferUtilityDownloadRequest()
                {
                    BucketName = BUCKET_NAME,
                    FilePath = destFilePath,
                    Key = objectKey
                };

                await transferUtility.DownloadAsync(request, ct).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Upload path: uses the S3 login and password from the connection settings.
        /// </summary>
        private async Task<AmazonS3Client> GetS3ClientAsync(CancellationToken ct)
        {
            return await GetS3ClientAsync(Settings.ConnectionSettings.S3.Login, Settings.ConnectionSettings.S3.Password, ct);
        }

        /// <summary>
        /// Builds the client without making a request, so a wrong address or bad credentials only
        /// show up on the first upload or download.
        /// </summary>
        private async Task<AmazonS3Client> GetS3ClientAsync(string login, string password, CancellationToken ct)
        {            
            if (string.IsNullOrEmpty(Settings.ConnectionSettings.S3.Uri))
                throw new Exception("Не указан адрес файлового хранилища S3 СМЭВ3.");

            // ForcePathStyle puts the bucket name in the URL path instead of the host name, which
            // keeps the host equal to the configured service URL.
            var config = new AmazonS3Config()
            {
                ServiceURL = Settings.ConnectionSettings.S3.Uri,
                ForcePathStyle = true
            };

            if (Settings.ProxySettings?.Proxy != null)
            {
                // A proxy that is not a WebProxy throws InvalidCastException here.
                var webProxy = (WebProxy)Settings.ProxySettings.Proxy;

                config.ProxyHost = webProxy.Address.Host;
                config.ProxyPort = webProxy.Address.Port;
                config.ProxyCredentials = webProxy.Credentials;
            }

            var credentials = new BasicAWSCredentials(login, password);

            var client = new AmazonS3Client(credentials, config);
            return await Task.FromResult(client).ConfigureAwait(false);
        }
    }
}
