/*
 * Holds file metadata that can be reloaded from the server. When built with a share client,
 * Refresh sends the path and calcChecksum flag to File/FileInfo, deserializes the JSON reply into
 * a second RemoteFileInfo, and copies all twelve of its properties onto this instance. Instances
 * built with the parameterless constructor have no client, so Refresh leaves them unchanged.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;

namespace Allabex.ShareService.Client
{
    public class RemoteFileInfo : IRemoteFileInfo
    {
        /// <summary>
        /// Null when the parameterless constructor was used. In that case Refresh does nothing.
        /// </summary>
        private IShareServiceClient _shareClient;
        private bool _calcChecksum;

        /// <summary>
        /// Leaves every property at its default and the client null, e.g. for instances the
        /// deserializer creates.
        /// </summary>
        public RemoteFileInfo()
        {
        }

        public RemoteFileInfo(IShareServiceClient shareClient, string path, bool calcChecksum)
        {
            _shareClient = shareClient;
            // FullName is also the request path for Refresh. Refresh overwrites it with the
            // FullName from the reply, so later refreshes use the path the server returned.
            FullName = path;
            _calcChecksum = calcChecksum;
        }

        // Properties
        public FileAttributes Attributes { get; set; }

        public DateTime CreationTime { get; set; }

        public string DirectoryName { get; set; }

        public bool Exists { get; set; }

        public string Extension { get; set; }

        public string FullName { get; set; }

        public bool IsReadOnly { get; set; }

        public DateTime LastAccessTime { get; set; }

        public DateTime LastWriteTime { get; set; }

        public long Length { get; set; }

        public string Name {get;set;}

        public string Checksum { get; set; }

        // Methods

        public void Refresh()
        {
            if (_shareClient != null)
            {
                var queryParams = new NameValueCollection();
                queryParams.Add("path", FullName);
                // bool.ToString gives "True" or "False", capitalized, unlike the lowercase flags
                // sent elsewhere.
                queryParams.Add("calcChecksum", _calcChecksum.ToString());

                try
                {
                    // BeginRequest receives null, so path and calcChecksum travel as form fields
                    // through UploadValues despite the variable's name.
                    using (var client = _shareClient.BeginRequest("File", "FileInfo", null, out var address))
                    {
                        var bytes = client.UploadValues(address, queryParams);
                        var jsonResult = Encoding.UTF8.GetString(bytes);
                        var remoteFileInfo = JsonSerializer.Deserialize<RemoteFileInfo>(jsonResult);

                        // The copy is field by field onto this instance, so references held by
                        // callers see the new values; a property added to the class must also be
                        // added here.
                        this.Attributes = remoteFileInfo.Attributes;
                        this.CreationTime = remoteFileInfo.CreationTime;
                        this.DirectoryName = remoteFileInfo.DirectoryName;
                        this.Exists = remoteFileInfo.Exists;
                        this.Extension = remoteFileInfo.Extension;
                        this.FullName = remoteFileInfo.FullName;
                        this.IsReadOnly = remoteFileInfo.IsReadOnly;
                        this.LastAccessTime = remoteFileInfo.LastAccessTime;
                        this.LastWriteTime = remoteFileInfo.LastWriteTime;
                        this.Length = remoteFileInfo.Length;
                        this.Name = remoteFileInfo.Name;
                        this.Checksum = remoteFileInfo.Checksum;
                    }
                }
                catch (System.Net.WebException we)
                {
                    throw new HttpException(we);
                }
            }
        }
    }
}
