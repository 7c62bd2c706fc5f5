/*
 * Runs directory operations against the remote share service, each as a single form post. Every
 * method follows the same path. It fills a NameValueCollection with its arguments and asks the
 * IShareServiceClient for a client and URL for the "Directory" controller and the named action. It
 * sends the values with UploadValues, decodes the reply bytes as UTF-8 and deserializes the JSON
 * into the return type. Each client is disposed when its call ends. A WebException is rethrown as
 * HttpException carrying a message built from the failure, while JSON errors pass through
 * unchanged.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Collections.Specialized;

namespace Allabex.ShareService.Client
{
    public class RemoteDirectory : IRemoteDirectory
    {
        /// <summary>
        /// Set once in the constructor and never null afterwards, because null is rejected there.
        /// </summary>
        private IShareServiceClient _shareClient;

        internal RemoteDirectory(IShareServiceClient shareClient)
        {
            _shareClient = shareClient ?? throw new ArgumentNullException("shareClient");
        }

        /// <summary>
        /// Sends one request through Refresh before returning; until the reply arrives, the given
        /// path is the only filled-in value.
        /// </summary>
        public IRemoteDirectoryInfo DirectoryInfo(string path)
        {
            var directoryInfo = new RemoteDirectoryInfo(_shareClient, path);
            directoryInfo.Refresh();
            return directoryInfo;
        }

        /// <summary>
        /// The result comes from the deserializer's parameterless constructor, so it has no share
        /// client and calling Refresh on it does nothing.
        /// </summary>
        public IRemoteDirectoryInfo CreateDirectory(string path)
        {
            var values = new NameValueCollection();
            values.Add("path", path);

            try
            {
                Uri url;
                using (var client = _shareClient.BeginRequest("Directory", "CreateDirectory", null, out url))
                {
                    var buffer = client.UploadValues(url, values);
                    var tmpStr = Encoding.UTF8.GetString(buffer);
                    return JsonSerializer.Deserialize<RemoteDirectoryInfo>(tmpStr);
                }
            }
            catch (WebException ex)
            {
                // The WebException is not kept as InnerException; its status, response details and
                // text go into the new exception's message instead.
                throw new HttpException(ex);
            }
        }

        public void Delete(string path, bool recursive = false)
        {
            var values = new NameValueCollection();
            values.Add("path", path);
            // Sent as lowercase "true" or "false".
            values.Add("recursive", recursive ? "true" : "false");

            try
            {
                Uri url;
                using (var client = _shareClient.BeginRequest("Directory", "Delete", null, out url))
                {
                    // The response body is read but ignored; only a WebException signals failure.
                    client.UploadValues(url, values);
                }
            }
            catch (WebException ex)
            {
                throw new HttpException(ex);
            }
        }

        public bool Exists(string path)
        {
            var values = new NameValueCollection();
            values.Add("path", path);

            try
            {
                Uri url;
                using (var client = _shareClient.BeginRequest("Directory", "Exists", null, out url))
                {
                    var buffer = client.UploadValues(url, values);
                    var tmpStr = Encoding.UTF8.GetString(buffer);
                    // The reply must be a bare JSON boolean such as true.
                    return JsonSerializer.Deserialize<bool>(tmpStr);
                }
            }
            catch (WebException ex)
            {
                throw new HttpException(ex);
            }
        }

        public DateTime GetCreationTime(string path)
        {
            var values = new NameValueCollection();
            values.Add("path", path);

            try
            {
                Uri url;
                using (var client = _shareClient.BeginRequest("Directory", "GetCreationTime", null, out url))
                {
                    var buffer = client.UploadValues(url, values);
                    var tmpStr = Encoding.UTF8.GetString(buffer);
                    // JavaScriptSerializer reads dates in its own "\/Date(milliseconds)\/" form
                    // and returns them as UTC.
                    return JsonSerializer.Deserialize<DateTime>(tmpStr);
                }
            }
            catch (WebException ex)
            {
                throw new HttpException(ex);
            }
        }

        public string[] GetDirectories(string path, string searchPattern, SearchOption searchOption)
        {
            var values = new NameValueCollection();
            values.Add("path", path);
            values.Add("searchPattern", searchPattern);
            // Enum names are sent as text, e.g. "TopDirectoryOnly" or "AllDirectories".
            values.Add("searchOption", searchOption.ToString());

            try
            {
                Uri url;
                using (var client = _shareClient.BeginRequest("Directory", "GetDirectories", null, out url))
                {
                    var buffer = client.UploadValues(url, values);
                    var tmpStr = Encoding.UTF8.GetString(buffer);
                    return JsonSerializer.Deserialize<string[]>(tmpStr);
                }
            }
            catch (WebException ex)
            {
                throw new HttpException(ex);
            }
        }

        public IRemoteDirectoryInfo[] GetDirectoryInfos(string path, string searchPattern, SearchOption searchOption)
        {
            var values = new NameValueCollection();
            values.Add("path", path);
            values.Add("searchPattern", searchPattern);
            values.Add("searchOption", searchOption.ToString());

            try
            {
                Uri url;
                using (var client = _shareClient.BeginRequest("Directory", "GetDirectoryInfos", null, out url))
                {
                    var buffer = client.UploadValues(url, values);
                    var tmpStr = Encoding.UTF8.GetString(buffer);
                    // Built as concrete RemoteDirectoryInfo objects, which the array returns as
                    // the interface type; none of them has a share client, so Refresh on them does
                    // nothing.
                    var directories = JsonSerializer.Deserialize<RemoteDirectoryInfo[]>(tmpStr);
                    return directories;
                }
            }
            catch (WebException ex)
            {
                throw new HttpException(ex);
            }
        }

        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption)
        {
            var values = new NameValueCollection();
            values.Add("path", path);
            values.Add("searchPattern", searchPattern);
            values.Add("searchOption", searchOption.ToString());

            try
            {
                Uri url;
                using (var client = _shareClient.BeginRequest("Directory", "GetFiles", null, out url))
                {
                    var buffer = client.UploadValues(url, values);
                    var tmpStr = Encoding.UTF8.GetString(buffer);
                    return JsonSerializer.Deserialize<string[]>(tmpStr);
                }
            }
            catch (WebException ex)
            {
                throw new HttpException(ex);
            }
        }

        public IRemoteFileInfo[] GetFileInfos(string path, string searchPattern, SearchOption searchOption, bool calcChecksum)
        {
            var values = new NameValueCollection();
            values.Add("path", path);
            values.Add("searchPattern", searchPattern);
            values.Add("searchOption", searchOption.ToString());
            // bool.ToString sends "True" or "False" with a capital letter, unlike the lowercase
            // values Delete sends.
            values.Add("calcChecksum", calcChecksum.ToString());

            try
            {
                Uri url;
                using (var client = _shareClient.BeginRequest("Directory", "GetFileInfos", null, out url))
                {
                    var buffer = client.UploadValues(url, values);
                    var tmpStr = Encoding.UTF8.GetString(buffer);
                    // Deserialized as the concrete RemoteFileInfo type, since the serializer
                    // cannot create the interface.
                    var files = JsonSerializer.Deserialize<RemoteFileInfo[]>(tmpStr);
                    return files;
                }
            }
            catch (WebException ex)
            {
                throw new HttpException(ex);
            }
        }

        public DateTime GetLastAccessTime(string path)
        {
            var values = new NameValueCollection();
            values.Add("path", path);

            try
            {
                Uri url;
                using (var client = _shareClient.BeginRequest("Directory", "GetLastAccessTime", null, out url))
                {
                    var buffer = client.UploadValues(url, values);
                    var tmpStr = Encoding.UTF8.GetString(buffer);
                    return JsonSerializer.Deserialize<DateTime>(tmpStr);
                }
            }
            catch (WebException ex)
            {
                throw new HttpException(ex);
            }
        }

        public DateTime GetLastWriteTime(string path)
        {
            var values = new NameValueCollection();
            values.Add("path", path);

            try
            {
                Uri url;
                using (var client = _shareClient.BeginRequest("Directory", "GetLastWriteTime", null, out url))
                {
                    var buffer = client.UploadValues(url, values);
                    var tmpStr = Encoding.UTF8.GetString(buffer);
                    return JsonSerializer.Deserialize<DateTime>(tmpStr);
                }
            }
            catch (WebException ex)
            {
                throw new HttpException(ex);
            }
        }

        public void Move(string sourceDirName, string destDirName)
        {
            var values = new NameValueCollection();
            // These keys differ from the "path" key used by the other actions.
            values.Add("sourceDirName", sourceDirName);
            values.Add("destDirName", destDirName);

            try
            {
                Uri url;
                using (var client = _shareClient.BeginRequest("Directory", "Move", null, out url))
                {
                    client.UploadValues(url, values);
                }
            }
            catch (WebException ex)
            {
                throw new HttpException(ex);
            }
        }
    }
}
