/*
 * Holds a remote directory's attributes in settable properties, so that JavaScriptSerializer can
 * fill them and Refresh can reload them from the service. Objects built by the parameterless
 * constructor, as the deserializer builds them, have no share client, so Refresh does nothing on
 * them. Only the path constructor yields an instance that can be reloaded.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Collections.Specialized;

namespace Allabex.ShareService.Client
{
    public class RemoteDirectoryInfo : IRemoteDirectoryInfo
    {
        private IShareServiceClient _shareClient;

        /// <summary>
        /// Required by JavaScriptSerializer, which creates instances this way before setting
        /// properties.
        /// </summary>
        public RemoteDirectoryInfo()
        {
        }

        public RemoteDirectoryInfo(IShareServiceClient shareClient, string path)
        {
            _shareClient = shareClient;
            FullName = path;
        }

        public FileAttributes Attributes { get; set; }
        public DateTime CreationTime { get; set; }
        public bool Exists { get; set; }
        public string Extension { get; set; }
        public string FullName { get; set; }
        public DateTime LastAccessTime { get; set; }
        public DateTime LastWriteTime { get; set; }
        public string Name { get; set; }

        public void Refresh()
        {
            // Without a share client the current values are kept as they are.
            if (_shareClient != null)
            {
                var values = new NameValueCollection();
                values.Add("path", FullName);

                try
                {
                    Uri url;
                    using (var client = _shareClient.BeginRequest("Directory", "DirectoryInfo", null, out url))
                    {
                        var buffer = client.UploadValues(url, values);
                        var tmpStr = Encoding.UTF8.GetString(buffer);
                        // The reply is deserialized into a second instance, and its values are
                        // copied into this one so that existing references see the update.
                        var dirInfo = JsonSerializer.Deserialize<RemoteDirectoryInfo>(tmpStr);
                        Attributes = dirInfo.Attributes;
                        CreationTime = dirInfo.CreationTime;
                        Exists = dirInfo.Exists;
                        Extension = dirInfo.Extension;
                        // FullName takes the server's value, so it may differ in form from the
                        // path first passed in.
                        FullName = dirInfo.FullName;
                        LastAccessTime = dirInfo.LastAccessTime;
                        LastWriteTime = dirInfo.LastWriteTime;
                        Name = dirInfo.Name;
                    }
                }
                catch (WebException ex)
                {
                    throw new HttpException(ex);
                }
            }
        }
    }
}
