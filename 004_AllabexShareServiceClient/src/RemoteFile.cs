/*
 * Carries out IRemoteFile as requests to the File controller, using three request shapes. Small
 * operations send their arguments as form fields with UploadValues. Content writes put path and
 * codepage in the query string and send the text or bytes as the body with UploadString or
 * UploadData. OpenRead, OpenWrite and OpenText return objects that keep their client open and
 * dispose it themselves. Every other method disposes its client before returning, and each method
 * rethrows a WebException as HttpException.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Policy;
using System.Text;
using System.Web;

namespace Allabex.ShareService.Client
{
    public class RemoteFile : IRemoteFile
    {
        /// <summary>
        /// The owning facade, which builds every request and supplies the shared settings and
        /// cookies.
        /// </summary>
        private IShareServiceClient _shareClient;

        /// <summary>
        /// Constructed by ShareServiceClient, which passes itself.
        /// </summary>
        internal RemoteFile(IShareServiceClient shareClient)
        {
            _shareClient = shareClient;
        }

        /// <summary>
        /// The returned info keeps calcChecksum, so each later Refresh on it asks for the checksum
        /// again.
        /// </summary>
        public IRemoteFileInfo FileInfo(string path, bool calcChecksum)
        {
            var fileInfo = new RemoteFileInfo(_shareClient, path, calcChecksum);
            fileInfo.Refresh();

            return fileInfo;
        }

        public void AppendAllLines(string path, string[] contents, Encoding encoding)
        {
            // Here path and codepage go in the query string because the request body carries the
            // text itself.
            var queryParams = new NameValueCollection();
            queryParams.Add("path", path);
            // Only the code page number is sent, e.g. 65001 for Encoding.UTF8. The client itself
            // was given Encoding.UTF8 in BeginRequest.
            queryParams.Add("codepage", encoding.CodePage.ToString());

            try
            {
                using (var client = _shareClient.BeginRequest("File", "AppendAllLines", queryParams, out var address))
                {
                    // Lines are joined with a single '\n' and no trailing newline, so {"a","b"} is
                    // sent as "a\nb" and an empty array sends an empty body. A null array makes
                    // string.Join throw ArgumentNullException before anything is uploaded.
                    var contentLines = string.Join('\n'.ToString(), contents);
                    client.UploadString(address, contentLines);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public void AppendAllText(string path, string contents, Encoding encoding)
        {
            var queryParams = new NameValueCollection();
            queryParams.Add("path", path);
            queryParams.Add("codepage", encoding.CodePage.ToString());

            try
            {
                using (var client = _shareClient.BeginRequest("File", "AppendAllText", queryParams, out var address))
                {
                    // contents becomes the body unchanged; no newline is added.
                    client.UploadString(address, contents);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public void Copy(string sourceFileName, string destFileName, bool overwrite = false)
        {
            var postParams = new NameValueCollection();
            postParams.Add("sourceFileName", sourceFileName);
            postParams.Add("destFileName", destFileName);
            // overwrite travels as lowercase "true" or "false", like every flag in this class
            // except none.
            postParams.Add("overwrite", overwrite ? "true" : "false");

            try
            {
                using (var client = _shareClient.BeginRequest("File", "Copy", null, out var address))
                {
                    // The reply body is discarded, so for this and the other void methods success
                    // means only that no exception was thrown.
                    client.UploadValues(address, postParams);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public void Decrypt(string path)
        {
            var postParams = new NameValueCollection();
            // Only the path is sent; the operation happens on the server's copy of the file.
            postParams.Add("path", path);

            try
            {
                using (var client = _shareClient.BeginRequest("File", "Decrypt", null, out var address))
                {
                    client.UploadValues(address, postParams);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public void Delete(string path)
        {
            var postParams = new NameValueCollection();
            postParams.Add("path", path);

            try
            {
                using (var client = _shareClient.BeginRequest("File", "Delete", null, out var address))
                {
                    // One form field, path, and no reply is read.
                    client.UploadValues(address, postParams);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public void Encrypt(string path)
        {
            var postParams = new NameValueCollection();
            postParams.Add("path", path);

            try
            {
                using (var client = _shareClient.BeginRequest("File", "Encrypt", null, out var address))
                {
                    client.UploadValues(address, postParams);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public bool Exists(string path)
        {
            var postParams = new NameValueCollection();
            postParams.Add("path", path);

            try
            {
                using (var client = _shareClient.BeginRequest("File", "Exists", null, out var address))
                {
                    // The body is JSON, so true or false becomes the bool result.
                    var bytes = client.UploadValues(address, postParams);
                    var jsonResult = Encoding.UTF8.GetString(bytes);

                    return JsonSerializer.Deserialize<bool>(jsonResult);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public FileAttributes GetAttributes(string path)
        {
            var postParams = new NameValueCollection();
            postParams.Add("path", path);

            try
            {
                using (var client = _shareClient.BeginRequest("File", "GetAttributes", null, out var address))
                {
                    var bytes = client.UploadValues(address, postParams);
                    var jsonResult = Encoding.UTF8.GetString(bytes);

                    // Unlike the other queries, the body is not JSON-deserialized; it is parsed as
                    // an enum name list or number. For example, "ReadOnly, Archive" and "33" both
                    // give ReadOnly (1) plus Archive (32). A JSON-quoted string makes Enum.Parse
                    // throw ArgumentException, which the catch below does not translate.
                    return (FileAttributes)Enum.Parse(typeof(FileAttributes), jsonResult);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public DateTime GetCreationTime(string path)
        {
            var postParams = new NameValueCollection();
            postParams.Add("path", path);

            try
            {
                using (var client = _shareClient.BeginRequest("File", "GetCreationTime", null, out var address))
                {
                    var bytes = client.UploadValues(address, postParams);
                    var jsonResult = Encoding.UTF8.GetString(bytes);

                    // The time is deserialized from JSON, so its Kind depends on how the server
                    // serialized it.
                    return JsonSerializer.Deserialize<DateTime>(jsonResult);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public DateTime GetLastAccessTime(string path)
        {
            var postParams = new NameValueCollection();
            postParams.Add("path", path);

            try
            {
                using (var client = _shareClient.BeginRequest("File", "GetLastAccessTime", null, out var address))
                {
                    var bytes = client.UploadValues(address, postParams);
                    var jsonResult = Encoding.UTF8.GetString(bytes);

                    return JsonSerializer.Deserialize<DateTime>(jsonResult);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public DateTime GetLastWriteTime(string path)
        {
            var postParams = new NameValueCollection();
            postParams.Add("path", path);

            try
            {
                using (var client = _shareClient.BeginRequest("File", "GetLastWriteTime", null, out var address))
                {
                    var bytes = client.UploadValues(address, postParams);
                    var jsonResult = Encoding.UTF8.GetString(bytes);

                    return JsonSerializer.Deserialize<DateTime>(jsonResult);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public void Move(string sourceFileName, string destFileName)
        {
            var postParams = new NameValueCollection();
            // Both names go in one request as separate form fields.
            postParams.Add("sourceFileName", sourceFileName);
            postParams.Add("destFileName", destFileName);

            try
            {
                using (var client = _shareClient.BeginRequest("File", "Move", null, out var address))
                {
                    client.UploadValues(address, postParams);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public Stream OpenRead(string path)
        {
            try
            {
                // The request is opened inside the RemoteFileStream constructor, so a WebException
                // from opening is caught and wrapped here. The caller owns the returned stream and
                // must dispose it to release the client.
                return new RemoteFileStream(_shareClient, path, RemoteFileStreamMode.READ);
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        /// <summary>
        /// The HttpClient is not disposed here unless opening fails; ownership passes to the returned reader, which
        /// disposes it when the reader is disposed.
        /// </summary>
        public StreamReader OpenText(string path, Encoding encoding)
        {
            // Unlike ReadAllText, only path is sent. The encoding is applied locally by the reader
            // and never sent as a codepage.
            try
            {
                var queryParams = new NameValueCollection();
                queryParams.Add("path", path);

                var client = _shareClient.BeginRequest("File", "OpenText", queryParams, out var address);
                try
                {
                    // If opening fails, no reader exists yet to own the client. The inner catch
                    // disposes the client and rethrows, and the outer catch then converts a
                    // WebException.
                    var stream = client.OpenRead(address);

                    return new RemoteStreamReader(client, stream, encoding);
                }
                catch
                {
                    client.Dispose();
                    throw;
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public Stream OpenWrite(string path)
        {
            try
            {
                // In write mode the stream's constructor calls OpenWrite on its client. Disposing
                // the returned stream disposes both the upload stream and that client.
                return new RemoteFileStream(_shareClient, path, RemoteFileStreamMode.WRITE);
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public byte[] ReadBytes(string path, long beginByte, Int64? lenght)
        {
            var postParams = new NameValueCollection();
            postParams.Add("path", path);
            // beginByte is sent as decimal text, e.g. 1024 becomes "1024".
            postParams.Add("beginByte", beginByte.ToString());
            // The "lenght" field is added only when a length was given. With null, the request
            // carries path and beginByte alone.
            if(lenght != null)
                postParams.Add("lenght", lenght.ToString());

            try
            {
                using (var client = _shareClient.BeginRequest("File", "ReadBytes", null, out var address))
                {
                    // The raw reply bytes are returned as they arrive, with no JSON or text
                    // decoding.
                    return client.UploadValues(address, postParams);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public byte[] ReadAllBytes(string path)
        {
            var postParams = new NameValueCollection();
            postParams.Add("path", path);

            try
            {
                using (var client = _shareClient.BeginRequest("File", "ReadAllBytes", null, out var address))
                {
                    // The whole file comes back as one byte array held in memory. OpenRead reads
                    // the same kind of content as a stream instead.
                    return client.UploadValues(address, postParams);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public string[] ReadAllLines(string path, Encoding encoding)
        {
            // Despite its name, this collection goes in the form body: BeginRequest receives null,
            // and the collection is passed to UploadValues.
            var queryParams = new NameValueCollection();
            queryParams.Add("path", path);
            queryParams.Add("codepage", encoding.CodePage.ToString());

            try
            {
                using (var client = _shareClient.BeginRequest("File", "ReadAllLines", null, out var address))
                {
                    var bytes = client.UploadValues(address, queryParams);
                    // The reply is always decoded as UTF-8; the encoding argument only supplies
                    // its codepage field.
                    var text = Encoding.UTF8.GetString(bytes);

                    // Splitting on '\n' alone keeps any '\r' at line ends, and a trailing newline
                    // yields an empty last element. For example, "a\r\nb\n" gives {"a\r", "b",
                    // ""}, and an empty body gives one empty string.
                    return text.Split('\n');
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public string ReadAllText(string path, Encoding encoding)
        {
            var queryParams = new NameValueCollection();
            queryParams.Add("path", path);
            queryParams.Add("codepage", encoding.CodePage.ToString());

            try
            {
                // Same request shape as ReadAllLines: path and codepage are form fields, and the
                // reply is decoded as UTF-8.
                using (var client = _shareClient.BeginRequest("File", "ReadAllText", null, out var address))
                {
                    var bytes = client.UploadValues(address, queryParams);
                    return Encoding.UTF8.GetString(bytes);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public void Replace(string sourceFileName, string destFileName, string backupFileName, bool ignoreMetadataErrors = false)
        {
            var postParams = new NameValueCollection();
            postParams.Add("sourceFileName", sourceFileName);
            postParams.Add("destFileName", destFileName);
            postParams.Add("backupFileName", backupFileName);
            // All four fields are sent in one request, with ignoreMetadataErrors as lowercase
            // "true" or "false".
            postParams.Add("ignoreMetadataErrors", ignoreMetadataErrors ? "true" : "false");

            try
            {
                using (var client = _shareClient.BeginRequest("File", "Replace", null, out var address))
                {
                    client.UploadValues(address, postParams);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public void WriteAllBytes(string path, byte[] bytes)
        {
            var queryParams = new NameValueCollection();
            // Only path goes in the query; the bytes form the body.
            queryParams.Add("path", path);

            try
            {
                using (var client = _shareClient.BeginRequest("File", "WriteAllBytes", queryParams, out var address))
                {
                    // UploadData sends the whole array as the raw body, so all the content is in
                    // memory at once; OpenWrite streams it instead.
                    client.UploadData(address, bytes);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public void WriteAllLines(string path, string[] contents, Encoding encoding)
        {
            var queryParams = new NameValueCollection();
            queryParams.Add("path", path);
            queryParams.Add("codepage", encoding.CodePage.ToString());

            try
            {
                using (var client = _shareClient.BeginRequest("File", "WriteAllLines", queryParams, out var address))
                {
                    // Joined the same way as in AppendAllLines, with no trailing newline. If the
                    // server stores the text unchanged, ReadAllLines returns {"a","b"} for a
                    // written {"a","b"}.
                    var contentLines = string.Join('\n'.ToString(), contents);
                    client.UploadString(address, contentLines);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public void WriteAllText(string path, string contents, Encoding encoding)
        {
            var queryParams = new NameValueCollection();
            queryParams.Add("path", path);
            queryParams.Add("codepage", encoding.CodePage.ToString());

            try
            {
                using (var client = _shareClient.BeginRequest("File", "WriteAllText", queryParams, out var address))
                {
                    // contents is uploaded unchanged as the body, with the code page given in the
                    // query string.
                    client.UploadString(address, contents);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }
    }
}
