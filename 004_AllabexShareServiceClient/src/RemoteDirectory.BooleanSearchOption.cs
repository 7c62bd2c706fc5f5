/*
 * Carries out IRemoteDirectory by sending each operation as a separate request to the Directory
 * controller. Every method follows the same path: it builds a NameValueCollection of form fields,
 * gets a fresh client and target address from BeginRequest, and sends the fields with
 * UploadValues. Query methods then decode the reply bytes as UTF-8 and deserialize them as JSON.
 * Each client is disposed before the method returns, and a WebException is rethrown wrapped in
 * HttpException. The only state kept is the owning share client, whose settings and cookie
 * container apply to every request.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.Text;
using System.Net;

namespace Allabex.ShareService.Client
{
    public class RemoteDirectory : IRemoteDirectory
    {
        /// <summary>
        /// The owning facade, which builds every request. The same instance is also given to
        /// RemoteFile.
        /// </summary>
        private IShareServiceClient _shareClient;

        /// <summary>
        /// Constructed by ShareServiceClient, which passes itself as shareClient.
        /// </summary>
        internal RemoteDirectory(IShareServiceClient shareClient)
        {
            _shareClient = shareClient;
        }

        /// <summary>
        /// The info is constructed for the path and refreshed at once, so its properties are
        /// current when it is returned.
        /// </summary>
        public IRemoteDirectoryInfo DirectoryInfo(string path)
        {
            var dirInfo = new RemoteDirectoryInfo(_shareClient, path);
            dirInfo.Refresh();

            return dirInfo;
        }

        /// <summary>
        /// Makes two requests: the create itself, then a DirectoryInfo call that returns the
        /// refreshed metadata of the new directory.
        /// </summary>
        public IRemoteDirectoryInfo CreateDirectory(string path)
        {
            var postParams = new NameValueCollection();
            postParams.Add("path", path);

            try
            {
                using (var client = _shareClient.BeginRequest("Directory", "CreateDirectory", null, out var address))
                {
                    client.UploadValues(address, postParams);
                    // This runs inside the using block, so the DirectoryInfo request opens its own
                    // client while this one is still alive.
                    return DirectoryInfo(path);
                }
            }
            catch (WebException we)
            {
                // Only WebException is translated. Other exceptions, such as failures while
                // deserializing a reply, propagate unchanged.
                throw new HttpException(we);
            }
        }

        public void Delete(string path, bool recursive = false)
        {
            var postParams = new NameValueCollection();
            postParams.Add("path", path);
            // The flag travels as lowercase "true" or "false", the form used for every boolean
            // field in this class.
            postParams.Add("recursive", recursive ? "true" : "false");

            try
            {
                using (var client = _shareClient.BeginRequest("Directory", "Delete", null, out var address))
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
                using (var client = _shareClient.BeginRequest("Directory", "Exists", null, out var address))
                {
                    // The reply body is JSON text, so a body of true or false becomes the bool
                    // result.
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

        public DateTime GetCreationTime(string path)
        {
            var postParams = new NameValueCollection();
            postParams.Add("path", path);

            try
            {
                using (var client = _shareClient.BeginRequest("Directory", "GetCreationTime", null, out var address))
                {
                    var bytes = client.UploadValues(address, postParams);
                    var jsonResult = Encoding.UTF8.GetString(bytes);

                    // The DateTime comes from the JSON text, so its Kind depends on the form the
                    // server writes.
                    return JsonSerializer.Deserialize<DateTime>(jsonResult);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        /// <summary>
        /// searchPattern is forwarded as-is for the server to apply. The result holds the path
        /// strings exactly as the server returns them.
        /// </summary>
        public string[] GetDirectories(string path, string searchPattern, SearchOption searchOption)
        {
            var postParams = new NameValueCollection();
            postParams.Add("path", path);
            postParams.Add("searchPattern", searchPattern);
            // SearchOption is reduced to a boolean field. AllDirectories becomes "true" and
            // TopDirectoryOnly becomes "false", so subdirectory recursion is decided by this one
            // field.
            postParams.Add("searchOption", searchOption == SearchOption.AllDirectories ? "true" : "false");
            try
            {
                using (var client = _shareClient.BeginRequest("Directory", "GetDirectories", null, out var address))
                {
                    var bytes = client.UploadValues(address, postParams);
                    var jsonResult = Encoding.UTF8.GetString(bytes);

                    return JsonSerializer.Deserialize<string[]>(jsonResult);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public IRemoteDirectoryInfo[] GetDirectoryInfos(string path, string searchPattern, SearchOption searchOption)
        {
            var postParams = new NameValueCollection();
            postParams.Add("path", path);
            postParams.Add("searchPattern", searchPattern);
            postParams.Add("searchOption", searchOption == SearchOption.AllDirectories ? "true" : "false");
            try
            {
                using (var client = _shareClient.BeginRequest("Directory", "GetDirectoryInfos", null, out var address))
                {
                    var bytes = client.UploadValues(address, postParams);
                    var jsonResult = Encoding.UTF8.GetString(bytes);

                    // The reply is deserialized into the concrete RemoteDirectoryInfo array,
                    // because an interface cannot be instantiated. Array covariance then lets it
                    // be returned as IRemoteDirectoryInfo[].
                    return JsonSerializer.Deserialize<RemoteDirectoryInfo[]>(jsonResult);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption)
        {
            var postParams = new NameValueCollection();
            postParams.Add("path", path);
            postParams.Add("searchPattern", searchPattern);
            postParams.Add("searchOption", searchOption == SearchOption.AllDirectories ? "true" : "false");

            try
            {
                using (var client = _shareClient.BeginRequest("Directory", "GetFiles", null, out var address))
                {
                    var bytes = client.UploadValues(address, postParams);
                    var jsonResult = Encoding.UTF8.GetString(bytes);

                    return JsonSerializer.Deserialize<string[]>(jsonResult);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public IRemoteFileInfo[] GetFileInfos(string path, string searchPattern, SearchOption searchOption, bool calcChecksum = false)
        {
            var postParams = new NameValueCollection();
            postParams.Add("path", path);
            postParams.Add("searchPattern", searchPattern);
            postParams.Add("searchOption", searchOption == SearchOption.AllDirectories ? "true" : "false");
            // calcChecksum is sent on every call, as "false" when the caller leaves the default.
            postParams.Add("calcChecksum", calcChecksum ? "true" : "false");

            try
            {
                using (var client = _shareClient.BeginRequest("Directory", "GetFileInfos", null, out var address))
                {
                    var bytes = client.UploadValues(address, postParams);
                    var jsonResult = Encoding.UTF8.GetString(bytes);

                    // The elements are built by the deserializer, not by the three-argument
                    // constructor. Unless the deserializer sets private fields, their _shareClient
                    // stays null, and calling Refresh on them does nothing.
                    return JsonSerializer.Deserialize<RemoteFileInfo[]>(jsonResult);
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
                using (var client = _shareClient.BeginRequest("Directory", "GetLastAccessTime", null, out var address))
                {
                    var bytes = client.UploadValues(address, postParams);
                    var jsonResult = Encoding.UTF8.GetString(bytes);

                    // Same shape as GetCreationTime: one path field in, one JSON DateTime out.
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
                using (var client = _shareClient.BeginRequest("Directory", "GetLastWriteTime", null, out var address))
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

        public void Move(string sourceDirName, string destDirName)
        {
            var postParams = new NameValueCollection();
            postParams.Add("sourceDirName", sourceDirName);
            // Source and destination are sent as two named fields in one request, so the move
            // needs no local copy of any data.
            postParams.Add("destDirName", destDirName);

            try
            {
                using (var client = _shareClient.BeginRequest("Directory", "Move", null, out var address))
                {
                    // The reply body is ignored, so success is signalled only by the absence of an
                    // exception.
                    client.UploadValues(address, postParams);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }

        }
    }
}
